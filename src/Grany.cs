/*
 * Drives an NPC on a NavMeshAgent through wandering, idling, a look-up trip and attacking, while
 * the state-change work itself sits in the inherited ChangeState. CustomUpdate pushes the agent's
 * destination once per second while walking, turns toward the player while attacking, and ends
 * idle periods by choosing a new waypoint. SetDestination detects arrival at a waypoint or at
 * LevelManager's empty object and starts those idle periods. The trigger callbacks switch to
 * attacking on the player or detection tags, redirect on waypoint triggers, chase on leaving
 * detection while the player is in view, and toggle doors as the NPC passes.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// This script handles animation and behaviour of old women.
/// </summary>
public class Grany : Charactor
{

    /// <summary>
    /// The time.
    /// </summary>
    private float time;
    /// <summary>
    /// The staytime.
    /// </summary>
    private float Staytime;
    /// <summary>
    /// The playerstaytime.
    /// </summary>
    private float playerStaytime;
    /// <summary>
    /// The last point.
    /// </summary>
    GameObject lastPoint;

    // Use this for initialization
    void Start()
    {
    }


    /// <summary>
    /// References are fetched in Awake, before the initial ChangeState and before any Start method
    /// runs.
    /// </summary>
    void Awake()
    {
        nav = GetComponent<NavMeshAgent>();
        animator = transform.GetChild(0).GetComponent<Animator>();
        player = Singleton<ReferanceManager>.Instance.FPSplayer;


        // To calculate the Waking and runing speed of animation.
        animationWalkingSpeed = (1f / animationOffsetSpeed) * walkingSpeed;
        // Animation speed is movement speed divided by animationOffsetSpeed: with ChaseingSpeed 6
        // and animationOffsetSpeed 3, the chase animation plays at 2.
        animationChaseingSpeed = (1f / animationOffsetSpeed) * ChaseingSpeed;
        ChangeState();

        lastPoint = target;
    }

    /// <summary>
    /// We Override Charactor script.
    /// </summary>
    public override void CustomUpdate()
    {
        // While walking, the destination and arrival checks are refreshed at most once per second
        // rather than every frame.
        if (isWalking && time < Time.time)
        {
            time = Time.time + 1;
            SetDestination();
        }

        if (isAttaking)
        {
            LookAt();

        }



        // A disabled collider on the first child marks the short idle after a finished look-up.
        // Once its 3 to 5 second timer passes, wandering resumes and the collider is turned back
        // on.
        if (timeForIdelState <= Time.time)
        {
            if (!transform.GetChild(0).GetComponent<Collider>().enabled)
            {
                
                // Integer Random.Range excludes the upper bound, and a draw equal to the current
                // index moves to the next index, wrapping around: with 4 points and current 3, a
                // draw of 3 becomes 0. wanderPoints needs at least one entry, and with exactly one
                // the same point is chosen again.
                int waveNumber = UnityEngine.Random.Range(0, wanderPoints.Length);
                if (waveNumber == CurrentWaveNumber)
                {
                    waveNumber = (waveNumber + 1) % wanderPoints.Length;
                }
                CurrentWaveNumber = waveNumber;
                target = wanderPoints[CurrentWaveNumber];

                charactorStates = CharactorStates.Wondering;
                ChangeState();
                transform.GetChild(0).GetComponent<Collider>().enabled = true;

            }
        }

        // After the 60-second idle that follows reaching a waypoint, the same rule picks the next
        // waypoint. Clearing isNormalIdel stops this from firing again before the next arrival.
        if (timeForIdelState <= Time.time && isNormalIdel && transform.GetChild(0).GetComponent<Collider>().enabled && charactorStates == CharactorStates.Idel)
        {
            int waveNumber = UnityEngine.Random.Range(0, wanderPoints.Length);
            if (waveNumber == CurrentWaveNumber)
            {
                waveNumber = (waveNumber + 1) % wanderPoints.Length;
            }
            CurrentWaveNumber = waveNumber;
            target = wanderPoints[CurrentWaveNumber];


            charactorStates = CharactorStates.Wondering;
            ChangeState();
            isNormalIdel = false;
        }
    }

    /// <summary>
    /// Looks at.
    /// </summary>
    void LookAt()
    {
        if (!isDie)
            transform.LookAt(new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z));
    }

    /// <summary>
    /// Sets the destination.
    /// </summary>
    void SetDestination()
    {
        if (nav.isActiveAndEnabled)
        {

            if (charactorStates == CharactorStates.Wondering)
            {
                // Arrival means being within 2 units of the waypoint.
                float distance = Vector3.Distance(transform.position, target.transform.position);
                // Arriving within 2 units of the waypoint starts a 60-second idle that
                // CustomUpdate ends.
                if (distance <= 2f)
                {
                    timeForIdelState = Time.time + 60;
                    isNormalIdel = true;
                    charactorStates = CharactorStates.Idel;
                    ChangeState();
                }
            }


            if (charactorStates == CharactorStates.LookUp)
            {
                print("LookUp");
               

                float lookUpDistance = Vector3.Distance(transform.position, Singleton<LevelManager>.Instance.empty.transform.position);


                // Within 4 units of LevelManager's empty object the look-up ends. The first
                // child's collider is disabled as a marker for CustomUpdate, a 3 to 5 second idle
                // begins, and the player is treated as out of range. Farther away, the agent keeps
                // heading to that object.
                if (lookUpDistance <= 4f)
                {
                    isLookUpComplete = true;
                    transform.GetChild(0).GetComponent<Collider>().enabled = false;
                    timeForIdelState = Time.time + UnityEngine.Random.Range(3f, 5f);
                    timeToPlayerRangeToggle = 0;
                    PlayerOutFromRange();
                    charactorStates = CharactorStates.Idel;
                    ChangeState();
                }
                else
                {
                    target = Singleton<LevelManager>.Instance.empty;
                }
              
            }






            if (nav.isActiveAndEnabled)
                nav.SetDestination(target.transform.position);
        }
        else
        {
            // An inactive agent is only enabled here, so its destination is set on the next call
            // one second later.
            nav.enabled = true;
        }
    }

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerEnter(Collider other)
    {



        // Touching a detection volume or the player switches to attacking at once, and
        // OnTriggerStay keeps re-applying it.
        if (other.CompareTag("NPCDetection"))
        {

            print("colider enter player222");
            charactorStates = CharactorStates.Attacking;
            ChangeState();
        }

       
        
        if (other.CompareTag("Player"))
        {
            print("colider enter player111");
            charactorStates = CharactorStates.Attacking;
            ChangeState();
        }




        // Touching any waypoint trigger while wandering redirects the NPC to a different random
        // waypoint, using the same wrap-around rule as CustomUpdate.
        if (charactorStates == CharactorStates.Wondering && other.CompareTag("WavePoint"))
        {
            int waveNumber = UnityEngine.Random.Range(0, wanderPoints.Length);
            if (waveNumber == CurrentWaveNumber)
            {

                waveNumber = (waveNumber + 1) % wanderPoints.Length;
            }
            CurrentWaveNumber = waveNumber;
            target = wanderPoints[CurrentWaveNumber];

        }

        
        // A closed door met on the way is opened through OpenDoor, which ignores its lock; the
        // matching exit call swings it shut again.
        if (other.GetComponent<Door>() && !other.GetComponent<Door>().isOpen)
        {
            other.GetComponent<Door>().OpenDoor();
        }



    }

  

    /// <summary>
    /// Raises the trigger stay event.
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerStay(Collider other)
    {


        // One shared timer limits this check to once per second across all touching colliders, so
        // only the first collider reported after each second passes is tested.
        if (playerStaytime < Time.time)
        {


            playerStaytime = Time.time + 1;


            if (other.CompareTag("NPCDetection"))
            {
                charactorStates = CharactorStates.Attacking;
                ChangeState();
            }
        }


        // While wandering, staying inside a waypoint trigger picks a new target every 2.5 seconds,
        // so the NPC does not stall there waiting for a fresh enter event.
        if (charactorStates == CharactorStates.Wondering && Staytime < Time.time)
        {
            Staytime = Time.time + 2.5f;

            print(other.name);

            { 

                if ( other.CompareTag("WavePoint") )
                {
                int waveNumber = UnityEngine.Random.Range(0, wanderPoints.Length);



                if (waveNumber == CurrentWaveNumber  )
                    {

                        waveNumber = (waveNumber + 1) % wanderPoints.Length;
                    }
                    CurrentWaveNumber = waveNumber;
                    target = wanderPoints[CurrentWaveNumber];

                }
            }
        }
    }

    /// <summary>
    /// Raises the trigger exit event.
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerExit(Collider other)
    {



        // Leaving a detection volume while the player is still in view turns the attack into a
        // chase, with the player as the target.
        if (other.CompareTag("NPCDetection") && isPlayerInView)
        {
            charactorStates = CharactorStates.Chaseing;
            target = player;
            ChangeState();
        }


        // Door.OpenDoor toggles, so calling it on an open door on the way out closes it two
        // seconds later.
        if (other.GetComponent<Door>() && other.GetComponent<Door>().isOpen)
        {
            other.GetComponent<Door>().OpenDoor();
        }



    }
}
