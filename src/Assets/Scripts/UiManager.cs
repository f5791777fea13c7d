using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    /// <summary>
    /// The game scene's score panel. Each call updates the Survivor at once, because the level ends
    /// by loading the end scene without telling anyone.
    /// </summary>
    public class UiManager : MonoBehaviour
    {
        public Text ScoreText;
        public Text DataCorruptedText;
        public Text VirusDestroyedText;
        public Text VirusPassedText;

        private Survivor _survivor;

        private void Start()
        {
            _survivor = FindObjectOfType<Survivor>();
            Show();
        }

        // good data made it through
        public void DataSurvived()
        {
            _survivor.finalScore += 100;
            Show();
        }

        // a bullet or a firewall destroyed a virus
        public void SetVirusDestroyed()
        {
            _survivor.VirusDestroyed++;
            _survivor.finalScore += 100;
            Show();
        }

        // a virus got through and corrupted data, which costs no score
        public void VirusPassed()
        {
            _survivor.VirusPassed++;
            _survivor.DataCorrupted++;
            Show();
        }

        private void Show()
        {
            ScoreText.text = _survivor.finalScore.ToString();
            DataCorruptedText.text = _survivor.DataCorrupted.ToString();
            VirusDestroyedText.text = _survivor.VirusDestroyed.ToString();
            VirusPassedText.text = _survivor.VirusPassed.ToString();
        }
    }
}
