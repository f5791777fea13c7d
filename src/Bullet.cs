/*
 * Moves a projectile along local x at moveSpeed units per second and destroys it outside x -25 to
 * 40. Hitting a Worm, Trojan, Malware or Spam object destroys both objects and counts a kill on
 * the board's UiManager.
 */
using Assets.Scripts;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private BoardManager _boardManager;

    public float moveSpeed = 4f;

    void Start()
    {
        _boardManager = FindObjectOfType<BoardManager>();
    }

    void Update()
    {
        transform.Translate(moveSpeed * Time.deltaTime, 0f, 0f);

        if (transform.position.x < -25f || transform.position.x > 40f)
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
            case "Spam":
                Destroy(collision.gameObject);
                _boardManager.UiManager.SetVirusDestroyed();
                Destroy(gameObject);
                break;
        }
    }
}
