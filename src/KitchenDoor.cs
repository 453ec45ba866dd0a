using UnityEngine;

/// <summary>
/// Kitchen door.
/// </summary>
public class kitchenDoor : MonoBehaviour {

    /// <summary>
    /// The is open.
    /// </summary>
    public bool isOpen;

    /// <summary>
    /// The is left side Door.
    /// </summary>
    public bool isLeft;


    /// <summary>
    /// The player plays the door animation.
    /// </summary>
    private bool playDoorAnimation;

    /// <summary>
    /// The is the door drawer.
    /// </summary>
    public bool isDrwer;

    /// <summary>
    /// The direction of door.
    /// </summary>
    public float doorDiraction = 1f;

    /// <summary>
    /// The currpos.
    /// </summary>
    Vector3 currpos;

    /// <summary>
    /// The current Rotation.
    /// </summary>
    Quaternion currRot;

    // Use this for initialization
    void Start () {
        currpos = transform.localPosition;
        // The closed pose is saved so closing can snap back exactly despite the partial Lerp.
        currRot = transform.localRotation;

    }

    /// <summary>
    /// Pick up item.
    /// </summary>
    public void PickUpItem()
    {
        if (!playDoorAnimation)
        {
            playDoorAnimation = true;
            
            Invoke("OffAnimation", 2f);
        }
    }

    /// <summary>
    /// Offs the animation.
    /// </summary>
    void OffAnimation()
    {
        playDoorAnimation = false;
        // The state flips only after the two-second motion, so isOpen is the state before the
        // current motion.
        isOpen = !isOpen;
        if(isOpen == false)
        {
            transform.localPosition = currpos;
            transform.localRotation = currRot;
            // Sphere colliders on children are enabled only while open, so items inside can be
            // reached only then.
            Collider[] ts = GetComponentsInChildren<SphereCollider>();
            for (int i = 0; i < ts.Length; i++)
            {
                ts[i].enabled = false;
            }

        }
        else
        {
            Collider[] ts = GetComponentsInChildren<SphereCollider>();
            for (int i = 0; i < ts.Length; i++)
            {
                ts[i].enabled = true;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
	    if(isDrwer)
        {
            if (playDoorAnimation)
            {
                if (!isOpen)
                {
                    // Drawers slide along local Y, toward 0 when opening and toward 100 when
                    // closing, in local units.
                    transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x , 0, transform.localPosition.z), Time.deltaTime);
                }
                else
                {
                    transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, 100, transform.localPosition.z), Time.deltaTime);
                }
            }
        }
        else if (isLeft)
        {
            if (playDoorAnimation)
            {
                if (!isOpen)
                {
                    // Left doors rotate about X between -10 and 100 times doorDiraction; other
                    // doors use 210 and 80, with Y and Z fixed at 90.
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(-10 * doorDiraction, 90f, 90f), Time.deltaTime);
                }
                else
                {
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(100 * doorDiraction, 90f, 90f), Time.deltaTime);
                }
            }
        }
        else
        {
            if (playDoorAnimation)
            {
                if (!isOpen)
                {
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(210 * doorDiraction, 90f, 90f), Time.deltaTime);
                }
                else
                {
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(80 * doorDiraction, 90f, 90f), Time.deltaTime);
                }
            }

        }
    }
}
