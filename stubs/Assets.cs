// Stand-ins for the third-party assets that the scripts call (the first-person controller, the
// car controller and camera, the mini map, the touch controls, tweening, outlines and blood
// effects): only the members the scripts use, doing the small part of the work they rely on.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first-person player: its input and its hit points.
/// </summary>
public class FPSPlayer : MonoBehaviour
{
    public class InputControl
    {
        public float moveX;
        public float moveY;
    }

    public InputControl InputComponent = new InputControl();
    public float hitPoints = 100f;

    public void ApplyDamage(float damage, Transform attacker, bool isMeleeAttack)
    {
        hitPoints -= damage;
        Debug.Log("player hit for " + damage + ", hit points " + hitPoints);
    }
}

/// <summary>
/// Walks at walkSpeed, or runSpeed while the run button is held.
/// </summary>
public class FPSRigidBodyWalker : MonoBehaviour
{
    public float speed;
    public float walkSpeed = 4f;
    public float runSpeed = 8f;
    public bool isRunning;
    public bool isWalking;

    public void SetRunBtnValue(bool value)
    {
        isRunning = value;
        speed = isWalking ? (isRunning ? runSpeed : walkSpeed) : 0f;
    }

    public void SetWalking(bool value)
    {
        isWalking = value;
        SetRunBtnValue(isRunning);
    }
}

/// <summary>
/// Shows the chosen weapon in hand: 0 is none, weapon 1 is the first child (the crowbar); the
/// other children are hidden.
/// </summary>
public class PlayerWeapons : MonoBehaviour
{
    public void selectWeaponLocal(int index)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == index - 1);
        }
    }
}

public static class PlayAudioAtPos
{
    /// <summary>
    /// Plays the clip from a new object at the position.
    /// </summary>
    public static void PlayClipAt(AudioClip clip, Vector3 position, float volume, float blend, float pitch, float minDistance, float maxDistance)
    {
        GameObject sound = new GameObject("One shot audio");
        sound.transform.position = position;
        AudioSource source = sound.AddComponent<AudioSource>();
        source.clip = clip;
        source.maxDistance = maxDistance;
        source.Play();
    }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public bool engineRunning;

    public void KillOrStartEngine(bool start)
    {
        engineRunning = start;
    }
}

public class RCC_Camera : MonoBehaviour
{
    public GameObject playerCar;

    public void SetPlayerCar(GameObject car)
    {
        playerCar = car;
    }
}

public class bl_MiniMap : MonoBehaviour
{
    public GameObject target;

    public void SetTarget(GameObject newTarget)
    {
        target = newTarget;
    }
}

/// <summary>
/// Makes its map icon, an object with an Image, when it starts.
/// </summary>
public class bl_MiniMapItem : MonoBehaviour
{
    public GameObject cacheItem;

    void Start()
    {
        cacheItem = new GameObject(name + " map icon");
        cacheItem.AddComponent<Image>();
    }
}

namespace ControlFreak2
{
    public class TouchButton : MonoBehaviour
    {
        public bool toggledCur;
    }
}

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Stops every running tween.
    /// </summary>
    public static void Stop()
    {
        foreach (iTween tween in FindObjectsOfType<iTween>())
        {
            Destroy(tween);
        }
    }
}

public class Outline : MonoBehaviour
{
}

public class BloodReactivator : MonoBehaviour
{
    public int played;

    public void PlayBlood()
    {
        played++;
    }
}
