using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Credits panel. X and Y both go back to the menu object.
/// </summary>
public class Credits : MonoBehaviour
{
    public GameObject menu;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("JoystickX"))
        {
            // The menu is shown before this panel hides itself, so one of the two is always
            // active.
            menu.SetActive(true);
            gameObject.SetActive(false);
        }
        // To go back
        else if (Input.GetButtonDown("JoystickY"))
        {
            menu.SetActive(true);
            
            gameObject.SetActive(false);
        }
        
        
    }
}
