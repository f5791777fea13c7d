using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// The player: moves between lanes on the controller and collects the power-ups that reach it.
    /// </summary>
    public class Player : MonoBehaviour
    {
        public GameObject BulletPrefab;
        public GameObject FireWallPrefab;

        private BoardManager _boardManager;
        private int _laneNumber;

        private void Start()
        {
            _boardManager = FindObjectOfType<BoardManager>();
        }

        private void Update()
        {
            // BoardManager keeps the player within the lanes.
            if (Input.GetButtonDown("JoystickUp"))
            {
                _boardManager.GetNextLane(_laneNumber);
            }
            else if (Input.GetButtonDown("JoystickDown"))
            {
                _boardManager.GetPreviousLane(_laneNumber);
            }
        }

        public void SetLane(Lane lane, int laneNumber)
        {
            _laneNumber = laneNumber;
            // Only z changes: lanes run along x.
            Vector3 position = transform.position;
            transform.position = new Vector3(position.x, position.y, lane.transform.position.z);
        }

        private void OnTriggerEnter(Collider other)
        {
            switch (other.transform.tag)
            {
                // The bullet flies along +x, against the data coming down the lane.
                case "Bullet":
                    Instantiate(BulletPrefab, transform.position, Quaternion.identity);
                    Destroy(other.gameObject);
                    break;
                // The firewall stands on the lane until it shrinks away.
                case "FireWall":
                    Instantiate(FireWallPrefab, transform.position, Quaternion.identity);
                    Destroy(other.gameObject);
                    break;
            }
        }
    }
}
