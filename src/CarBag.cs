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
    /// Using the seat opens its pick panel when it holds something, else its drop panel.
    /// </summary>
    public void PickUpItem()
    {
        Singleton<LevelManager>.Instance.CurrentActionOnCar(gameObject, !isPlaceEmpty);
    }

    public void changeTextures()
    {
        transform.GetChild(0).GetComponent<Renderer>().material.SetTexture("_MainTex", Singleton<ReferanceManager>.Instance.textures[bagNumber]);
    }
}
