/*
 * Child trigger that reports the player arriving and leaving. For triggers not tagged Wood, it
 * notifies a Charactor or PoliceMan on the parent. For Wood triggers, it toggles the buy-house
 * button. Triggers named for the supermarket or garage set LevelManager range flags and, on entry,
 * reposition the alarm sound. OnTriggerStay keeps a parent Charactor's stay flag and toggle time
 * current.
 */
using UnityEngine;

public class PlayerDetection : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("player enter" + other.tag + gameObject.name);
            // Triggers not tagged Wood need a parent transform; that parent may carry a Charactor,
            // a PoliceMan, both, or neither.
            if (!transform.CompareTag("Wood"))
            {
                if (transform.parent.GetComponent<Charactor>())
                {
                    transform.parent.GetComponent<Charactor>().PlayerInRange();
                }
                if (transform.parent.GetComponent<PoliceMan>())
                {
                    transform.parent.GetComponent<PoliceMan>().PlayerInRange();
                }
            }
            if (transform.CompareTag("Wood"))
            {
                Singleton<LevelManager>.Instance.ShowBuyHouseBtn(true);
            }
            // The name checks run regardless of tag, so a Wood-tagged trigger with one of these
            // names would do both.
            if (transform.name == "PlayerDetectionSuperMarkeet")
            {
                Singleton<LevelManager>.Instance.isPlayerInRangeOfSupperMarkeet = true;
                Singleton<LevelManager>.Instance.isPlayerInMarkeet = true;
                if (GetComponent<AlramSoundPosition>())
                {
                    GetComponent<AlramSoundPosition>().SetAlramSoundPosition();
                }
            }

            if (transform.name == "PlayerDetectionGarage")
            {
                if (GetComponent<AlramSoundPosition>())
                {
                    GetComponent<AlramSoundPosition>().SetAlramSoundPosition();
                }
                Singleton<LevelManager>.Instance.isPlayerInRangeOfGarage = true;
            }

        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (!transform.CompareTag("Wood"))
            {
                if (transform.parent.GetComponent<Charactor>())
                {
                    // isPlayerStay is cleared before PlayerOutFromRange runs, so that method
                    // already sees the player as gone.
                    transform.parent.GetComponent<Charactor>().isPlayerStay = false;
                    transform.parent.GetComponent<Charactor>().PlayerOutFromRange();
                }
                if (transform.parent.GetComponent<PoliceMan>())
                {
                    transform.parent.GetComponent<PoliceMan>().PlayerOutFromRange();
                }
            }

            if (transform.CompareTag("Wood"))
            {
                Singleton<LevelManager>.Instance.ShowBuyHouseBtn(false);
            }
            // Exit clears the flags but leaves the alarm sound where entry placed it.
            if (transform.name == "PlayerDetectionSuperMarkeet")
            {
                Singleton<LevelManager>.Instance.isPlayerInRangeOfSupperMarkeet = false;
                Singleton<LevelManager>.Instance.isPlayerInMarkeet = false;
            }

            if (transform.name == "PlayerDetectionGarage")
            {
                Singleton<LevelManager>.Instance.isPlayerInRangeOfGarage = false;
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Stay fires for any collider; only the player's pushes the range toggle time 3 seconds
        // ahead each physics step.
        if (transform.CompareTag("Wood") || !other.CompareTag("Player")) return;
        if (transform.parent.GetComponent<Charactor>())
        {
           
            transform.parent.GetComponent<Charactor>().isPlayerStay = true;
            // Example: a stay at Time.time 10.0 sets the toggle time to 13.0; once stays stop
            // arriving, that time is no longer pushed forward.
            transform.parent.GetComponent<Charactor>().timeToPlayerRangeToggle = Time.time + 3;
        }
    }

    /// <summary>
    /// Attack forwards only to a Charactor on the parent, while Shout plays this object's own
    /// AudioSource.
    /// </summary>
    public void Attack()
    {
        if (transform.parent.GetComponent<Charactor>())
        {
            transform.parent.GetComponent<Charactor>().Attack();
        }
    }

    public void Shout()
    {
        GetComponent<AudioSource>().Play();
    }
}
