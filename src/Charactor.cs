using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Base of the granny: her state, her agent and animator, what she sees and what she hears.
/// Subclasses add their behaviour in CustomUpdate.
/// </summary>
public class Charactor : MonoBehaviour
{
    public NavMeshAgent nav;
    public Animator animator;
    public GameObject player;
    public GameObject target;
    public GameObject[] wanderPoints;
    public int CurrentWaveNumber;
    public CharactorStates charactorStates;

    public float walkingSpeed = 1f, ChaseingSpeed = 6f, animationOffsetSpeed = 2f;
    public float animationWalkingSpeed, animationChaseingSpeed;
    public float AttackDamage = 20f;

    public bool isWalking, isAttaking, isDie, isLookUpComplete;
    /// <summary>
    /// Resting at a wander point; the first rest ends at once, so she sets off when the level starts.
    /// </summary>
    public bool isNormalIdel = true;
    public float timeForIdelState;
    public bool isPlayerInView, isPlayerStay;
    /// <summary>
    /// Time.time before which the player leaving her range is not yet taken as gone.
    /// </summary>
    public float timeToPlayerRangeToggle;

    void OnEnable()
    {
        Singleton<LevelManager>.Instance.SoundPlayed += OnSoundPlayed;
    }

    void OnDisable()
    {
        if (Singleton<LevelManager>.Instance != null)
        {
            Singleton<LevelManager>.Instance.SoundPlayed -= OnSoundPlayed;
        }
    }

    void Update()
    {
        // A player who left her range while it was still held is let go once the time has passed.
        if (isPlayerInView && !isPlayerStay && timeToPlayerRangeToggle <= Time.time)
        {
            PlayerOutFromRange();
        }
        CustomUpdate();
    }

    public virtual void CustomUpdate()
    {
    }

    /// <summary>
    /// Applies charactorStates to the agent and the animator.
    /// </summary>
    public void ChangeState()
    {
        isWalking = charactorStates == CharactorStates.Wondering || charactorStates == CharactorStates.LookUp || charactorStates == CharactorStates.Chaseing;
        isAttaking = charactorStates == CharactorStates.Attacking;
        if (nav.isActiveAndEnabled)
        {
            nav.isStopped = !isWalking;
        }
        animator.SetBool("isWalk", isWalking);
        animator.SetBool("isAttack", isAttaking);
        animator.speed = 1;

        if (charactorStates == CharactorStates.Wondering || charactorStates == CharactorStates.LookUp)
        {
            nav.speed = walkingSpeed;
            animator.speed = animationWalkingSpeed;
        }
        if (charactorStates == CharactorStates.Chaseing)
        {
            target = player;
            nav.speed = ChaseingSpeed;
            animator.speed = animationChaseingSpeed;
            Singleton<LevelManager>.Instance.isNPCFollowing = true;
        }
        if (isWalking && nav.isActiveAndEnabled && target != null)
        {
            nav.SetDestination(target.transform.position);
        }
    }

    public void PlayerInRange()
    {
        isPlayerInView = true;
        isPlayerStay = true;
        charactorStates = CharactorStates.Chaseing;
        ChangeState();
    }

    public void PlayerOutFromRange()
    {
        if (timeToPlayerRangeToggle > Time.time)
        {
            return;
        }
        isPlayerInView = false;
        Singleton<LevelManager>.Instance.isNPCFollowing = false;
        target = wanderPoints[CurrentWaveNumber];
        charactorStates = CharactorStates.Wondering;
        ChangeState();
    }

    /// <summary>
    /// The attack animation's hit: it hurts the player only if the player is still in range.
    /// </summary>
    public void Attack()
    {
        if (isPlayerInView && !isDie)
        {
            player.GetComponent<FPSPlayer>().ApplyDamage(AttackDamage, transform, true);
        }
    }

    /// <summary>
    /// A noise is heard: she goes to look where it came from, unless she is chasing or attacking.
    /// </summary>
    void OnSoundPlayed(GameObject soundPosition)
    {
        if (isDie || charactorStates == CharactorStates.Chaseing || charactorStates == CharactorStates.Attacking)
        {
            return;
        }
        isLookUpComplete = false;
        target = soundPosition;
        charactorStates = CharactorStates.LookUp;
        ChangeState();
    }
}
