using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// Writes and reads save files as JSON under persistentDataPath, with the extension added to the
/// given name.
/// </summary>
public class SaveAndLoadData : MonoBehaviour {
    string dataPath;//the path that data files are stored on the device
    //data types and file names will be associated by extentions

    //save data into the persistent directory as a json text file
    public bool SaveData(Dictionary<int, Item>[] itemsInBag, 
        Dictionary<int, Item> itemsCarBox, 
        Dictionary<int, Item> itemsCarTrunk, 
        List<GameObject> allStoleCash, 
        List<string> allSoldItems, 
        Vector3 playerPosition, Vector3 playerCarPosition, 
        Quaternion playerCarPRotation, int cash, bool isHouseBaught, string fileName,
         int currentBag, int bg1Number, int bg2Number, int bg3Number, bool isBg0NumberOn, bool isBg1NumberOn, bool isBg2NumberOn, bool isPlayerHaveBag,
        int bg4Number, int bg5Number, int bg6Number, bool isBg3NumberOn, bool isBg4NumberOn, bool isBg5NumberOn,  bool isBox0NumberOn, bool isBox1NumberOn, bool isBox2NumberOn , bool isBox3NumberOn, bool isBox4NumberOn, bool isBox5NumberOn, Vector3 offroadTruckPosition, Quaternion offroadTruckRotation,
        bool isPlayerHoldCarBox, Dictionary<int, Item> itemsCarTrunk1)
    {

        // Load must add the same extension, or it will not find the file.
        fileName += ".Pridatec";
        //persistentDataPath:is a directory on the device where the application can store data for the application
        dataPath = Path.Combine(Application.persistentDataPath, fileName);//generates a suitable file path in a platform agnostic way that can always be used to save our data 

        /* create a new save data object and fill it with our current data */
        SaveableItems1 data = new SaveableItems1(itemsInBag, itemsCarBox, itemsCarTrunk, allStoleCash, allSoldItems, playerPosition, playerCarPosition, playerCarPRotation, isHouseBaught, cash, currentBag, bg1Number, bg2Number, bg3Number, isBg0NumberOn, isBg1NumberOn, isBg2NumberOn, isPlayerHaveBag,
            bg4Number, bg5Number, bg6Number, isBg3NumberOn, isBg4NumberOn, isBg5NumberOn, isBox0NumberOn, isBox1NumberOn, isBox2NumberOn , isBox3NumberOn, isBox4NumberOn, isBox5NumberOn, offroadTruckPosition, offroadTruckRotation, isPlayerHoldCarBox, itemsCarTrunk1);

        //turns the save data object into a json text file
        string jsonSaveData = JsonUtility.ToJson(data);

        //create a file at the specified data path folder based on the name we supply(or an existing file at that path) overwrites it if it exists
        using (StreamWriter sw = File.CreateText(dataPath))
        {
            sw.Write(jsonSaveData);//write the json save data to the file
            // These flags are set before the file is flushed, so they are stored even if the write
            // fails part way.
            PlayerPrefs.SetInt("isGameSave", 1);
            // Marks the save as format 1, so a loader can choose LoadData_1 over LoadData.
            PlayerPrefs.SetInt("version_1", 1);

        }//clean up the stream writer once we are done
        print(dataPath);
        // Always returns true; an IO failure throws rather than returning false.
        return true;
    }

    //retrieve data from the persistent directory json file and convert it back to a useable object
    public SaveableItems LoadData(string fileName)
    {
        fileName += ".Pridatec";
        dataPath = Path.Combine(Application.persistentDataPath, fileName);//obtain our file

        //open a stream reader based around the file if it exists
        if (!File.Exists(dataPath))
        {
            // Returns null for a missing save; callers must check for it.
            return null;
        }
        using (StreamReader sr = File.OpenText(dataPath))//open an existing file 
        {
            string jsonLoadData = sr.ReadToEnd();//read all the text in the json file store
            // Reads with the old class; format 1 fields in the file are ignored, and keys absent
            // from the JSON keep their defaults.
            SaveableItems data = JsonUtility.FromJson<SaveableItems>(jsonLoadData);//Overwrite our data object with the stored values
            return data;
        }//clean up the stream reader once done
    }

    public SaveableItems1 LoadData_1(string fileName)
    {
        fileName += ".Pridatec";
        dataPath = Path.Combine(Application.persistentDataPath, fileName);//obtain our file

        //open a stream reader based around the file if it exists
        if(!File.Exists(dataPath))
        {
            return null;
        }
        using(StreamReader sr = File.OpenText(dataPath))//open an existing file 
        {
            string jsonLoadData = sr.ReadToEnd();//read all the text in the json file store
            // Reading an old save this way leaves the newer fields at default: zero, false or null
            // lists.
            SaveableItems1 data = JsonUtility.FromJson<SaveableItems1>(jsonLoadData);//Overwrite our data object with the stored values
            return data;
        }//clean up the stream reader once done
    }
}
