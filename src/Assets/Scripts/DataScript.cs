using UnityEngine;

namespace Assets.Scripts
{
    public class DataScript : MonoBehaviour
    {
        public float MoveSpeed;

        private bool _isLeft;
        private int _laneId;

        private void Start()
        {
        }

        private void Update()
        {
            // Speed is negated, so positive MoveSpeed moves along local -x, and a 180° turn
            // reverses it in the world.
            transform.Translate(-MoveSpeed * Time.deltaTime, 0f, 0f);

            if (transform.position.x < -25f || transform.position.x > 40f)
            {
                // Same x bounds as bullets, a fallback if a despawner is missed.
                Despawn();
            }
        }

        public void SwapTrack(int laneId)
        {
            // Called on every data object on every flip, so only those in the flipped lane react.
            if (laneId == _laneId)
            {
                _isLeft = !_isLeft;
                gameObject.transform.Rotate(0f, 180f, 0f);
                // Flipping z mirrors the model after the turn, and a second flip mirrors it back.
                gameObject.transform.localScale = new Vector3(1f, 1f, -gameObject.transform.localScale.z);
            }
        }

        public void InitData(bool isLeft, int laneId)
        {
            _laneId = laneId;
            // Data made at the left end start turned as SwapTrack turns them, so they head right.
            if (isLeft)
            {
                SwapTrack(laneId);
            }
            _isLeft = isLeft;
        }

        public void Despawn()
        {
            Destroy(gameObject);
        }
    }
}
