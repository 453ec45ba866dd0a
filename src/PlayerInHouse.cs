/*
 * Tracks whether the player is inside this house trigger and sets the police car destination on
 * each player entry.
 */
using UnityEngine;

public class PlayerInHouse : MonoBehaviour
{
    public Vector3 policeCarPos;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Singleton<ReferanceManager>.Instance.policeCarDestination.transform.position = policeCarPos;
            // The garage trigger still moves the police destination but skips setting
            // isplayerInHouse, although exit still clears it.
            if(transform.name == "PlayerDetectionGarage")
            {
                return;
            }
            Singleton<LevelManager>.Instance.isplayerInHouse = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Singleton<LevelManager>.Instance.isplayerInHouse = false;
        }
    }
}
