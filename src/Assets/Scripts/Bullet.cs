/*
 * Moves a projectile along its local x axis each frame and removes it once it leaves the x range
 * from -25 to 40. On touching an object tagged Worm, Trojan, Malware or Spam, it destroys that
 * object, reports the kill through the board's UiManager and destroys itself.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Bullet : MonoBehaviour
    {
        private BoardManager _boardManager;

        public float MoveSpeed = 4f;

        private void Start()
        {
            _boardManager = FindObjectOfType<BoardManager>();
        }

        private void Update()
        {
            transform.Translate(MoveSpeed * Time.deltaTime, 0f, 0f);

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
                    // The bullet is destroyed after the hit, so one bullet removes one virus.
                    Destroy(gameObject);
                    break;
            }
        }
    }
}
