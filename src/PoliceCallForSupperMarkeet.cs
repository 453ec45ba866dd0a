using UnityEngine;

public class PoliceCallForSupperMarkeet : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Marks the player as a supermarket suspect, then calls police to this position with 180 as
    /// the second argument.
    /// </summary>
    internal void SendPoliceCall()
    {
        Singleton<LevelManager>.Instance.isPlayerSuspectForSuperMarkeet = true;
        Singleton<LevelManager>.Instance.SendPoliceCallForMarkeet(transform.position, 180);
    }
}
