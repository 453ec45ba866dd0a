/*
 * Holds the stolen objects as stacks keyed by StealableItem.key, in three bags, one storage box
 * and two trunks, plus a single large item held under the hand. Small items go into the current
 * bag and add to its weight. Large ones are parented to the hand, then dropped, placed into a
 * trunk or sold. Selling adds the prices to LevelManager and records each object's uniqueKey in
 * allSoldItems. Saving passes these collections and the six seats' states to SaveAndLoadData.
 * Loading maps the saved uniqueKeys back to the level's StealableItem objects and rebuilds the
 * stacks, weights and seats.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps what the player has stolen: the three bags, the storage box, the two car trunks, the
/// stolen cash and the large item in the hands. It sells them at the pawn shop, and saves and
/// loads the game.
/// </summary>
public class StealManager : Singleton<StealManager>
{
    /// <summary>
    /// Per StealableItem.key: x is the price and y the weight.
    /// </summary>
    public Vector2[] itemSpecs;
    /// <summary>
    /// One per bag, numbered 0 to 2 as CarBag.bagNumber; each stacks its objects by key.
    /// </summary>
    public Dictionary<int, Item>[] itemsInBag = { new Dictionary<int, Item>(), new Dictionary<int, Item>(), new Dictionary<int, Item>() };
    /// <summary>
    /// The storage box's stacks. StorageBtnClick fills it from the carried bag, and
    /// OnSaleBtnClickPawnShop empties it when the player holds the box.
    /// </summary>
    public Dictionary<int, Item> itemsCarBox = new Dictionary<int, Item>();
    /// <summary>
    /// Trunk 0, chosen when trunkNumber is 0 in DropAndPlaceItemInCar. It holds at most trunkSize
    /// objects.
    /// </summary>
    public Dictionary<int, Item> itemsCarTrunk = new Dictionary<int, Item>();
    /// <summary>
    /// Trunk 1, chosen for any trunkNumber other than 0. Only the newer save format restores it.
    /// </summary>
    public Dictionary<int, Item> itemsCarTrunk1 = new Dictionary<int, Item>();
    /// <summary>
    /// Saved with the rest. PutBack refills it from the saved keys and hides each restored object.
    /// </summary>
    public List<GameObject> allStoleCash = new List<GameObject>();
    /// <summary>
    /// The uniqueKeys of the sold objects.
    /// </summary>
    public List<string> allSoldItems = new List<string>();
    /// <summary>
    /// Index 0 to 2 into itemsInBag, currentBagWeight and maxBagWeight.
    /// </summary>
    public int currentBag;
    /// <summary>
    /// Summed weight per bag. StealItem adds its weight argument, while PutBack adds
    /// itemSpecs[key].y. Storing or selling the bag resets it to 0.
    /// </summary>
    public int[] currentBagWeight = new int[3];
    /// <summary>
    /// The fill bar shows weight over this maximum, so 15 of 20 is three quarters.
    /// </summary>
    public int[] maxBagWeight = { 20, 20, 20 };
    public bool isPlayerHaveBag;
    public bool isPlayerHoldCarBox;
    /// <summary>
    /// True while the player's hands hold no large item.
    /// </summary>
    public bool isShownItemPlaceEmpty = true;

    /// <summary>
    /// Counts objects, whatever their weight.
    /// </summary>
    const int trunkSize = 4;
    /// <summary>
    /// The same name is passed to SaveAndLoadData for saving and for both load formats.
    /// </summary>
    const string saveFileName = "SaveGame";
    /// <summary>
    /// Null while the hands are empty. DropItemWithCrowbarbtn and PlaceShowAbleItemInPawnShop use
    /// it without a check, so they need an item in the hands.
    /// </summary>
    GameObject shownItem;

    void Awake()
    {
        // LevelManager reads the instance field, not the property, when the level starts.
        instance = this;
    }

    /// <summary>
    /// A small item goes into the carried bag; a large (showable) one is held in the hands.
    /// </summary>
    public void StealItem(int key, GameObject item, int weight, bool isShowable, Sprite icon, int price, string name)
    {
        // The bag's capacity is not checked here. The weight is added, the object is hidden, and
        // the fill bar is redrawn.
        if (!isShowable)
        {
            AddToStack(itemsInBag[currentBag], key, item);
            currentBagWeight[currentBag] += weight;
            item.SetActive(false);
            CheckBagFilling();
            return;
        }
        // A large item taken back out of a trunk leaves it.
        RemoveFromStack(itemsCarTrunk, key, item);
        RemoveFromStack(itemsCarTrunk1, key, item);
        // The item takes the hand pose stored on its StealableItem. Making it kinematic stops
        // physics from moving it while it is carried.
        StealableItem stealable = item.GetComponent<StealableItem>();
        item.transform.SetParent(Singleton<ReferanceManager>.Instance.parentOfShowableItem.transform);
        item.transform.localPosition = stealable.position;
        item.transform.localRotation = Quaternion.Euler(stealable.rotation);
        item.transform.localScale = stealable.scale;
        item.GetComponent<Rigidbody>().isKinematic = true;
        Singleton<ReferanceManager>.Instance.showableItemHand.SetActive(true);
        shownItem = item;
        isShownItemPlaceEmpty = false;
        Singleton<LevelManager>.Instance.ShowInstruction(8);
    }

    public bool isBagFull()
    {
        // Uses >=, so a bag at exactly 20 of 20 already counts as full.
        return currentBagWeight[currentBag] >= maxBagWeight[currentBag];
    }

    /// <summary>
    /// The number of objects in the bag the player carries, 0 without a bag.
    /// </summary>
    public int ItemsInBage()
    {
        // Count sums the objects of every stack, not the number of keys.
        return isPlayerHaveBag ? Count(itemsInBag[currentBag]) : 0;
    }

    public int TotalItemsInCarBox()
    {
        return Count(itemsCarBox);
    }

    /// <summary>
    /// Drops the item in the hands in front of the player, except in the pawn shop.
    /// </summary>
    public void DropItemWithCrowbarbtn()
    {
        // In the pawn shop the item stays in the hands, and instruction 24 is shown instead.
        if (Singleton<LevelManager>.Instance.isPlayerInPawnShop)
        {
            Singleton<LevelManager>.Instance.ShowInstruction(24);
            return;
        }
        Transform player = Singleton<ReferanceManager>.Instance.FPSplayer.transform;
        // Unparented into the world 1.5 units ahead of the player.
        shownItem.transform.SetParent(null);
        shownItem.transform.position = player.position + player.forward * 1.5f;
        // The scale is reset from currentScale because the hand pose used stealable.scale. Physics
        // is turned back on so the item falls.
        shownItem.transform.localScale = shownItem.GetComponent<StealableItem>().currentScale;
        shownItem.GetComponent<Rigidbody>().isKinematic = false;
        EmptyHands();
        Singleton<ReferanceManager>.Instance.DropItemSound.Play();
    }

    /// <summary>
    /// Puts the item in the hands into trunk 0 or 1, at most four items a trunk.
    /// </summary>
    public void DropAndPlaceItemInCar(GameObject place, int trunkNumber)
    {
        // Nothing in the hands: instruction 21 is shown and neither trunk changes.
        if (isShownItemPlaceEmpty)
        {
            Singleton<LevelManager>.Instance.ShowInstruction(21);
            return;
        }
        Dictionary<int, Item> trunk = trunkNumber == 0 ? itemsCarTrunk : itemsCarTrunk1;
        // A trunk already holding 4 objects refuses a fifth with instruction 14.
        if (Count(trunk) >= trunkSize)
        {
            Singleton<LevelManager>.Instance.ShowInstruction(14);
            return;
        }
        // The stack and trunk placement use shownItem, so they must run before EmptyHands sets it
        // to null.
        AddToStack(trunk, shownItem.GetComponent<StealableItem>().key, shownItem);
        PlaceInTrunk(shownItem, place.transform);
        EmptyHands();
    }

    /// <summary>
    /// Moves every item of the carried bag into the storage box.
    /// </summary>
    public void StorageBtnClick()
    {
        if (!isPlayerHaveBag)
        {
            Singleton<LevelManager>.Instance.ShowInstruction(26);
            return;
        }
        // Stacks keep their keys in the box. The objects stay hidden, and the box keeps no weight.
        foreach (KeyValuePair<int, Item> stack in itemsInBag[currentBag])
        {
            foreach (GameObject item in stack.Value.items)
            {
                AddToStack(itemsCarBox, stack.Key, item);
            }
        }
        // Cleared only after the loop, because changing a Dictionary while enumerating it throws.
        itemsInBag[currentBag].Clear();
        currentBagWeight[currentBag] = 0;
        CheckBagFilling();
    }

    /// <summary>
    /// Sells the carried bag, and the box when the player holds it.
    /// </summary>
    public void OnSaleBtnClickPawnShop()
    {
        // With neither a bag nor the box, AddCash still runs with 0.
        int cash = 0;
        if (isPlayerHaveBag)
        {
            cash += Sell(itemsInBag[currentBag]);
            // Only the bag's weight is reset; Sell has already cleared its stacks.
            currentBagWeight[currentBag] = 0;
        }
        if (isPlayerHoldCarBox)
        {
            cash += Sell(itemsCarBox);
        }
        Singleton<LevelManager>.Instance.AddCash(cash);
        CheckBagFilling();
    }

    /// <summary>
    /// Sells the item in the hands.
    /// </summary>
    public void PlaceShowAbleItemInPawnShop()
    {
        StealableItem stealable = shownItem.GetComponent<StealableItem>();
        // The uniqueKey is recorded so a save marks this object as sold. The price goes to
        // LevelManager.
        allSoldItems.Add(stealable.uniqueKey);
        shownItem.SetActive(false);
        EmptyHands();
        Singleton<LevelManager>.Instance.AddCash(stealable.price);
    }

    /// <summary>
    /// Shows how full the carried bag is as the x scale of the fill bar.
    /// </summary>
    public void CheckBagFilling()
    {
        // The float cast avoids integer division: 15 / 20 as ints would give 0, while here it
        // gives 0.75. Without a bag the bar shrinks to 0.
        float fill = isPlayerHaveBag ? (float)currentBagWeight[currentBag] / maxBagWeight[currentBag] : 0f;
        Singleton<ReferanceManager>.Instance.storageBagFill.transform.localScale = new Vector3(fill, 1, 1);
    }

    public void CheckAllFilling(bool value)
    {
        // Shows instruction 7 when the carried bag is full, and 2 otherwise.
        Singleton<LevelManager>.Instance.ShowInstruction(isBagFull() ? 7 : 2);
    }

    public void DeleteChilds(Transform parent)
    {
        // Destroys each child from last to first; the parent itself is kept.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// The save button: writes the stolen items, the money, the house, the player, both cars and
    /// each seat.
    /// </summary>
    public void SaveData()
    {
        ReferanceManager references = Singleton<ReferanceManager>.Instance;
        LevelManager level = Singleton<LevelManager>.Instance;
        // The order bag1 to bag6 fixes the seat index that SaveData and LoadData both use.
        CarBag[] seats = Seats();
        references.GameSavingPanel.SetActive(true);
        // The arguments are matched by position to SaveAndLoadData.SaveData. The first three seats
        // come in one group and seats 3 to 5 in the next, then six box flags, then the truck, the
        // box flag and trunk 1.
        references.saveAndLoad.GetComponent<SaveAndLoadData>().SaveData(itemsInBag, itemsCarBox, itemsCarTrunk, allStoleCash, allSoldItems,
            references.FPSplayer.transform.position, references.newCarok.transform.position, references.newCarok.transform.rotation,
            level.totalMoney, level.IshouseBaught, saveFileName,
            currentBag, seats[0].bagNumber, seats[1].bagNumber, seats[2].bagNumber, HoldsBag(seats[0]), HoldsBag(seats[1]), HoldsBag(seats[2]), isPlayerHaveBag,
            seats[3].bagNumber, seats[4].bagNumber, seats[5].bagNumber, HoldsBag(seats[3]), HoldsBag(seats[4]), HoldsBag(seats[5]),
            HoldsBox(seats[0]), HoldsBox(seats[1]), HoldsBox(seats[2]), HoldsBox(seats[3]), HoldsBox(seats[4]), HoldsBox(seats[5]),
            references.offroadTruck.transform.position, references.offroadTruck.transform.rotation, isPlayerHoldCarBox, itemsCarTrunk1);
        references.GameSavingPanel.SetActive(false);
        references.GameSavedPanel.SetActive(true);
    }

    /// <summary>
    /// Puts a saved game back, read in the format that PlayerPrefs "version_1" names.
    /// </summary>
    public void LoadData()
    {
        ReferanceManager references = Singleton<ReferanceManager>.Instance;
        SaveAndLoadData saveAndLoad = references.saveAndLoad.GetComponent<SaveAndLoadData>();
        CarBag[] seats = Seats();
        // A flag of 1 selects SaveableItems1, which adds trunk 1, the box flags, seats 3 to 5 and
        // the offroad truck. Any other value reads the older SaveableItems.
        if (PlayerPrefs.GetInt("version_1") == 1)
        {
            SaveableItems1 data = saveAndLoad.LoadData_1(saveFileName);
            // Null means there is nothing to load, and the scene is left as it is.
            if (data == null)
            {
                return;
            }
            // PutBack adds to the current stacks and weights without clearing them first.
            PutBack(data.itemsInBag0, data.itemsInBag1, data.itemsInBag2, data.itemsCarBox, data.itemsCarTrunk, data.itemsCarTrunk1, data.allStoleCash, data.allSoldItems);
            PutBack(data.playerPosition, data.playerCarPosition, data.playerCarPRotation, data.cash, data.isHouseBaught, data.currentBag, data.isPlayerHaveBag, data.isPlayerHoldCarBox);
            // Seat i takes bg(i+1)Number but isBg(i)NumberOn and isBox(i)NumberOn, as the saved
            // field names run.
            PutBack(seats[0], data.bg1Number, data.isBg0NumberOn, data.isBox0NumberOn);
            PutBack(seats[1], data.bg2Number, data.isBg1NumberOn, data.isBox1NumberOn);
            PutBack(seats[2], data.bg3Number, data.isBg2NumberOn, data.isBox2NumberOn);
            PutBack(seats[3], data.bg4Number, data.isBg3NumberOn, data.isBox3NumberOn);
            PutBack(seats[4], data.bg5Number, data.isBg4NumberOn, data.isBox4NumberOn);
            PutBack(seats[5], data.bg6Number, data.isBg5NumberOn, data.isBox5NumberOn);
            references.offroadTruck.transform.position = data.offroadTruckPosition;
            references.offroadTruck.transform.rotation = data.offroadTruckRotation;
        }
        else
        {
            SaveableItems data = saveAndLoad.LoadData(saveFileName);
            if (data == null)
            {
                return;
            }
            // The older format has no second trunk, so an empty key list leaves trunk 1 unchanged.
            // The box flag is passed as false.
            PutBack(data.itemsInBag0, data.itemsInBag1, data.itemsInBag2, data.itemsCarBox, data.itemsCarTrunk, new List<string>(), data.allStoleCash, data.allSoldItems);
            PutBack(data.playerPosition, data.playerCarPosition, data.playerCarPRotation, data.cash, data.isHouseBaught, data.currentBag, data.isPlayerHaveBag, false);
            // The older format has no box flags: the box stays where the level put it.
            PutBack(seats[0], data.bg1Number, data.isBg0NumberOn, HoldsBox(seats[0]));
            // Only the first three seats are restored from the older format.
            PutBack(seats[1], data.bg2Number, data.isBg1NumberOn, HoldsBox(seats[1]));
            PutBack(seats[2], data.bg3Number, data.isBg2NumberOn, HoldsBox(seats[2]));
        }
    }

    void PutBack(List<string> bag0, List<string> bag1, List<string> bag2, List<string> box, List<string> trunk, List<string> trunk1, List<string> cash, List<string> sold)
    {
        // Saved list i goes into bag i, so the order must match itemsInBag.
        List<string>[] bags = { bag0, bag1, bag2 };
        for (int i = 0; i < bags.Length; i++)
        {
            foreach (StealableItem item in Find(bags[i]))
            {
                AddToStack(itemsInBag[i], item.key, item.gameObject);
                // The weight is truncated to int, so a y of 2.7 adds 2.
                currentBagWeight[i] += (int)itemSpecs[item.key].y;
                item.gameObject.SetActive(false);
            }
        }
        foreach (StealableItem item in Find(box))
        {
            AddToStack(itemsCarBox, item.key, item.gameObject);
            item.gameObject.SetActive(false);
        }
        // Trunk i takes keys list i and is placed at CarDikiTrunkForPaceItem[i].
        Dictionary<int, Item>[] trunks = { itemsCarTrunk, itemsCarTrunk1 };
        List<string>[] trunkKeys = { trunk, trunk1 };
        for (int i = 0; i < trunks.Length; i++)
        {
            foreach (StealableItem item in Find(trunkKeys[i]))
            {
                AddToStack(trunks[i], item.key, item.gameObject);
                PlaceInTrunk(item.gameObject, Singleton<ReferanceManager>.Instance.CarDikiTrunkForPaceItem[i].transform);
            }
        }
        // The cash objects stay in the scene but are hidden.
        foreach (StealableItem item in Find(cash))
        {
            allStoleCash.Add(item.gameObject);
            item.gameObject.SetActive(false);
        }
        // Sold objects are hidden and their uniqueKeys recorded, so a later save still lists them.
        foreach (StealableItem item in Find(sold))
        {
            allSoldItems.Add(item.uniqueKey);
            item.gameObject.SetActive(false);
        }
    }

    void PutBack(Vector3 playerPosition, Vector3 carPosition, Quaternion carRotation, int cash, bool isHouseBaught, int bag, bool haveBag, bool holdCarBox)
    {
        ReferanceManager references = Singleton<ReferanceManager>.Instance;
        references.FPSplayer.transform.position = playerPosition;
        references.carDrive.transform.position = carPosition;
        references.carDrive.transform.rotation = carRotation;
        Singleton<LevelManager>.Instance.totalMoney = cash;
        Singleton<LevelManager>.Instance.IshouseBaught = isHouseBaught;
        currentBag = bag;
        isPlayerHaveBag = haveBag;
        isPlayerHoldCarBox = holdCarBox;
        // Only the true case switches to the box-carrying hands. With false, the arms are left as
        // they are.
        if (holdCarBox)
        {
            references.playerArms.SetActive(false);
            references.handsWithBox.SetActive(true);
        }
    }

    void PutBack(CarBag seat, int bagNumber, bool holdsBag, bool holdsBox)
    {
        seat.bagNumber = bagNumber;
        seat.isBag = holdsBag;
        // A seat is empty only when it holds neither a bag nor the box.
        seat.isPlaceEmpty = !holdsBag && !holdsBox;
        // Child 0 shows the bag and child 1 the box.
        seat.transform.GetChild(0).gameObject.SetActive(holdsBag);
        seat.transform.GetChild(1).gameObject.SetActive(holdsBox);
        seat.changeTextures();
    }

    /// <summary>
    /// The level's objects with these uniqueKeys.
    /// </summary>
    List<StealableItem> Find(List<string> uniqueKeys)
    {
        // Results follow the order of uniqueKeys, taking the first object that matches. Keys with
        // no match are skipped, and a key listed twice is found twice.
        List<StealableItem> found = new List<StealableItem>();
        foreach (string uniqueKey in uniqueKeys)
        {
            foreach (StealableItem item in Singleton<ReferanceManager>.Instance.stealableItem)
            {
                if (item.uniqueKey == uniqueKey)
                {
                    found.Add(item);
                    break;
                }
            }
        }
        return found;
    }

    CarBag[] Seats()
    {
        ReferanceManager references = Singleton<ReferanceManager>.Instance;
        GameObject[] seatObjects = { references.bag1, references.bag2, references.bag3, references.bag4, references.bag5, references.bag6 };
        CarBag[] seats = new CarBag[seatObjects.Length];
        for (int i = 0; i < seatObjects.Length; i++)
        {
            seats[i] = seatObjects[i].GetComponent<CarBag>();
        }
        return seats;
    }

    /// <summary>
    /// An empty seat counts as neither a bag nor a box, whatever isBag says.
    /// </summary>
    static bool HoldsBag(CarBag seat)
    {
        return seat.isBag && !seat.isPlaceEmpty;
    }

    static bool HoldsBox(CarBag seat)
    {
        return !seat.isBag && !seat.isPlaceEmpty;
    }

    void PlaceInTrunk(GameObject item, Transform place)
    {
        StealableItem stealable = item.GetComponent<StealableItem>();
        item.transform.SetParent(place);
        // Uses the car pose fields, unlike StealItem, which uses the hand pose fields.
        item.transform.localPosition = stealable.carPosition;
        item.transform.localRotation = Quaternion.Euler(stealable.carRotation);
        item.transform.localScale = stealable.carScale;
        item.GetComponent<Rigidbody>().isKinematic = true;
    }

    void EmptyHands()
    {
        Singleton<ReferanceManager>.Instance.showableItemHand.SetActive(false);
        // Only this clears shownItem and sets isShownItemPlaceEmpty back to true.
        shownItem = null;
        isShownItemPlaceEmpty = true;
    }

    int Sell(Dictionary<int, Item> place)
    {
        // Objects priced 50 and 30 give 80. Each uniqueKey is recorded, the objects stay hidden,
        // and the stacks are cleared.
        int cash = 0;
        foreach (Item stack in place.Values)
        {
            foreach (GameObject item in stack.items)
            {
                cash += item.GetComponent<StealableItem>().price;
                allSoldItems.Add(item.GetComponent<StealableItem>().uniqueKey);
            }
        }
        place.Clear();
        return cash;
    }

    static void AddToStack(Dictionary<int, Item> place, int key, GameObject item)
    {
        // The stack for a key is created on its first object.
        if (!place.ContainsKey(key))
        {
            place[key] = new Item();
        }
        place[key].items.Add(item);
    }

    static void RemoveFromStack(Dictionary<int, Item> place, int key, GameObject item)
    {
        // The && short-circuits, so a missing key or object does nothing. An emptied stack loses
        // its key, so Count and ContainsKey never see empty stacks.
        if (place.ContainsKey(key) && place[key].items.Remove(item) && place[key].items.Count == 0)
        {
            place.Remove(key);
        }
    }

    static int Count(Dictionary<int, Item> place)
    {
        // Counts objects, not keys: stacks of 3 and 2 give 5.
        int count = 0;
        foreach (Item stack in place.Values)
        {
            count += stack.items.Count;
        }
        return count;
    }
}
