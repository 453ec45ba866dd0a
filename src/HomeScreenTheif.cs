using UnityEngine;

/// <summary>
/// Home screen theif.
/// </summary>
public class HomeScreenTheif : MonoBehaviour {


    /// <summary>
    /// The door.
    /// </summary>
    public GameObject door;
    private bool startDooRanimation;
    private bool isDoorOpen;
    
    
    /// <summary>
    /// The door open.
    /// </summary>
    public AudioSource DoorOpen;

    /// <summary>
    /// The door close.
    /// </summary>
    public AudioSource DoorClose;



    

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if(startDooRanimation)
        {
			if (!isDoorOpen)
			{
				// Opening eases toward 50 degrees about Y, and closing toward -2, over one second,
				// so the door may not fully arrive.
				door.transform.localRotation = Quaternion.Lerp(door.transform.localRotation, Quaternion.Euler(0, 50, 0f), Time.deltaTime * speed);
			}
			else
			{
				door.transform.localRotation = Quaternion.Lerp(door.transform.localRotation, Quaternion.Euler(0f, -2, 0f), Time.deltaTime * Offspeed);
			}
		}
		
	}


    /// <summary>
    /// The speed to open the door.
    /// </summary>
	public float speed = 1;

    /// <summary>
    /// The speed to close the door.
    /// </summary>
    public float Offspeed = 1;

    /// <summary>
    /// Opens the door.
    /// </summary>
    public void OpenDoor()
    {
        startDooRanimation = true;
		DoorOpen.Play();
        // isDoorOpen flips one second after the call, and the close sound plays then, not at the
        // start.
        Invoke("OffAnimation", 1);
    }

    /// <summary>
    /// Closes the door.
    /// </summary>
    public void CloseDoor()
    {
        startDooRanimation = true;
        // CloseDoor only toggles as well, so calling it on a closed door opens it.
        Invoke("OffAnimation", 1);
		
    }

    void OffAnimation()
    {
        isDoorOpen = !isDoorOpen;
		if (isDoorOpen == false)
		{
			DoorClose.Play();
		}
        startDooRanimation = false;
    }


    /// <summary>
    /// When done all theives action.
    /// </summary>
    public void AnimationEnd()
    {
        // Root motion is turned off after the thieves' animation so the rig stays where it ended.
        GetComponent<Animator>().applyRootMotion = false;
    }




}
