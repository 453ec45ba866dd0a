using UnityEngine;

/// <summary>
/// Sits on a shop or garage zone, so the alarm sounds from the place the player broke into.
/// </summary>
public class AlramSoundPosition : MonoBehaviour
{
    public void SetAlramSoundPosition()
    {
        Singleton<ReferanceManager>.Instance.Alarm.transform.position = transform.position;
    }
}
