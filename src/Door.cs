/*
 * Animates a hinged door, trunk or safe lid between closed and open, and runs a timed lock-picking
 * view for locked doors. The player reaches it through PickUpItem and an NPC through OpenDoor;
 * either sets playDoorAnimation for two seconds while Update eases the rotation toward a target
 * angle, and OffAnimation then flips isOpen. A locked PickUpItem switches to the door's child
 * camera and lock UI. StartOpenDoor starts an unlock timer; when it expires, Update unlocks the
 * door, opens it and calls EndOpenDoor to restore the cameras and controls. Audio and collider
 * components are added two seconds after Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Door script.
/// </summary>
public class Door : MonoBehaviour
{
    /// <summary>
    /// The is open.
    /// </summary>
    public bool isOpen;

    /// <summary>
    /// The is car now is this trunk.
    /// </summary>
    public bool isCar;

    /// <summary>
    /// The play door animation.
    /// </summary>
    private bool playDoorAnimation;

    /// <summary>
    /// The diraction of door.
    /// </summary>
    public float doorDiraction = 1f;
    
    /// <summary>
    /// The initialy locked.
    /// </summary>
    public bool InitialyLocked;

    /// <summary>
    /// The is locked.
    /// </summary>
    [HideInInspector]
    public bool isLocked;

    /// <summary>
    /// The can start unlock.
    /// </summary>
    private bool canStartUnlock;

    /// <summary>
    /// The start unlock time.
    /// </summary>
    private float StartUnlocktime;

    /// <summary>
    /// The unlock time.
    /// </summary>
    public float UnLockTime = 5f;

    /// <summary>
    /// The knob.
    /// </summary>
    GameObject Knob;

    /// <summary>
    /// The knob start rotation.
    /// </summary>
    Quaternion KnobstartRotation;

    // Start is called before the first frame update
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // Each run starts in the lock state set in the inspector, and isLocked becomes false only
        // when the unlock timer in Update expires.
        isLocked = InitialyLocked;
        // Components are added two seconds later rather than now, so until then a home door may
        // lack the AudioSource that PickUpItem and OffAnimation use.
        Invoke("AddComponents", 2f);

        // The starting local angles are kept because Update builds each target rotation from the
        // two axes it does not animate, and a closed car door snaps back to them.
        currentRot = transform.localRotation.eulerAngles;
    }

    /// <summary>
    /// Adds the components.
    /// </summary>
    void AddComponents()
    {
        // Home doors get a fully 3D source whose volume falls linearly to silence at 50 units,
        // playing the shared home door clip.
        if (doorTyp == DoorType.HomeDoor)
        {
            gameObject.AddComponent<AudioSource>();
            GetComponent<AudioSource>().playOnAwake = false;
            GetComponent<AudioSource>().spatialBlend = 1;
            GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
            GetComponent<AudioSource>().maxDistance = 50;
            GetComponent<AudioSource>().clip = Singleton<ReferanceManager>.Instance.HomeDoorSound.clip;
        }

        

        // An object with no collider at all gets a convex mesh collider; convex is what lets a
        // mesh collider act as a trigger or sit on a moving rigidbody.
        if (!transform.GetComponent<Collider>())
        {
           print(transform.name);

            MeshCollider keyCollider = gameObject.AddComponent<MeshCollider>();
            keyCollider.convex = true;
            keyCollider.inflateMesh = true;
            keyCollider.skinWidth = 0.05f;

        }

    }



    
    /// <summary>
    /// The is car door.
    /// </summary>
    public bool isCarDoor;
    
    /// <summary>
    /// The doo rtyp.
    /// </summary>
    public DoorType doorTyp = DoorType.HomeDoor;
    
    /// <summary>
    /// The is safe.
    /// </summary>
    public bool IsSafe;

    /// <summary>
    /// Pick up item.
    /// </summary>
    public void PickUpItem()
    {
        // Input is ignored while a swing is running, so a second press cannot toggle isOpen twice
        // in one animation.
        if (!playDoorAnimation)
        {
            if (doorTyp == DoorType.HomeDoor && !isLocked)
            {
                GetComponent<AudioSource>().Play();
            }



            // A locked door does not move. It hands itself to LevelManager as the current door and
            // shows the view from its own child camera. The player and weapon cameras' far planes
            // are cut to under half a unit so they draw almost nothing over it; EndOpenDoor sets
            // them back to 150 and 15.
            if (isLocked)
            {
                Singleton<LevelManager>.Instance.CurrentDoor = gameObject;
                Singleton<LevelManager>.Instance.ShowInstruction(5);

                GetComponentInChildren<Camera>().enabled = true;
                GetComponentInChildren<Camera>().clearFlags = CameraClearFlags.Nothing;
                Singleton<ReferanceManager>.Instance.WeaponCamera.GetComponent<Camera>().farClipPlane = .47f;
                Singleton<ReferanceManager>.Instance.playerCamera.GetComponent<Camera>().farClipPlane = .23f;
  
                Singleton<ReferanceManager>.Instance.openLock.SetActive(true);



                Singleton<ReferanceManager>.Instance.ExitopenLock.SetActive(true);

                Singleton<ReferanceManager>.Instance.playerControles.SetActive(false);

                Singleton<ReferanceManager>.Instance.crossHair.GetComponent<Image>().enabled = false;


            }
            else
            {
                // The flag is set first so that Update starts easing toward the new angle on this
                // frame.
                playDoorAnimation = true;

                if (isOpen == false && doorTyp == DoorType.CarDoor)
                {
                    Singleton<ReferanceManager>.Instance.carDoorOpenSound.Play();
                }

                

                // The hint appears once, when the PlayerPrefs key is still 0 and a closed door
                // outside the car and kitchen cabinet roots is opened; the key is then set to 1.
                if (PlayerPrefs.GetInt("IsInstructionShown") == 0 && transform.root.name != "car" && transform.root.name != "Kitchen Cabinet NEW" && isOpen == false)
                {
                    Singleton<LevelManager>.Instance.ShowInstruction(2);
                    PlayerPrefs.SetInt("IsInstructionShown", 1);
                }

                if (doorTyp == DoorType.HomeDoor)
                {
                    GetComponent<AudioSource>().Play();
                }

                // Two seconds later OffAnimation ends the swing and flips isOpen.
                Invoke("OffAnimation", 2f);
            }

        }
    }

    /// <summary>
    /// Opens the door.
    /// </summary>
    public void OpenDoor()
    {
        // Unlike PickUpItem, this skips the lock check, so a locked door still swings.
        if (!playDoorAnimation)
        {

            // If the player is partway through picking this lock, the lock view is closed first so
            // the cameras and controls are restored.
            if(canStartUnlock)
            {
                EndOpenDoor();
            }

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
        // isOpen changes only here, after the swing, so during a swing it still holds the previous
        // state: false means the door is opening.
        isOpen = !isOpen;
        if(isOpen == false && doorTyp == DoorType.CarDoor)
        {
            Singleton<ReferanceManager>.Instance.carDoorCloseSound.Play();
        }

       

        // Trunks start a delayed hint check on every toggle; carTrunk itself tests whether the
        // trunk is still open.
        if (isCar)
        {
            StartCoroutine(carTrunk());
        }

        if(doorTyp == DoorType.CarDoor && !isOpen)
        {
            // A closed car door is snapped exactly to its starting angles, because the easing in
            // Update never quite reaches its target.
            transform.localRotation = Quaternion.Euler(currentRot);
        }

        if (doorTyp == DoorType.HomeDoor)
        {
            GetComponent<AudioSource>().Stop();
        }
    }

    
    /// <summary>
    /// Rotate door.
    /// </summary>
    void Update()
    {



        // The unlock deadline set in StartOpenDoor has passed. isLocked is cleared before
        // PickUpItem so that call takes the opening branch instead of reopening the lock view.
        // EndOpenDoor then clears canStartUnlock, so this block runs only once.
        if (canStartUnlock && StartUnlocktime <= Time.time)
        {
            isLocked = false;
            PickUpItem();
            EndOpenDoor();
        }



     


        // Each branch eases one axis with Lerp at t = Time.deltaTime, closing that fraction of the
        // remaining gap each frame. At 60 fps over the two-second swing, about 1 - (59/60)^120 ≈
        // 87% of the way is covered. Trunks turn on x, safes on z and other doors on y, and a
        // doorDiraction of -1 mirrors every angle.
        if (isCar)
        {
            if(playDoorAnimation)
            {
                if(!isOpen)
                {
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(100 * doorDiraction, currentRot.y, currentRot.z), Time.deltaTime);
                }
                else
                {
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(-14 * doorDiraction,  currentRot.y, currentRot.z), Time.deltaTime);
                }
            }
        }
        else if(IsSafe)
        {
            if (playDoorAnimation)
            {
                if (!isOpen)
                {
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(currentRot.x, currentRot.y , 100 * doorDiraction), Time.deltaTime);
                }
                else
                {
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(currentRot.x, currentRot.y, -14 * doorDiraction), Time.deltaTime);
                }
            }
        }
        else
        {
            if (playDoorAnimation)
            {
                if (!isOpen)
                {
                    // Ordinary doors aim at 90 degrees on y when opening and -12 when closing;
                    // these are absolute angles, not offsets from currentRot.y.
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(currentRot.x, 90 * doorDiraction, currentRot.z), Time.deltaTime);
                }
                else
                {
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(currentRot.x, -12 * doorDiraction, currentRot.z), Time.deltaTime);
                }
            }
        }

    }

    /// <summary>
    /// The curren trot.
    /// </summary>
    public Vector3 currentRot;
    /// <summary>
    /// Starts the open door.
    /// </summary>
    public void StartOpenDoor()
    {
        Singleton<ReferanceManager>.Instance.OpenLockSound.Play();

        // The hierarchy must have the lock Animator on the first child and the knob as that
        // child's second child. The knob's rotation is saved so EndOpenDoor can put it back.
        Knob = transform.GetChild(0).GetChild(1).gameObject;
        transform.GetChild(0).GetComponent<Animator>().SetBool("Open", true);
        KnobstartRotation = Knob.transform.localRotation;
        // This sets the unlock deadline. For example, if it is called at Time.time 12 with
        // UnLockTime 5, Update unlocks on the first frame at or after 17.
        StartUnlocktime = Time.time + UnLockTime;
        canStartUnlock = true;
        Singleton<LevelManager>.Instance.isplayerOppningLock = true;
    }


    /// <summary>
    /// Ends the open door.
    /// </summary>
    public void EndOpenDoor()
    {


        // Undoes both the locked branch of PickUpItem and StartOpenDoor, and it works whether or
        // not picking has started. The knob is restored only if StartOpenDoor has run at least
        // once.
        Singleton<ReferanceManager>.Instance.OpenLockSound.Stop();

        // Clearing this stops the timer in Update; if it happens before the deadline, the door
        // stays locked.
        canStartUnlock = false;
        GetComponentInChildren<Camera>().enabled = false;
        Singleton<ReferanceManager>.Instance.WeaponCamera.GetComponent<Camera>().farClipPlane = 15f;
        Singleton<ReferanceManager>.Instance.playerCamera.GetComponent<Camera>().farClipPlane = 150f;

        transform.GetChild(0).GetComponent<Animator>().SetBool("Open", false);

        Singleton<ReferanceManager>.Instance.playerControles.SetActive(true);

        Singleton<ReferanceManager>.Instance.crossHair.GetComponent<Image>().enabled = true;

        Singleton<ReferanceManager>.Instance.openLock.SetActive(false);
        Singleton<ReferanceManager>.Instance.ExitopenLock.SetActive(false);

        Singleton<LevelManager>.Instance.isplayerOppningLock = false;
        if (Knob != null)
        {
            Knob.transform.localRotation = KnobstartRotation;
        }

    }

    /// <summary>
    /// Cars the trunk.
    /// </summary>
    /// <returns>The trunk.</returns>
    IEnumerator carTrunk()
        {
            // Waits ten seconds after the trunk's toggle, then shows hint 11 only if the player is
            // within 10 units and the trunk is still open.
            yield return new WaitForSeconds(10);


        if (Vector3.Distance(transform.position, Singleton<ReferanceManager>.Instance.FPSplayer.transform.position) < 10 && isOpen)
        {
                Singleton<LevelManager>.Instance.ShowInstruction(11);
            }
        }
}
