/*
 * Drives a police car with a NavMeshAgent using two coroutines: one chases or patrols while
 * CanFollowPlayer is true, and one returns to HomePoint after StopFollowPlayer. On each poll the
 * chase coroutine picks a destination in priority order: the police-car destination when the
 * player is in a house near CrimePos, the player or their driven car once suspicion or a killed
 * pedestrian is flagged, CrimePos when the car is far from it, and otherwise a wander point.
 * Suspicion comes from PlayerInview's delayed check or from the player's car hitting this one.
 * Hits lower damageToPoliceCar toward a game-over panel and schedule a 20-second check that either
 * hits the player or resets the damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class PoliceCar : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start and again in FollowPlayer, so a FollowPlayer call that arrives before
    /// Start still has an agent.
    /// </summary>
    NavMeshAgent nav;
    GameObject target;
    public GameObject HomePoint;

    public GameObject carWonderPointParent;
    public float destinationTimeIntervel = 1.0f;

    /// <summary>
    /// Kept as fields so StopCoroutine can stop the exact iterator that StartCoroutine was given.
    /// </summary>
    IEnumerator corotineFollowPlayer;
    IEnumerator corotineGoToHome;

    public bool CanFollowPlayer;

    /// <summary>
    /// Index of the current wander child under carWonderPointParent; it always stays below
    /// childCount.
    /// </summary>
    int countwonderPopints = 0;
    bool isInstructionShown;
    public bool isPlayerInVew;
    public Vector3 CrimePos;
    public float AttackDamage = 100;
    bool isPlayerDoingSuspecis;
    bool isCrimeChecked;

    /// <summary>
    /// Starts at 100 and drops by 10 per hit from the player's car, so ten hits reach 0 and show
    /// the game-over panel.
    /// </summary>
    int damageToPoliceCar = 100;
    bool isSpeedFull;
    public bool isPadistarianKilled;
    /// <summary>
    /// Lets only one CheckIsGameOver be pending at a time; only CheckIsGameOver's reset branch sets
    /// it true again.
    /// </summary>
    bool isCallINvoke = true;

    void Start()
    {
        // Needs carWonderPointParent to have at least one child, otherwise GetChild throws.
        CrimePos = carWonderPointParent.transform.GetChild(countwonderPopints).transform.position;
        nav = GetComponent<NavMeshAgent>();
        target = Singleton<ReferanceManager>.Instance.FPSplayer;
        corotineFollowPlayer = followPlayerDestination();
        corotineGoToHome = GotoHomePoint();
        // The chase only starts here if CanFollowPlayer is false at this point.
        FollowPlayer(true);
    }

    void Update()
    {

    }

    /// <summary>
    /// isLocal chooses speed 8 for the startup call or 15 for outside callers. If the car is
    /// already following, only the speed and isCrimeChecked change.
    /// </summary>
    public void FollowPlayer(bool isLocal = false)
    {
        nav = GetComponent<NavMeshAgent>();
        isCrimeChecked = false;
        if (isLocal)
        {
            if (nav.isActiveAndEnabled)
            {
                nav.speed = 8;
            }
        }
        else
        {
            if (nav.isActiveAndEnabled)
            {
                nav.speed = 15;
            }
        }
        if (!CanFollowPlayer)
        {
            GetComponent<AudioSource>().Play();
            if (isInstructionShown)
            {
                Singleton<LevelManager>.Instance.ShowInstruction(3);
                isInstructionShown = false;
            }
            if (nav.isActiveAndEnabled)
            {
                nav.isStopped = false;
            }
            CanFollowPlayer = true;
            StopCoroutine(corotineGoToHome);
            // Fresh iterators are created once the running home coroutine is stopped, because a
            // finished or stopped IEnumerator cannot be restarted; reusing the old one would
            // resume or do nothing.
            corotineFollowPlayer = followPlayerDestination();
            corotineGoToHome = GotoHomePoint();
            StartCoroutine(corotineFollowPlayer);
        }


    }
   

    /// <summary>
    /// Polls every destinationTimeIntervel seconds and ends on the first poll after CanFollowPlayer
    /// turns false.
    /// </summary>
    IEnumerator followPlayerDestination()
    {
        while (CanFollowPlayer)
        {
            // Runs only while the police man is inactive, the player is in a house and the player
            // is within 30 units of CrimePos.
            if (!Singleton<ReferanceManager>.Instance.policeMan.activeSelf && Singleton<LevelManager>.Instance.isplayerInHouse && Vector3.Distance(Singleton<ReferanceManager>.Instance.FPSplayer.transform.position, CrimePos) <= 30)
            {
                if (Vector3.Distance(transform.position, Singleton<ReferanceManager>.Instance.policeCarDestination.transform.position) <= 10f)
                {
                    // Once the police man is active, the first branch stops matching and later
                    // polls fall through to the other cases.
                    Singleton<ReferanceManager>.Instance.policeMan.SetActive(true);
                    if (Singleton<ReferanceManager>.Instance.policeMan.GetComponent<bl_MiniMapItem>().cacheItem != null)
                    {
                        Singleton<ReferanceManager>.Instance.policeMan.GetComponent<bl_MiniMapItem>().cacheItem.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 0, 0, 1);
                    }
                }
                else
                {
                    if (nav.isActiveAndEnabled)
                    {
                        nav.SetDestination(Singleton<ReferanceManager>.Instance.policeCarDestination.transform.position);
                    }
                }
            }
            else if (isPlayerDoingSuspecis || isPadistarianKilled)
            {
                // Chases the driven car while the player is in a car, otherwise the on-foot
                // player.
                if (Singleton<LevelManager>.Instance.isPlayerInCar)
                {
                    target = Singleton<LevelManager>.Instance.CurrentDrivenCar.gameObject;
                }
                else
                {
                    target = Singleton<ReferanceManager>.Instance.FPSplayer;
                }

                if (nav.isActiveAndEnabled)
                {
                    nav.SetDestination(target.transform.position);
                }

            }
            // If the car is 80m or more away from the crime position it drives there
            else if (Vector3.Distance(transform.position, CrimePos) >= 80 && !isCrimeChecked)
            {
                if (nav.isActiveAndEnabled)
                {
                    nav.SetDestination(CrimePos);
                }
            }
            // Check whether the player is doing anything suspicious in the 80m radius
            else
            {
                Vector3 targetPos;
                if (Singleton<LevelManager>.Instance.isPlayerInCar)
                {
                    targetPos = Singleton<LevelManager>.Instance.CurrentDrivenCar.transform.position;

                }
                else
                {
                    targetPos = Singleton<ReferanceManager>.Instance.FPSplayer.transform.position;
                }

                // Check if player is in 80m radius
                if (!isCrimeChecked && Vector3.Distance(targetPos, CrimePos) <= 80)
                {
                    // This flag stays true for only about one second after PlayerInview, because
                    // CheckIsSuspecious clears it.
                    if (isPlayerInVew)
                    {
                        //player is doing something suspecious if police man see player. cop will follow player
                        isPlayerDoingSuspecis = true;
                    }
                    else
                    {
                        //if player is not in vew cop will wonder to find player.
                        RevolveInEnvironment();
                    }
                }
                else
                {
                    RevolveInEnvironment();
                }
                // After the first evaluation, later polls skip both the drive-to-crime branch and
                // the radius check and just wander, unless a suspicion flag is set. Only
                // FollowPlayer resets this flag.
                isCrimeChecked = true;
            }
            yield return new WaitForSeconds(destinationTimeIntervel);
        }

    }

    /// <summary>
    /// Moves to a new point only when the car is within 4 units of the current one. With 5 children
    /// and index 2, a roll of 2 becomes (2+1)%5 = 3 and a roll of 4 becomes 4, so the car never
    /// picks the same point twice in a row. With one child the index stays 0.
    /// </summary>
    void RevolveInEnvironment()
    {
        if (Vector3.Distance(transform.position, carWonderPointParent.transform.GetChild(countwonderPopints).transform.position) <= 4f)
        {
            //variable is used to make random destination points in several point.
            int RandomRange = Random.Range(0, carWonderPointParent.transform.childCount);
            if (RandomRange == countwonderPopints)
            {
                countwonderPopints = (countwonderPopints + 1) % carWonderPointParent.transform.childCount;
            }
            else
            {
                countwonderPopints = RandomRange;
            }

        }
        if (nav.isActiveAndEnabled)
        {
            nav.SetDestination(carWonderPointParent.transform.GetChild(countwonderPopints).transform.position);
        }
    }

    /// <summary>
    /// The old follow iterator is not reused; FollowPlayer builds a fresh one next time.
    /// </summary>
    public void StopFollowPlayer()
    {
        CanFollowPlayer = false;
        GetComponent<AudioSource>().Stop();
        StopCoroutine(corotineFollowPlayer);
        StartCoroutine(corotineGoToHome);
    }


    /// <summary>
    /// Keeps setting the destination until the car is within 4 units of HomePoint, then stops the
    /// agent. FollowPlayer later clears isStopped.
    /// </summary>
    IEnumerator GotoHomePoint()
    {
        while (Vector3.Distance(transform.position, HomePoint.transform.position) > 4f)
        {
            if (nav.isActiveAndEnabled)
            {
                nav.SetDestination(HomePoint.transform.position);
            }
            yield return new WaitForSeconds(destinationTimeIntervel);
        }
        if (nav.isActiveAndEnabled)
        {
            nav.isStopped = true;
        }
        yield return null;
    }
    /// <summary>
    /// The null check matters because OnEnable subscribes before Start assigns nav.
    /// </summary>
    void TogglePause(bool value)
    {
        if (nav != null)
        {
            nav.enabled = value;
        }
    }
    void OnEnable()
    {
        Singleton<LevelManager>.Instance.TogglePause += new LevelManager.PauseEvents(TogglePause);
    }
    void OnDisable()
    {
        // Skips removal when the LevelManager instance is null.
        if (Singleton<LevelManager>.Instance != null)
        {
            Singleton<LevelManager>.Instance.TogglePause -= new LevelManager.PauseEvents(TogglePause);
        }

    }
    /// <summary>
    /// Fires while the player is on foot and outside a house. It disables the player controls,
    /// moves TheifForCarHit to the player, shows the hit camera and applies damage 4 seconds later.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("NPCDetection") && !Singleton<LevelManager>.Instance.isPlayerInCar && !Singleton<LevelManager>.Instance.isplayerInHouse)
        {
            Singleton<ReferanceManager>.Instance.playerControles.SetActive(false);
            Vector3 Pos = Singleton<ReferanceManager>.Instance.FPSplayer.transform.position;
            Singleton<ReferanceManager>.Instance.TheifForCarHit.transform.position = Pos;
            Singleton<ReferanceManager>.Instance.TheifForCarHit.SetActive(true);
            Singleton<ReferanceManager>.Instance.camCarHit.gameObject.SetActive(true);
            Invoke("Hit", 4);
        }
        // A hit from the player's car. It lowers damage, slows turning until MakeSpeedFull runs,
        // and sends event 10 only on the first switch into suspicion.
        if (other.CompareTag("Finish") && Singleton<LevelManager>.Instance.isPlayerInCar)
        {

            damageToPoliceCar -= 10;
            // isSpeedFull stays true after the first MakeSpeedFull, so later hits no longer drop
            // angularSpeed.
            if (!isSpeedFull)
            {
                nav.angularSpeed = 180;
                Invoke("MakeSpeedFull", 1);
            }
            if (damageToPoliceCar <= 0)
            {
                Singleton<LevelManager>.Instance.ShowGameOverPannel();
            }
            if (!isPlayerDoingSuspecis)
            {
                Singleton<LevelManager>.Instance.SendEvent(10);

            }
            isPlayerDoingSuspecis = true;
            if (isCallINvoke)
            {
                // Opens a 20-second window in which further hits count toward CheckIsGameOver's
                // threshold.
                Invoke("CheckIsGameOver", 20);
                isCallINvoke = false;
            }



        }

    }
    void Hit()
    {
        // Applies AttackDamage (100 by default) to the FPSPlayer.
        Singleton<ReferanceManager>.Instance.FPSplayer.GetComponent<FPSPlayer>().ApplyDamage(AttackDamage, null, false);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("Player"))
        {
            // Knock-down case: either the damage is used up, or the player is on foot and the
            // collider has no RCC_CarControllerV3.
            if (damageToPoliceCar <= 0 || (!Singleton<LevelManager>.Instance.isPlayerInCar && !collision.transform.GetComponent<RCC_CarControllerV3>()))
            {
                Singleton<ReferanceManager>.Instance.TheifForCarHit.GetComponent<Animator>().SetTrigger("Hit");
                Singleton<ReferanceManager>.Instance.TheifForCarHit.GetComponent<Animator>().speed = 0.1f;
                if (nav.isActiveAndEnabled)
                {
                    nav.isStopped = true;
                }
                // Once the agent is disabled, every later isActiveAndEnabled check skips
                // navigation, which freezes the car.
                nav.enabled = false;
                GetComponent<Animator>().enabled = false;
            }
            // Same damage counting as the trigger path, but without the turn slowdown or the
            // event.
            if (Singleton<LevelManager>.Instance.isPlayerInCar)
            {

                damageToPoliceCar -= 10;
                if (damageToPoliceCar <= 0)
                {
                    Singleton<LevelManager>.Instance.ShowGameOverPannel();
                }
                isPlayerDoingSuspecis = true;
                if (isCallINvoke)
                {
                    Invoke("CheckIsGameOver", 20);
                    isCallINvoke = false;
                }
            }

        }
    }


    public void PlayerInview()
    {
        isPlayerInVew = true;
        // Each call starts another delayed check, so repeated calls can overlap.
        StartCoroutine(CheckIsSuspecious());
    }

    public void PlayerNotInview()
    {
        isPlayerInVew = false;
        isPlayerDoingSuspecis = false;
    }


    /// <summary>
    /// After one second it flags suspicion and sends event 10 once, if the player is opening a
    /// lock, the shown item place is not empty, or the player is near the dead body, and is not in
    /// a house. It then clears isPlayerInVew either way.
    /// </summary>
    IEnumerator CheckIsSuspecious()
    {
        yield return new WaitForSeconds(1);
        if (Singleton<LevelManager>.Instance.isplayerOppningLock || !Singleton<StealManager>.Instance.isShownItemPlaceEmpty || Singleton<LevelManager>.Instance.isPlayerNearThedeadBody)
        {
            if (!isPlayerDoingSuspecis && !Singleton<LevelManager>.Instance.isplayerInHouse)
            {
                isPlayerDoingSuspecis = true;
                Singleton<LevelManager>.Instance.SendEvent(10);
            }
        }
        isPlayerInVew = false;
    }

    /// <summary>
    /// Restores full chase speed and turning after the one-second slowdown from a hit.
    /// </summary>
    void MakeSpeedFull()
    {
        isSpeedFull = true;
        nav.speed = 15;
        nav.angularSpeed = 720;
    }

    /// <summary>
    /// From 100, six hits give 40, which is under 45 and hits the player. Five hits give 50, which
    /// resets damage to 100 and allows a new check. After the Hit branch, isCallINvoke stays false,
    /// so no further checks are scheduled.
    /// </summary>
    void CheckIsGameOver()
    {
        if (damageToPoliceCar < 45)
        {
            Hit();
        }
        else
        {
            damageToPoliceCar = 100;
            isCallINvoke = true;
        }

    }
}
