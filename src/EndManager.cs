/*
 * Shows the final statistics held by a Survivor object. Start launches one coroutine per text
 * field, and each counts the shown number up to its target with shrinking real-time delays. The
 * final score's counter triggers the button's Open animation once it reaches its target. Pressing
 * X quits the application.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class EndManager : MonoBehaviour
{
    public Text finalScore;
    public Text DataCorrupted;
    public Text VirusDefeated;
    public Text VirusPassed;

    public Animator button;

    private Survivor survivor;

    void Start()
    {
        survivor = FindObjectOfType<Survivor>();

        StartCoroutine(CountUpFaster(finalScore, survivor.finalScore));
        StartCoroutine(CountUp(DataCorrupted, survivor.DataCorrupted));
        StartCoroutine(CountUp(VirusDefeated, survivor.VirusDestroyed));
        StartCoroutine(CountUp(VirusPassed, survivor.VirusPassed));
    }

    void Update()
    {
        if (Input.GetButtonDown("JoystickX"))
        {
            QuitGame();
        }
    }

    private IEnumerator CountUp(Text text, float max)
    {
        float count = 0f;
        float increment = .1f;

        while (count < max)
        {
            // Integer Random.Range excludes the upper bound, so each step adds exactly 1.
            count += Random.Range(1, 2);

            if (count > max)
            {
                count = max;
            }

            text.text = count.ToString();
            // Real-time waits of 0.1, 0.09, 0.081 seconds and so on, unaffected by Time.timeScale.
            yield return new WaitForSecondsRealtime(increment);
            increment *= .9f;
        }
    }

    private IEnumerator CountUpFaster(Text text, float max)
    {
        float count = 0f;
        float increment = .1f;

        while (count < max)
        {
            // Steps of 80 to 124: a target of 300 might show 100, 210, then 300 after clamping.
            count += Random.Range(80, 125);

            if (count > max)
            {
                count = max;
            }

            text.text = count.ToString();
            yield return new WaitForSecondsRealtime(increment);
            increment *= .9f;
        }

        // A target of zero or less skips the loop and opens the button at once.
        button.SetTrigger("Open");
    }

    public void QuitGame()
    {
        // quit the game
        Debug.Log("QUIT");
        Application.Quit();
    }
}
