/*
 * Drives a police character through four states of CharactorStates: walking to lookUpPos (LookUp),
 * standing (Idel), following the player on a NavMeshAgent (Chaseing) and arresting (Attacking).
 * The public range methods and a trigger contact change currentState, and every change is followed
 * by checkState, which sets agent speed and stopping together with the Animator walk flag and
 * playback rate. Update re-issues the path at most once a second and, while the player is out of
 * the house, drops a chase to Idel. An arrest turns the agent off, poses the TheifForPoliceMan
 * object facing the officer, disables player controls and the Animator, and shows the game-over
 * panel five seconds later.
 */
using UnityEngine;
using UnityEngine.AI;

public class PoliceMan : MonoBehaviour
{
    /// <summary>
    /// Point walked to in LookUp; once within 4 units of it, SetDestination switches the state to
    /// Idel.
    /// </summary>
    public Vector3 lookUpPos;
    /// <summary>
    /// Both range flags are kept by the four public range methods, so leaving one range does not
    /// end the pursuit while the other still holds the player.
    /// </summary>
    public bool isPlayerInViewRange = false;
    public bool isPlayerInRange = false;
    /// <summary>
    /// Animator playback rates, each the matching move speed divided by animationOffsetSpeed; they
    /// are computed in OnEnable only, so later changes to the speeds do not reach them.
    /// </summary>
    private float animationWalkingSpeed, animationChaseingSpeed;

    public float walkingSpeed = 2.5f, ChaseingSpeed = 2.5f, animationOffsetSpeed = 2.5f;
    
    private GameObject target, player;

    private Animator animator;
    private NavMeshAgent nav;

    public CharactorStates currentState;
    /// <summary>
    /// Earliest Time.time for the next path request; starting at 0 means the first eligible Update
    /// requests one at once.
    /// </summary>
    float nextDestinationTime = 0;

    // Use this for initialization
    void OnEnable()
    {
        nav = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        player = Singleton<ReferanceManager>.Instance.FPSplayer;

        // With walkingSpeed 2.5 and animationOffsetSpeed 2.5 the rate is 1; a ChaseingSpeed of 5
        // would give 2.
        animationWalkingSpeed = (1 / animationOffsetSpeed) * walkingSpeed;
        animationChaseingSpeed = (1 / animationOffsetSpeed) * ChaseingSpeed;
        
        target = player;
        currentState = CharactorStates.LookUp;

        // Must come after the state is set, because checkState applies the LookUp speed and
        // resumes the agent.
        checkState();
        Singleton<LevelManager>.Instance.ShowInstruction(4);

    }
    void Start()
    {
       

    }

    // Update is called once per frame
    void Update()
    {

        if (Singleton<LevelManager>.Instance.isPaused == false)
        {
            if (currentState != CharactorStates.Idel)
            {
                // Throttles path requests to one per second of game time, e.g. a request at
                // Time.time 10.3 allows the next at 11.3 or later.
                if (nextDestinationTime <= Time.time)
                {
                    nextDestinationTime = Time.time + 1;
                    SetDestination();
                }
            }

            if (Singleton<LevelManager>.Instance.isplayerInHouse == false)
            {
                if (currentState == CharactorStates.Chaseing)
                {
                    // The collider on the first child goes off when a chase is dropped and comes
                    // back on only while Idel with the player inside again; the state itself is
                    // left Idel until a range method changes it.
                    transform.GetChild(0).GetComponent<BoxCollider>().enabled = false;
                    currentState = CharactorStates.Idel;
                    checkState();
                }
            }
            else
            {
                if (currentState == CharactorStates.Idel)
                {
                    if (transform.GetChild(0).GetComponent<BoxCollider>().enabled == false)
                    {
                        transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;
                    }
                }
            }
        }


    }

    void LateUpdate()
    {
        // Within this class only PlayerArrested turns the Animator off, so this pose override runs
        // from the arrest on.
        if (GetComponent<Animator>().enabled == false)
        {
                // Keeps the x and z angles and turns the spine to 28 degrees around Y.
                Singleton<ReferanceManager>.Instance.Spine2.transform.localRotation = Quaternion.Euler(Singleton<ReferanceManager>.Instance.Spine2.transform.localRotation.eulerAngles.x, 28, Singleton<ReferanceManager>.Instance.Spine2.transform.localRotation.eulerAngles.z);
        }
    }

    /// <summary>
    /// Called from Update in every state but Idel; Attacking matches no branch and requests
    /// nothing.
    /// </summary>
    void SetDestination()
    {
        
        if (currentState == CharactorStates.Chaseing)
        {
            if (nav.isActiveAndEnabled)
            {
                // Re-targets the player's current position on each call, so the path trails a
                // moving player by up to a second.
                nav.SetDestination(target.transform.position);
            }
        }

        if (currentState == CharactorStates.LookUp)
        {
            // Within 4 units counts as arrived: at 3.5 units away the state turns to Idel and the
            // agent stops instead of moving.
            if (Vector3.Distance(transform.position, lookUpPos) > 4f)
            {
                if (nav.isActiveAndEnabled)
                {
                    nav.SetDestination(lookUpPos);
                }

            }
            else
            {
                currentState = CharactorStates.Idel;
                checkState();
            }

        }
    }

    /// <summary>
    /// At most one branch runs per call; the isActiveAndEnabled guards keep isStopped from being
    /// set on an inactive or disabled agent.
    /// </summary>
    void checkState()
    {
        if (currentState == CharactorStates.Idel)
        {
            if(nav.isActiveAndEnabled)
            {
                nav.isStopped = true;
            }
            animator.speed = 1;
            animator.SetBool("isWalk", false);
        }

        if (currentState == CharactorStates.LookUp)
        {
            animator.SetBool("isWalk", true);
            animator.speed = animationWalkingSpeed;
            nav.speed = walkingSpeed;
            if (nav.isActiveAndEnabled)
            {
                nav.isStopped = false;
            }
            
        }

        if(currentState == CharactorStates.Chaseing)
        {
            animator.SetBool("isWalk", true);
            animator.speed = animationChaseingSpeed;
            nav.speed = ChaseingSpeed;
            if (nav.isActiveAndEnabled)
            {
                nav.isStopped = false;
            }
        }

        if (currentState == CharactorStates.Attacking)
        {
            if (nav.isActiveAndEnabled)
            {
                nav.isStopped = true;
            }
            animator.speed = 1;
            animator.SetBool("isWalk", false);
            // With the agent disabled, every later guarded agent call is skipped, so the officer
            // stays where the arrest began.
            nav.enabled = false;
            PlayerArrested();
        }
    }

    void PlayerArrested()
    {
        transform.LookAt(target.transform.position);
        
        Singleton<ReferanceManager>.Instance.TheifForPoliceMan.transform.position = Singleton<ReferanceManager>.Instance.FPSplayer.transform.position;
        Singleton<ReferanceManager>.Instance.TheifForPoliceMan.SetActive(true);
        Singleton<ReferanceManager>.Instance.Spine2.transform.LookAt(Singleton<ReferanceManager>.Instance.TheifForPoliceMan.transform);
        transform.LookAt(Singleton<ReferanceManager>.Instance.TheifForPoliceMan.transform);
        Singleton<ReferanceManager>.Instance.TheifForPoliceMan.transform.LookAt(transform);
        Singleton<ReferanceManager>.Instance.policeFeezeSound.Play();
        Singleton<ReferanceManager>.Instance.playerControles.SetActive(false);

        // Without the Animator posing the skeleton, LateUpdate holds Spine2's Y angle each frame
        // while keeping the x and z set by the LookAt above.
        GetComponent<Animator>().enabled = false;

        // ShowGameOver is invoked by name, so renaming that method breaks the call only at run
        // time.
        Invoke("ShowGameOver", 5f);
    }
  
    void ShowGameOver()
    {
        Singleton<LevelManager>.Instance.ShowGameOverPannel();
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.CompareTag("Player") && currentState != CharactorStates.Attacking)
        {
            // Contact with the player arrests immediately, from any state but an arrest.
            currentState = CharactorStates.Attacking;
            checkState();
            // Y is taken from the officer's own position so he turns only about the vertical axis;
            // this runs after checkState and overrides the facing set in PlayerArrested.
            transform.LookAt(new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z));
        }
    }

    public void PlayerInRange()
    {
        // Starts a chase from any state but Attacking; calling it while already chasing just
        // reapplies the chase settings.
        isPlayerInRange = true;

        if (currentState == CharactorStates.Attacking)
        {
            return;
        }
            currentState = CharactorStates.Chaseing;
            checkState();

    }

    public void PlayerOutFromRange()
    {
        isPlayerInRange = false;
        // An arrest stays, and so does the chase while the player is still in view; only when
        // both ranges are clear does he return to LookUp.
        if (isPlayerInViewRange == true || currentState == CharactorStates.Attacking)
        {
            return;
        }

            currentState = CharactorStates.LookUp;
            checkState();

    }

    public void PlayerInViewRange()
    {
        isPlayerInViewRange = true;

        // Unlike PlayerInRange, sight goes straight to an arrest with no chase; an arrest is made
        // once.
        if (currentState == CharactorStates.Attacking)
        {
            return;
        }
        currentState = CharactorStates.Attacking;
            checkState();

    }

    public void PlayerOutFromViewRange()
    {
        // Mirrors PlayerOutFromRange: LookUp resumes only when the player is out of both ranges.
        isPlayerInViewRange = false;
        if (isPlayerInRange == true || currentState == CharactorStates.Attacking)
        {
            return;
        }

            currentState = CharactorStates.LookUp;
            checkState();

    }
}
