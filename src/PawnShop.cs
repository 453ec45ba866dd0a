/*
 * Shows pawn-shop buttons while the player stands in this trigger. Each frame it chooses between
 * the bag-sale button and the two showable-item drop buttons from StealManager state. All three
 * are hidden when the player leaves. The two public handlers forward button clicks to
 * StealManager.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class PawnShop : MonoBehaviour
{
    bool isPlayerReach;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Outside the trigger Update does nothing, so visibility stays as the last exit left it.
        if (isPlayerReach)
        {
            // There is something to sell when the bag count is nonzero, or when the player holds a
            // car box containing at least one item; otherwise all three buttons are hidden.
            if (Singleton<StealManager>.Instance.ItemsInBage() != 0 || (Singleton<StealManager>.Instance.TotalItemsInCarBox() > 0 && Singleton<StealManager>.Instance.isPlayerHoldCarBox))
            {
                // When isShownItemPlaceEmpty is true only the bag button shows; otherwise the two
                // drop buttons show in its place.
                if (Singleton<StealManager>.Instance.isShownItemPlaceEmpty)
                {
                    Singleton<ReferanceManager>.Instance.BagItemsPawn.SetActive(true);
                    Singleton<ReferanceManager>.Instance.ShowableItemsDropPawn.SetActive(false);
                    Singleton<ReferanceManager>.Instance.ShowableItemsDropPawn1.SetActive(false);
                }
                else
                {
                    Singleton<ReferanceManager>.Instance.BagItemsPawn.SetActive(false);
                    Singleton<ReferanceManager>.Instance.ShowableItemsDropPawn.SetActive(true);
                    Singleton<ReferanceManager>.Instance.ShowableItemsDropPawn1.SetActive(true);
                }
            }
            else
            {
                Singleton<ReferanceManager>.Instance.BagItemsPawn.SetActive(false);
                Singleton<ReferanceManager>.Instance.ShowableItemsDropPawn.SetActive(false);
                Singleton<ReferanceManager>.Instance.ShowableItemsDropPawn1.SetActive(false);
            }
         }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerReach = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerReach = false;
            // The buttons are hidden here because Update stops touching them once isPlayerReach is
            // false.
            Singleton<ReferanceManager>.Instance.BagItemsPawn.SetActive(false);
            Singleton<ReferanceManager>.Instance.ShowableItemsDropPawn.SetActive(false);
            Singleton<ReferanceManager>.Instance.ShowableItemsDropPawn1.SetActive(false);
        }
    }

    public void ShowBagItemsForSale()
    {
        Singleton<StealManager>.Instance.OnSaleBtnClickPawnShop();
    }

    public void DropShowableIteminDesk()
    {
        Singleton<StealManager>.Instance.PlaceShowAbleItemInPawnShop();
    }
}
