/*
 * Save record written by SaveAndLoadData.SaveData and read back by LoadData_1. It extends the
 * SaveableItems layout with three more bag numbers, six more bag flags, six box flags, the offroad
 * truck pose, the held-box flag and a second trunk list. Because JsonUtility matches fields by
 * name, reading the same file as SaveableItems fills only the shared fields. The constructor turns
 * item dictionaries into lists of uniqueKey strings and copies everything else.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class SaveableItems1
{
    public List<string> itemsInBag0,itemsInBag1, itemsInBag2, itemsCarBox,itemsCarTrunk, allStoleCash, allSoldItems;
    public Vector3 playerPosition, playerCarPosition;
    public Quaternion playerCarPRotation;

    /// <summary>
    /// Offroad truck pose is stored as raw position and rotation, like the player car.
    /// </summary>
    public Vector3 offroadTruckPosition;
    public Quaternion offroadTruckRotation;
     public int cash;
    public bool isHouseBaught;

    public int currentBag;

    public int bg1Number, bg2Number, bg3Number,bg4Number,bg5Number,bg6Number;
    public bool isBg0NumberOn, isBg1NumberOn, isBg2NumberOn , isBg3NumberOn, isBg4NumberOn, isBg5NumberOn;
    public bool isBox0NumberOn, isBox1NumberOn, isBox2NumberOn , isBox3NumberOn, isBox4NumberOn, isBox5NumberOn;


    public bool isPlayerHaveBag;
    public bool isPlayerHoldCarBox;
    /// <summary>
    /// Filled like itemsCarTrunk, but from the last constructor argument.
    /// </summary>
    public List<string> itemsCarTrunk1;

    /// <summary>
    /// Parameter order differs from field order: isHouseBaught comes before cash, and SaveData
    /// passes them in that order.
    /// </summary>
    public SaveableItems1(Dictionary<int, Item>[] itemsInBag, 
        Dictionary<int, Item> itemsCarBox, 
        Dictionary<int, Item> itemsCarTrunk, 
        List<GameObject> allStoleCash, 
        List<string> allSoldItems, 
        Vector3 playerPosition, Vector3 playerCarPosition, 
        Quaternion playerCarPRotation, 
        bool isHouseBaught, int cash, int currentBag, int bg1Number, int bg2Number, int bg3Number, bool isBg0NumberOn, bool isBg1NumberOn, bool isBg2NumberOn, bool isPlayerHaveBag,
        
        int bg4Number, int bg5Number, int bg6Number, bool isBg3NumberOn, bool isBg4NumberOn, bool isBg5NumberOn ,
        bool isBox0NumberOn, bool isBox1NumberOn, bool isBox2NumberOn , bool isBox3NumberOn, bool isBox4NumberOn, bool isBox5NumberOn, Vector3 offroadTruckPosition, Quaternion offroadTruckRotation, bool isPlayerHoldCarBox, Dictionary<int, Item> itemsCarTrunk1)
    {
        itemsInBag0 = new List<string>();
        itemsInBag1 = new List<string>();
        itemsInBag2 = new List<string>();
        this.itemsCarBox = new List<string>();
        this.itemsCarTrunk = new List<string>();
        this.allStoleCash = new List<string>();
        // Created here as well, so that an empty second trunk serializes as an empty array.
        this.itemsCarTrunk1 = new List<string>();

        // Only itemsInBag indices 0 to 2 are read; the array must hold at least three non-null
        // dictionaries.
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

        // A null itemsCarTrunk1 dictionary throws here, since foreach needs an instance.
        foreach (KeyValuePair<int, Item> item in itemsCarTrunk1)
        {
            for (int i = 0; i < item.Value.items.Count; i++)
            {
                this.itemsCarTrunk1.Add(item.Value.items[i].GetComponent<StealableItem>().uniqueKey);
            }
        }

        foreach (GameObject stolenCash in allStoleCash)
        {
            this.allStoleCash.Add(stolenCash.GetComponent<StealableItem>().uniqueKey);
        }

        // Shares the caller's list instead of copying it.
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
        this.bg4Number = bg4Number;
        this.bg5Number = bg5Number;
        this.bg6Number = bg6Number;
        this.isBg0NumberOn = isBg0NumberOn;
        this.isBg1NumberOn = isBg1NumberOn;
        this.isBg2NumberOn = isBg2NumberOn;
        this.isBg3NumberOn = isBg3NumberOn;
        this.isBg4NumberOn = isBg4NumberOn;
        this.isBg5NumberOn = isBg5NumberOn;
        this.isBox0NumberOn = isBox0NumberOn;
        this.isBox1NumberOn = isBox1NumberOn;
        this.isBox2NumberOn = isBox2NumberOn;
        this.isBox3NumberOn = isBox3NumberOn;
        this.isBox4NumberOn = isBox4NumberOn;
        this.isBox5NumberOn = isBox5NumberOn;
        this.offroadTruckPosition = offroadTruckPosition;
        this.offroadTruckRotation = offroadTruckRotation;
        this.isPlayerHaveBag = isPlayerHaveBag;
        this.isPlayerHoldCarBox = isPlayerHoldCarBox;
    }

}
