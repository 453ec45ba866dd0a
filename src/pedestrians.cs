/*
 * Walks a pedestrian with a NavMeshAgent between random children of WavePointParent. Its speed
 * doubles while it sees a player holding a crowbar. Seeing the player starts a one-second check
 * that may call the police. LevelManager's TogglePause event turns the animator and agent off and
 * on. A lethal hit plays blood and a death sound, makes the body physical, and calls the police.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class pedestrians : MonoBehaviour
{
    public GameObject WavePointParent;
    public bool isReverse;
    public float speed = 3.5f;
    public bool isPlayerInVew;
    NavMeshAgent nav;
    Animator anim;
    bool isPause;
    float timeToSetDestination;
    bool isWalking;

    int currentWavePointNumber;
    IEnumerator co;

    int health = 1;
   public bool isFemail = true;
    bool isDie;

  /// <summary>
  /// Waypoint count read once in Start; setDestination needs at least one child.
  /// </summary>
  int pointsRange = 0;
    void Start()
    {
        nav = GetComponent<NavMeshAgent>();
        anim = transform.GetChild(0).GetComponent<Animator>();
        pointsRange = WavePointParent.transform.childCount;
        isWalking = true;

    }

    // Update is called once per frame
    void Update()
    {
        if (isPause) return;
        if (isDie) return;
        // Once the destination time has passed, one setDestination call is scheduled at a time.
        if (timeToSetDestination <= Time.time && !IsInvoking("setDestination")) Invoke("setDestination", Random.Range(0.01f, 2f));

        if (isPlayerInVew && Singleton<LevelManager>.Instance.isPlayerHaveCrowbar)
        {
             anim.SetBool("isWalk", isWalking);
            anim.speed = 2f;
            nav.speed = speed * 2;
        }
        else
        {
            anim.SetBool("isWalk", isWalking);
            anim.speed = 1f;
            nav.speed = speed;
        }
    }

    void setDestination()
    {
        // A call still pending when the agent is paused or the pedestrian dies does nothing.
        if (!nav.isActiveAndEnabled) return;
        // The next scheduling time is the travel time at walking speed: 20 units away at speed 3.5
        // gives about 5.7 seconds before Update may schedule another call.
        timeToSetDestination = Time.time + Vector3.Distance(transform.position, WavePointParent.transform.GetChild(currentWavePointNumber).position) / speed;
        // The agent heads to the index chosen on the previous call, and the pick below is used
        // next time.
        nav.SetDestination(WavePointParent.transform.GetChild(currentWavePointNumber).position);

        // The int Random.Range excludes its upper bound, and a repeat steps to the next index:
        // with 4 points, a repeat of 3 becomes 0.
        int newWavePoint = Random.Range(0, pointsRange);
        if (currentWavePointNumber == newWavePoint)
            currentWavePointNumber = (currentWavePointNumber + 1) % pointsRange;
        else
            currentWavePointNumber = newWavePoint;
    }

    void ToggelePauseState(bool value)
    {
        if (anim == null || nav == null) return;
        anim.enabled = value;
        nav.enabled = value;
        // A value of true means resume, and isPause is its inverse; resuming sets a destination at
        // once instead of waiting for Update.
        isPause = !value;
        if (value) setDestination();

    }
    private void OnEnable()
    {
        Singleton<LevelManager>.Instance.TogglePause += ToggelePauseState;
    }
    private void OnDisable()
    {
        if (Singleton<LevelManager>.Instance == null) return;
        Singleton<LevelManager>.Instance.TogglePause -= ToggelePauseState;
    }

    public void PlayerInview()
    {
        isPlayerInVew = true;
        // Each sighting starts a new check, and earlier checks keep running.
        co = CheckIsSuspecious();
        StartCoroutine(co);
    }
    public void PlayerNotInview()
    {
        isPlayerInVew = false;
    }

    IEnumerator CheckIsSuspecious()
    {
        if (!isDie)
        {
            // After one second the check reads the current state: lock picking, a non-empty
            // shown-item place, or being near a dead body.
            yield return new WaitForSeconds(1f);
            if (Singleton<LevelManager>.Instance.isplayerOppningLock || !Singleton<StealManager>.Instance.isShownItemPlaceEmpty || Singleton<LevelManager>.Instance.isPlayerNearThedeadBody)
            {
               
                // Police are called only when they are not already following; the dead-body case
                // passes an extra true.
                if (!Singleton<LevelManager>.Instance.isPoliceFollowing)
                {
                    if (Singleton<LevelManager>.Instance.isPlayerNearThedeadBody)
                    {
                        Singleton<LevelManager>.Instance.CallTheCop(transform.position, true,true);
                    }
                    else
                    {
                        Singleton<LevelManager>.Instance.CallTheCop(transform.position, true);
                    }

                    Singleton<ReferanceManager>.Instance.hySound.transform.position = this.transform.position;
                    Singleton<ReferanceManager>.Instance.hySound.Play();
                    Singleton<LevelManager>.Instance.ShowInstruction(13);

                }
                
            }
        }
        
        // Cleared whether or not anything was found, so the crowbar speed-up lasts about a second
        // per sighting.
        isPlayerInVew = false;
    }

    public void TakeDamage(Vector3 point, int damage)
    {
        // health starts at 1, so any damage of 1 or more kills on the first hit.
        health -= damage;
        if (health <= 0)
        {
            isDie = true;
            Singleton<ReferanceManager>.Instance.Blood.transform.position = point;
            Singleton<ReferanceManager>.Instance.Blood.GetComponent<BloodReactivator>().PlayBlood();

            anim.SetTrigger("death" + Random.Range(1, 4));
            nav.isStopped = true;

            if (isFemail)
            {
                Singleton<ReferanceManager>.Instance.DeathGirlSound.transform.position = this.transform.position;
                Singleton<ReferanceManager>.Instance.DeathGirlSound.Play();
            }
            else
            {
                Singleton<ReferanceManager>.Instance.DeathSound.transform.position = this.transform.position;
                Singleton<ReferanceManager>.Instance.DeathSound.Play();
            }

            // The body stops being kinematic and drops its pause subscription through OnDisable.
            // The agent and capsule are disabled, and a child box collider takes over.
            GetComponent<Rigidbody>().isKinematic = false;
            OnDisable();
            nav.enabled = false;
            GetComponent<CapsuleCollider>().enabled = false;
            transform.GetComponentInChildren<BoxCollider>().enabled = true;
            print("police is being called");
            Singleton<LevelManager>.Instance.CallTheCop(transform.position, true);

        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (isDie) return;
        if (Singleton<LevelManager>.Instance.isPlayerInCar && collision.transform.CompareTag("Player"))
        {
            // A Player-tagged hit while the player is in the car deals 10 damage at the first
            // contact point, provided its relative speed exceeds 5.
            if (collision.relativeVelocity.magnitude > 5)
            {
                TakeDamage(collision.contacts[0].point,10);
            }
        }
    }

 
}
