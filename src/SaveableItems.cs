/*
 * Snapshot of game state shaped for JsonUtility, which writes public fields and cannot write
 * dictionaries. The constructor flattens each item dictionary into a list of StealableItem
 * uniqueKey strings and copies the scalar values. SaveAndLoadData.LoadData reads a save file into
 * this type.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class SaveableItems
{
    /// <summary>
    /// One key per stored GameObject: a slot holding three items adds three keys, and repeated keys
    /// are kept.
    /// </summary>
    public List<string> itemsInBag0,itemsInBag1, itemsInBag2, itemsCarBox,itemsCarTrunk, allStoleCash, allSoldItems;
    public Vector3 playerPosition, playerCarPosition;
    public Quaternion playerCarPRotation;
    public int cash;
    public bool isHouseBaught;

    public int currentBag;

    public int bg1Number, bg2Number, bg3Number;
    public bool isBg0NumberOn, isBg1NumberOn, isBg2NumberOn;


    public bool isPlayerHaveBag;

    /// <summary>
    /// itemsInBag needs at least three dictionaries, and only indices 0 to 2 are read; any null
    /// dictionary, or an item without a StealableItem component, throws.
    /// </summary>
    public SaveableItems(Dictionary<int, Item>[] itemsInBag, 
        Dictionary<int, Item> itemsCarBox, 
        Dictionary<int, Item> itemsCarTrunk, 
        List<GameObject> allStoleCash, 
        List<string> allSoldItems, 
        Vector3 playerPosition, Vector3 playerCarPosition, 
        Quaternion playerCarPRotation, 
        bool isHouseBaught, int cash, int currentBag, int bg1Number, int bg2Number, int bg3Number, bool isBg0NumberOn, bool isBg1NumberOn, bool isBg2NumberOn, bool isPlayerHaveBag)
    {
        // Fresh lists mean empty sources serialize as empty arrays.
        itemsInBag0 = new List<string>();
        itemsInBag1 = new List<string>();
        itemsInBag2 = new List<string>();
        this.itemsCarBox = new List<string>();
        this.itemsCarTrunk = new List<string>();
        this.allStoleCash = new List<string>();

        // Keys follow the dictionary's enumeration order, then each slot's item order.
        foreach (KeyValuePair<int, Item> item in itemsInBag[0])
        {
            for(int i = 0; i < item.Value.items.Count; i++)
            {
                itemsInBag0.Add(item.Value.items[i].GetComponent<StealableItem>().uniqueKey);
            }
        }

        foreach (KeyValuePair<int, Item> item in itemsInBag[1])
        {
            for(int i = 0; i < item.Value.items.Count; i++)
            {
                itemsInBag1.Add(item.Value.items[i].GetComponent<StealableItem>().uniqueKey);
            }
        }

        foreach (KeyValuePair<int, Item> item in itemsInBag[2])
        {
            for (int i = 0; i < item.Value.items.Count; i++)
            {
                itemsInBag2.Add(item.Value.items[i].GetComponent<StealableItem>().uniqueKey);
            }
        }

        foreach (KeyValuePair<int, Item> item in itemsCarBox)
        {
            for (int i = 0; i < item.Value.items.Count; i++)
            {
                this.itemsCarBox.Add(item.Value.items[i].GetComponent<StealableItem>().uniqueKey);
            }
        }

        foreach (KeyValuePair<int, Item> item in itemsCarTrunk)
        {
            for (int i = 0; i < item.Value.items.Count; i++)
            {
                this.itemsCarTrunk.Add(item.Value.items[i].GetComponent<StealableItem>().uniqueKey);
            }
        }

        foreach (GameObject stolenCash in allStoleCash)
        {
            this.allStoleCash.Add(stolenCash.GetComponent<StealableItem>().uniqueKey);
        }

        // Assigned by reference, so later changes to the caller's list show up here until the
        // object is serialized.
        this.allSoldItems = allSoldItems;
        this.playerPosition = playerPosition;
        this.playerCarPosition = playerCarPosition;
        this.playerCarPRotation = playerCarPRotation;
        this.cash = cash;
        this.isHouseBaught = isHouseBaught;
         this.currentBag = currentBag;
        this.bg1Number = bg1Number;
        this.bg2Number = bg2Number;
        this.bg3Number = bg3Number;
        this.isBg0NumberOn = isBg0NumberOn;
        this.isBg1NumberOn = isBg1NumberOn;
        this.isBg2NumberOn = isBg2NumberOn;
        this.isPlayerHaveBag = isPlayerHaveBag;
    }

}
