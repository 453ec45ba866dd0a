using UnityEngine;

/// <summary>
/// This script will attach to car seat. to inform player that when he clicks on seat he will enter in the car.
/// </summary>
public class GetInTheCar : MonoBehaviour {

    /// <summary>
    /// Pick up item.
    /// </summary>
    public void PickUpItem()
    {
        // The car can be entered only while the shown item place is empty and the player holds no
        // car box; otherwise instruction 12 explains why.
        if (Singleton<StealManager>.Instance.isShownItemPlaceEmpty && !Singleton<StealManager>.Instance.isPlayerHoldCarBox)
        {
            Singleton<LevelManager>.Instance.PlayerGetInTheCar(transform.GetComponentInParent<RCC_CarControllerV3>());
        }
        else
        {
            Singleton<LevelManager>.Instance.ShowInstruction(12);
        }
    }
}
