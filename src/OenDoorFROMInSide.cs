/*
 * Picking this up opens the nearest parent Door and marks it unlocked; with no Door, nothing
 * happens.
 */
using UnityEngine;

public class OenDoorFROMInSide : MonoBehaviour
{
    public void PickUpItem()
    {
        if (transform.GetComponentInParent<Door>())
        {
            transform.GetComponentInParent<Door>().OpenDoor();
            transform.GetComponentInParent<Door>().isLocked = false;
        }
    }
    
}
