/*
 * Holds a lane's direction as the string Left or Right, set to Left in Start; ChangeDirection
 * toggles it and leaves any other value unchanged.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Lane : MonoBehaviour
    {
        public string CurrentDirection;

        private void Start()
        {
            CurrentDirection = "Left";
        }

        private void Update()
        {
        }

        public void ChangeDirection()
        {
            if (CurrentDirection == "Left")
            {
                CurrentDirection = "Right";
            }
            else if (CurrentDirection == "Right")
            {
                CurrentDirection = "Left";
            }
        }
    }
}
