/*
 * A timed barrier that destroys any object tagged Worm, Trojan, Malware or Spam that enters its
 * trigger and reports each one to the UiManager. Meanwhile it shrinks and removes itself when its
 * lifetime runs out.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class FireWall : MonoBehaviour
    {
        private BoardManager _boardManager;

        public float SecondsToLive = 30f;

        private void Start()
        {
            _boardManager = FindObjectOfType<BoardManager>();
        }

        private void Update()
        {
            // Width follows the time left: 30 seconds gives x 3.75, narrowing to 0 as it expires.
            transform.localScale = new Vector3(SecondsToLive / 8f, 1.5f, 2.2f);
            // Falls by the frame's time, so starting at 30 it lasts 30 seconds at any frame rate.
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
                case "Spam":
                    Destroy(collision.gameObject);
                    _boardManager.UiManager.SetVirusDestroyed();
                    break;
            }
        }
    }
}
