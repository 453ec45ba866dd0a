using UnityEngine;

/// <summary>
/// A car seat that holds a bag (child 0) or the storage box (child 1), or nothing.
/// </summary>
public class CarBag : MonoBehaviour
{
    /// <summary>
    /// The number of the bag on this seat, 0 to 2, as StealManager.currentBag.
    /// </summary>
    public int bagNumber;
    public bool isBag;
    public bool isPlaceEmpty = true;

    /// <summary>
    /// Using the seat opens its pick panel when it holds something, else its drop panel; a hint
    /// instead while the hands hold a large item, when a bag would meet a carried bag, or when
    /// there is nothing to drop.
    /// </summary>
    public void PickUpItem()
    {
        StealManager steal = Singleton<StealManager>.Instance;
        if (!steal.isShownItemPlaceEmpty)
        {
            Singleton<LevelManager>.Instance.ShowInstruction(18);
        }
        else if (isBag && !isPlaceEmpty && steal.isPlayerHaveBag)
        {
            Singleton<LevelManager>.Instance.ShowInstruction(20);
        }
        else if (isPlaceEmpty && !steal.isPlayerHaveBag && !steal.isPlayerHoldCarBox)
        {
            Singleton<LevelManager>.Instance.ShowInstruction(21);
        }
        else
        {
            Singleton<LevelManager>.Instance.CurrentActionOnCar(gameObject, !isPlaceEmpty);
        }
    }

    public void changeTextures()
    {
        transform.GetChild(0).GetComponent<Renderer>().material.SetTexture("_MainTex", Singleton<ReferanceManager>.Instance.textures[bagNumber]);
    }
}
