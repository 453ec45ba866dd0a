using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The house for sale, saving and loading, pausing, hints, ads and analytics.
/// </summary>
public class GameTests
{
    [Fact]
    public void TheHouseCostsFiftyThousand()
    {
        using (Game game = new Game())
        {
            // 49999 is one short of the price, so the purchase is refused and the money is left as
            // it was; one more makes exactly 50000, which the purchase spends down to 0.
            game.Do("LevelManager AddCash 49999", "LevelManager BuyBtnPannel");
            Assert.Equal("insufficient money", game.Get<Text>("HouseInfoText").text);
            Assert.False(game.Level.IshouseBaught);
            Assert.Equal(49999, game.Money);

            game.Do("LevelManager AddCash 1", "LevelManager BuyBtnPannel");
            Assert.Equal("You Bought The House", game.Get<Text>("HouseInfoText").text);
            Assert.True(game.Level.IshouseBaught);
            Assert.Equal(0, game.Money);
            // A bought house is expected to tag its door Usable, hide the sale banner, stop the
            // wood zone offering the buy button and log event 19.
            Assert.True(game["PlayerHouseDoor"].CompareTag("Usable"));
            Assert.False(game["HouseBuyBanner"].activeSelf);
            game.Do("WoodZone OnTriggerEnter Player");
            Assert.False(game["HouseBuyBtn"].activeSelf);
            Assert.Contains("19", Firebase.Analytics.FirebaseAnalytics.Logged);
        }
    }

    [Fact]
    public void TheGameIsSaved()
    {
        using (Game game = new Game())
        {
            // The save is expected in persistentDataPath, which Game points at its temporary
            // folder.
            game.Do("StealManager SaveData");
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "SaveGame.Pridatec")));
            Assert.True(game["GameSavedPanel"].activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("isGameSave"));
            Assert.Equal(1, PlayerPrefs.GetInt("version_1"));
        }
    }

    [Fact]
    public void ASavedGameComesBackWhole()
    {
        using (Game game = new Game())
        {
            // Cash adds 500; the laptop goes into bag 0 and on into the car box, while the watch
            // stays in the bag, giving a box of one item and a bag weight of 2 after loading.
            game.Do("Cash PickUpItem", "bag1 PickUpItem", "LevelManager pickBag", "Laptop PickUpItem", "LevelManager PutItemsInBox");
            game.Do("Watch PickUpItem", "TV PickUpItem", "carTrunkPlace PickUpItem", "Painting PickUpItem", "OffroadTruckTrunkPlace PickUpItem");
            // Bag 0, holding the watch, is left on seat bag5, and the bag from seat bag2 is picked
            // instead, hence currentBag 1; the box is lifted from bag3, so seats, hands and box
            // all carry state.
            game.Do("bag5 PickUpItem", "LevelManager DropBag", "bag2 PickUpItem", "LevelManager pickBag", "bag3 PickUpItem", "LevelManager pickBox");
            // 500 from the cash plus 50000, less the 50000 price, is the 500 expected after
            // loading.
            game.Do("LevelManager AddCash 50000", "LevelManager BuyBtnPannel");
            game["Player"].transform.position = new Vector3(5, 0, 5);
            game["OffroadTruck"].transform.position = new Vector3(25, 0, 3);
            game.Do("StealManager SaveData");

            // isloadGame set before reloading scene 1 makes the level start from the save; the
            // Game keeps its folder, so the file and prefs written above are still there.
            PlayerPrefs.SetInt("isloadGame", 1);
            game.Load(1);
            StealManager steal = game.Steal;
            Assert.Equal(500, game.Money);
            Assert.True(game.Level.IshouseBaught);
            Assert.True(game["PlayerHouseDoor"].CompareTag("Usable"));
            Assert.Contains(game["Cash"], steal.allStoleCash);
            Assert.Equal(new List<GameObject> { game["Watch"] }, steal.itemsInBag[0][1].items);
            Assert.Equal(2, steal.currentBagWeight[0]);
            Assert.False(game["Watch"].activeSelf);
            Assert.Equal(1, steal.TotalItemsInCarBox());
            Assert.Same(game["carTrunkPlace"].transform, game["TV"].transform.parent);
            Assert.Same(game["OffroadTruckTrunkPlace"].transform, game["Painting"].transform.parent);
            Assert.Single(steal.itemsCarTrunk1);
            Assert.Equal(new Vector3(5, 0, 5), game["Player"].transform.position);
            Assert.Equal(new Vector3(25, 0, 3), game["OffroadTruck"].transform.position);
            Assert.True(steal.isPlayerHaveBag);
            Assert.True(game["handsWithBox"].activeSelf);
            Assert.Equal(1, steal.currentBag);
            Assert.True(game.Get<CarBag>("bag1").isPlaceEmpty);
            Assert.False(game["bag2"].transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal(0, game.Get<CarBag>("bag5").bagNumber);
            Assert.True(game["bag5"].transform.GetChild(0).gameObject.activeSelf);
            Assert.False(game["bag3"].transform.GetChild(1).gameObject.activeSelf);
        }
    }

    [Fact]
    public void AnOlderSaveFileStillLoads()
    {
        using (Game game = new Game())
        {
            // The save is built by hand and written with JsonUtility, skipping SaveData, so
            // version_1 is never set and the load runs with that pref at 0.
            Dictionary<int, Item> laptop = new Dictionary<int, Item> { { 2, new Item { items = { game["Laptop"] } } } };
            Dictionary<int, Item>[] bags = { laptop, new Dictionary<int, Item>(), new Dictionary<int, Item>() };
            SaveableItems old = new SaveableItems(bags, new Dictionary<int, Item>(), new Dictionary<int, Item>(), new List<GameObject> { game["Cash"] }, new List<string> { "Jewels" },
                new Vector3(1, 0, 1), new Vector3(12, 0, 0), Quaternion.identity, true, 777, 0, 0, 1, 2, true, false, false, true);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "SaveGame.Pridatec"), JsonUtility.ToJson(old));

            PlayerPrefs.SetInt("isloadGame", 1);
            game.Load(1);
            Assert.Equal(777, game.Money);
            Assert.Equal(new Vector3(12, 0, 0), game["car"].transform.position);
            Assert.Equal(new Vector3(1, 0, 1), game["Player"].transform.position);
            // 8 is the laptop's weight alone, as in the stealing tests.
            Assert.Equal(8, game.Steal.currentBagWeight[0]);
            Assert.Equal(1, game.Steal.ItemsInBage());
            Assert.False(game["Jewels"].activeSelf);
            Assert.Contains("Jewels", game.Steal.allSoldItems);
            Assert.False(game["bag2"].transform.GetChild(0).gameObject.activeSelf);
            Assert.True(game["bag3"].transform.GetChild(1).gameObject.activeSelf);
        }
    }

    [Fact]
    public void PauseResumeRestartAndHome()
    {
        using (Game game = new Game())
        {
            // Using the door while paused leaves it shut through three seconds of loop time; after
            // resuming, 2.1 seconds open it.
            game.Do("LevelManager PauseBtnClick", "HouseDoor PickUpItem");
            game.Wait(3);
            Assert.False(game.Get<Door>("HouseDoor").isOpen);
            game.Do("LevelManager ResumeBtnClick");
            game.Wait(2.1f);
            Assert.True(game.Get<Door>("HouseDoor").isOpen);

            // Restart reloads scene 1 without the save, so the cash comes back and money returns
            // to 0.
            game.Do("Cash PickUpItem", "LevelManager ReStartbtnClick");
            game.Wait(1);
            Assert.Equal(1, game.Scene);
            Assert.True(game["Cash"].activeSelf);
            Assert.Equal(0, game.Money);

            // Dispose also resets Time.timeScale, so the assert below is what checks that going
            // home does it.
            game.Do("LevelManager PauseBtnClick", "LevelManager HomebtnClick");
            game.Wait(0.1f);
            Assert.Equal(0, game.Scene);
            Assert.Equal(1, Time.timeScale);
        }
    }

    [Fact]
    public void TheInfoButtonHintsWhatToDoNext()
    {
        using (Game game = new Game())
        {
            // Hints follow the state: no bag, a bag in hand, a bag filled to its weight of 20, a
            // large item in hand, then the TV in the trunk with the player in the car, which falls
            // back to the level's first hint.
            game.Do("LevelManager onInfoBtnClick");
            Assert.Equal("Pick the bag from car to steal things.", game.Hint);
            game.Do("bag1 PickUpItem", "LevelManager pickBag", "LevelManager onInfoBtnClick");
            Assert.Equal("Steal items and collect cash.", game.Hint);
            game.Do("Laptop PickUpItem", "Laptop2 PickUpItem", "Jewels PickUpItem", "LevelManager onInfoBtnClick");
            Assert.Equal("Your bag is full. Drop it on empty seat in your car and pick another empty bag.", game.Hint);
            game.Do("TV PickUpItem", "LevelManager onInfoBtnClick");
            Assert.Equal("Put it in your car trunk Or drop it anywhere if you don't want to steal it.", game.Hint);
            game.Do("carTrunkPlace PickUpItem", "carSeat PickUpItem", "LevelManager onInfoBtnClick");
            Assert.Equal("Rob Super Market and shops, marked as green on the map.", game.Hint);
            // Hint gives null once the panel closes, as it reads the text only while
            // InstructionPannel is active.
            game.Wait(8.1f);
            Assert.Null(game.Hint);
        }
    }

    [Fact]
    public void NoHintAfterGameOver()
    {
        using (Game game = new Game())
        {
            game.Do("LevelManager ShowGameOverPannel", "LevelManager onInfoBtnClick");
            Assert.True(game["gameOverPannel"].activeSelf);
            Assert.Null(game.Hint);
            Assert.True(game.Level.isPaused);
        }
    }

    [Fact]
    public void AdsComeEveryCycleAndEventsAreSent()
    {
        using (Game game = new Game())
        {
            // adManager.Instance is static and never reset by Game, so the count is a baseline
            // rather than 0.
            int shown = adManager.Instance.shown;
            // A 0.1 second frame keeps the long waits quick; the countdown hint shows at 144
            // seconds, and by 148 the ad is shown and event 18 is the last logged.
            game.Wait(144, 0.1f);
            Assert.StartsWith("advertisement in", game.Hint);
            game.Wait(4, 0.1f);
            Assert.Equal(shown + 1, adManager.Instance.shown);
            Assert.Equal("18", Firebase.Analytics.FirebaseAnalytics.Logged[Firebase.Analytics.FirebaseAnalytics.Logged.Count - 1]);

            // While chased, the next ad waits.
            game.Level.isNPCFollowing = true;
            // While chased no second ad comes in 160 seconds; 7 seconds after the chase ends the
            // held ad is shown.
            game.Wait(160, 0.1f);
            Assert.Equal(shown + 1, adManager.Instance.shown);
            game.Level.isNPCFollowing = false;
            game.Wait(7, 0.1f);
            Assert.Equal(shown + 2, adManager.Instance.shown);
        }
    }
}
