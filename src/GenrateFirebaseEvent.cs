using UnityEngine;

/// <summary>
/// Genrate firebase event.
/// </summary>
public class GenrateFirebaseEvent : MonoBehaviour {

    /// <summary>
    /// The name of the event you need to send to firebase.
    /// </summary>
	public int EventName;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    
    void OnTriggerEnter(Collider other)
    {

        // Event 6 also marks the player as inside the pawn shop until they leave the trigger.
        if(other.tag == "Player")
        {
            Singleton<LevelManager>.Instance.SendEvent(EventName);

            if(EventName == 6)
            {
                Singleton<LevelManager>.Instance.isPlayerInPawnShop = true;
            }
        }

    }


    void OnTriggerExit(Collider other)
    {

        // Exit only matters for event 6; other events send once on entry and do nothing on
        // leaving.
        if(EventName == 6)
        {
            if (other.tag == "Player")
            {


                Singleton<LevelManager>.Instance.isPlayerInPawnShop = false;
            }
        }

    }
}
