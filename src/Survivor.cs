using UnityEngine;

/// <summary>
/// Carries the level's score and counts from the game scene into the end scene, where EndManager
/// reads them.
/// </summary>
public class Survivor : MonoBehaviour
{
    public int finalScore;
    public int DataCorrupted;
    public int VirusDestroyed;
    public int VirusPassed;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
