/*
 * Picking this up passes this object and its trunk number to StealManager's car-placement method.
 */
using UnityEngine;

public class PlaceItemInCar : MonoBehaviour
{
    public int trunkNumer;
    public void PickUpItem()
    {
        Singleton<ReferanceManager>.Instance.stealManager.DropAndPlaceItemInCar(this.gameObject, trunkNumer);
    }
}
