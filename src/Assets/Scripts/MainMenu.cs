/*
 * Polls the joystick buttons each frame on the menu: X loads the next scene in build order, Y
 * swaps this menu for the credits object, and B quits the application. The else-if chain runs at
 * most one action per frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts
{
    public class MainMenu : MonoBehaviour
    {
        public GameObject credits;

        // Update is called once per frame
        void Update()
        {
            // START!!
            if (Input.GetButtonDown("JoystickX"))
            {
                StartGame();
            }
            // Credits
            else if (Input.GetButtonDown("JoystickY"))
            {
                OpenCredits();
            }
            // Quit
            else if (Input.GetButtonDown("JoystickB"))
            {
                QuitGame();
            }
        }

        public void QuitGame()
        {
            // quit the game
            Debug.Log("QUIT");
            Application.Quit();
        }
        
        public void OpenCredits()
        {
            credits.SetActive(true);
            // Deactivating this object stops its Update, so the menu ignores buttons until
            // something reactivates it.
            gameObject.SetActive(false);
        }
        
        public void StartGame()
        { 
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
