/*
 * A barrier that shrinks with its remaining lifetime and destroys itself at zero. Objects tagged
 * Worm, Trojan or Malware that enter its trigger are destroyed and counted through the board's
 * UiManager.
 */
using Assets.Scripts;
using UnityEngine;

public class FireWall : MonoBehaviour
{
    private BoardManager _boardManager;

    public float SecondsToLive = 30f;

    void Start()
    {
        _boardManager = FindObjectOfType<BoardManager>();
    }

    void Update()
    {
        // Starting at 30, x is 3.75 and narrows to 0.
        transform.localScale = new Vector3(SecondsToLive / 8f, 1.5f, 2.2f);
        // Drops by the frame's time, so it lasts SecondsToLive seconds at any frame rate.
        SecondsToLive -= Time.deltaTime;

        if (SecondsToLive <= 0f)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        switch (collision.transform.tag)
        {
            case "Worm":
            case "Trojan":
            case "Malware":
                Destroy(collision.gameObject);
                _boardManager.UiManager.SetVirusDestroyed();
                break;
        }
    }
}
