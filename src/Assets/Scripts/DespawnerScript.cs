/*
 * Removes objects that collide with it and scores them by kind. Shielded data and the CatPhoto,
 * Like, Email and ShoppingCart tags count as survived, and virus tags count as passed. Fire walls,
 * shields, bullets and objects tagged Data are removed without scoring. Each branch reaches the
 * object's DataScript through GetComponentInChildren and calls Despawn, which destroys the object
 * holding that script.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class DespawnerScript : MonoBehaviour
    {
        private void OnCollisionEnter(Collision collision)
        {
            // Looked up again on every collision, not stored.
            BoardManager boardManager = FindObjectOfType<BoardManager>();

            // Checked by name before the tags, and it returns early, so shielded data counts only
            // as survived. Instantiate adds "(Clone)" to the name, so only its start is compared.
            if (collision.transform.name.StartsWith("ShieldedData"))
            {
                collision.gameObject.GetComponentInChildren<DataScript>().Despawn();
                boardManager.UiManager.DataSurvived();
                return;
            }

            switch (collision.transform.tag)
            {
                case "FireWall":
                case "DataShield":
                case "Bullet":
                    collision.gameObject.GetComponentInChildren<DataScript>().Despawn();
                    break;
                case "Worm":
                case "Trojan":
                case "Malware":
                case "Spam":
                    collision.gameObject.GetComponentInChildren<DataScript>().Despawn();
                    boardManager.UiManager.VirusPassed();
                    break;
                case "CatPhoto":
                case "Like":
                case "Email":
                case "ShoppingCart":
                    collision.gameObject.GetComponentInChildren<DataScript>().Despawn();
                    boardManager.UiManager.DataSurvived();
                    break;
            }

            // Runs after the switch; a Data tag matches none of the switch's cases, so this is the
            // only branch that handles it.
            if (collision.gameObject.tag == "Data")
            {
                Debug.Log("Block Delete Requested");
                collision.gameObject.GetComponentInChildren<DataScript>().Despawn();
            }
        }
    }
}
