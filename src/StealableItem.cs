/*
 * Scene item the player can steal. Awake records its scale. Start replaces price and weight with
 * values from StealManager's itemSpecs, except for cash, and hides its Outline. PickUpItem sends
 * cash straight to LevelManager. Other items go through StealManager.StealItem, but only if a bag
 * rule or a showable-slot rule passes, and LevelManager shows an instruction otherwise. After a
 * successful pickup, the item's first contact with the ground makes its Rigidbody kinematic for
 * half a second.
 */
using UnityEngine;

public class StealableItem : MonoBehaviour
{
    public AudioClip pickupSound;
    public AudioClip fullSound;
    public bool isBreakable;
    public bool isShowable;

    public bool isItemBroken;
    public int itemWaight = 1;
    /// <summary>
    /// Index into StealManager.itemSpecs: x is read as price and y as weight, overriding the
    /// inspector values for non-cash items.
    /// </summary>
    public int key;
    public int price = 5;

    public Sprite itemIcon;
    public string ItemName;
    public bool isCash;

    [Header("when item in hands")]
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;


    [Header("when item in car")]
    public Vector3 carPosition;
    public Vector3 carRotation;
    public Vector3 carScale;

    [Header("when item in InfoPanel")]
    public Vector3 infoPosition;
    public Vector3 infoRotation;
    public Vector3 infoScale = new Vector3(10, 10, 10);
    [HideInInspector]
    public Vector3 currentScale;
    public string uniqueKey;

    /// <summary>
    /// Set only after StealItem succeeds and cleared on the first Ground collision.
    /// </summary>
    private bool isPicked;
    
    private void Awake()
    {
        currentScale = transform.localScale;
        // For these keys, currentScale is unit scale instead of the transform's local scale.
        if(key == 9 
            || key == 12
            || key == 13
            || key == 15
           )
        {
            currentScale = new Vector3(1,1,1);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        if (isCash == false)
        {
            // The casts truncate, so a spec x of 4.9 gives a price of 4.
            price = (int)Singleton<StealManager>.Instance.itemSpecs[key].x;
            itemWaight = (int)Singleton<StealManager>.Instance.itemSpecs[key].y;
        }
        // Needs an Outline component on the same GameObject.
        GetComponent<Outline>().enabled = false;
    }

    public void PickUpItem()
    {
        if(isCash == true)
        {
            // Cash skips all bag and weight checks: it is credited, recorded in allStoleCash, then
            // deactivated.
            Singleton<LevelManager>.Instance.AddCash(price);
            Singleton<StealManager>.Instance.allStoleCash.Add(this.gameObject);
            this.gameObject.SetActive(false);
        }
        else
        {
            // Without a bag, non-showable items never reach StealItem, and isBagFull only chooses
            // which instruction appears.
            if (Singleton<StealManager>.Instance.isPlayerHaveBag == false && isShowable == false)
            {
                if (Singleton<StealManager>.Instance.isBagFull() == true)
                {
                    Singleton<LevelManager>.Instance.ShowInstruction(23);
                }
                else
                {
                    Singleton<LevelManager>.Instance.ShowInstruction(19);
                }
            }
            else
            {
                if (isShowable == false)
                {
                    // Inclusive capacity check on the current bag: at 8 of max 10, an item of
                    // weight 2 fits (10 <= 10) but weight 3 is refused.
                    if (Singleton<StealManager>.Instance.currentBagWeight[Singleton<StealManager>.Instance.currentBag] + itemWaight <= Singleton<StealManager>.Instance.maxBagWeight[Singleton<StealManager>.Instance.currentBag])
                    {
                        Singleton<StealManager>.Instance.StealItem(key, this.gameObject, itemWaight, isShowable, itemIcon, price, ItemName);
                        isPicked = true;

                        if (pickupSound)
                        {
                            PlayAudioAtPos.PlayClipAt(pickupSound, transform.position, 0.75f, 1, 1, 1, 500);
                        }
                    }
                    else
                    {
                        Singleton<LevelManager>.Instance.ShowInstruction(7);

                        if (fullSound)
                        {
                            PlayAudioAtPos.PlayClipAt(fullSound, transform.position, 0.75f, 1, 1, 1, 500);
                        }
                    }
                }
                else
                {
                    // Showable items ignore the bag and weight, but are blocked while the player
                    // holds the car box.
                    if (Singleton<StealManager>.Instance.isPlayerHoldCarBox == true)
                    {
                        Singleton<LevelManager>.Instance.ShowInstruction(29);
                    }
                    else
                    {
                        if (Singleton<StealManager>.Instance.isShownItemPlaceEmpty == true)
                        {
                            Singleton<StealManager>.Instance.StealItem(key, this.gameObject, itemWaight, isShowable, itemIcon, price, ItemName);
                            if (pickupSound)
                            {
                                PlayAudioAtPos.PlayClipAt(pickupSound, transform.position, 0.75f, 1, 1, 1, 500);
                            }
                            isPicked = true;
                        }
                        else
                        {
                            // When the show slot is occupied, only the full sound plays and no
                            // instruction is shown.
                            if (fullSound)
                            {
                                PlayAudioAtPos.PlayClipAt(fullSound, transform.position, 0.75f, 1, 1, 1, 500);
                            }
                        }
                    }
                }
            }
        }
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only the first ground contact after a pickup counts, since isPicked is cleared below.
        if (isPicked && collision.transform.CompareTag("Ground"))
        {
            GetComponent<Rigidbody>().isKinematic = true;
            // Invoke looks the method up by its string name, so renaming EnableRigidbody silently
            // stops physics from coming back.
            Invoke("EnableRigidbody", 0.5f);
            isPicked = false;
        }
    }

    /// <summary>
    /// Restores physics after the half-second freeze and prints debug output.
    /// </summary>
    private void EnableRigidbody()
    {
        print("rbEN");
        GetComponent<Rigidbody>().isKinematic = false;
        print("___" + transform.position);
    }
}
