/*
 * Any collider entering or leaving this trigger deactivates the home light and police officer
 * objects from the reference manager, and neither event reactivates them.
 */
using UnityEngine;

public class MakeTheLightOff : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Singleton<ReferanceManager>.Instance.Homelight.SetActive(false);
        Singleton<ReferanceManager>.Instance.policeMan.SetActive(false);
    }

    private void OnTriggerExit(Collider other)
    {
        Singleton<ReferanceManager>.Instance.Homelight.SetActive(false);
        Singleton<ReferanceManager>.Instance.policeMan.SetActive(false);
    }
}
