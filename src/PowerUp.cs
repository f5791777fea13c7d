using UnityEngine;

public class PowerUp : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        // face the camera, keeping the own height and depth
        Vector3 lookTarget = new Vector3(Camera.main.transform.position.x, transform.position.y, transform.position.z);
        // The target keeps its own y and z, so it turns only to face the camera's x.
        transform.LookAt(lookTarget);
    }
}
