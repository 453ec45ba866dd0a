/*
 * Follows stolen goods through the level with Game commands: cash goes straight to the money,
 * small goods into the carried bag up to a weight of 20, the bag's goods into the car box, large
 * items are carried one at a time into a trunk of four places, and the pawn shop buys the bag, the
 * box and the item in hand. Refused actions are checked by their hint and by state left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level start, stealing, the bags, the box, the trunks and the pawn shop.
/// </summary>
public class StealingTests
{
    [Fact]
    public void TheLevelStartsWithTheFirstHintNoMoneyTheCarAndTheMapIcons()
    {
        using (Game game = new Game())
        {
            Assert.Equal("Rob Super Market and shops, marked as green on the map.", game.Hint);
            Assert.Equal("0", game.Get<Text>("moneyText").text);
            Assert.Equal(game["carDrive"].transform.position, game["car"].transform.position);
            Assert.Equal(1f, game.Get<bl_MiniMapItem>("car").cacheItem.GetComponent<Image>().color.a);
            // 1 << 22 is 4194304, the bit for layer 22; ANDing it with the mask gives 0 only when
            // the first-person camera leaves that layer out.
            Assert.Equal(0, game.Get<Camera>("FPSCamera").cullingMask & (1 << 22));
        }
    }

    [Fact]
    public void CashGoesStraightToTheMoney()
    {
        using (Game game = new Game())
        {
            game.Do("Cash PickUpItem");
            // One Cash pickup is worth 500, and the object is kept in allStoleCash, which the save
            // tests use to hide it again after loading.
            Assert.Equal(500, game.Money);
            Assert.Equal("500", game.Get<Text>("moneyText").text);
            Assert.False(game["Cash"].activeSelf);
            Assert.Contains(game["Cash"], game.Steal.allStoleCash);
        }
    }

    [Fact]
    public void GoodsGoIntoTheCarriedBag()
    {
        using (Game game = new Game())
        {
            game.Do("bag1 PickUpItem", "LevelManager pickBag", "Laptop PickUpItem");
            Assert.False(game["Laptop"].activeSelf);
            Assert.Equal(1, game.Steal.ItemsInBage());
            Assert.Equal(8, game.Steal.currentBagWeight[0]);
            // The laptop weighs 8 of the bag's 20, so the fill bar's x scale is 8 / 20 = 0.4,
            // compared to three decimal places.
            Assert.Equal(0.4f, game["storageBagFill"].transform.localScale.x, 3);
        }
    }

    [Fact]
    public void TheBagTakesWeightUpToItsMaximumAndNoMore()
    {
        using (Game game = new Game())
        {
            game.Do("bag1 PickUpItem", "LevelManager pickBag", "Laptop PickUpItem", "Laptop2 PickUpItem", "Jewels PickUpItem");
            // Both laptops sit under key 2, and with the jewels the bag reaches exactly 20.
            Assert.Equal(20, game.Steal.currentBagWeight[0]);
            Assert.Equal(3, game.Steal.ItemsInBage());
            Assert.Equal(2, game.Steal.itemsInBag[0][2].items.Count);
            Assert.True(game.Steal.isBagFull());

            // The watch weighs 2 (its weight alone in the save test), and 20 + 2 passes the
            // maximum, so it stays in the scene and the weight is unchanged.
            game.Do("Watch PickUpItem");
            Assert.True(game["Watch"].activeSelf);
            Assert.Equal(20, game.Steal.currentBagWeight[0]);
            Assert.Equal("Your bag is full. Drop it on empty seat in your car and pick another empty bag.", game.Hint);
        }
    }

    [Fact]
    public void WithoutABagGoodsAreRefused()
    {
        using (Game game = new Game())
        {
            game.Do("Watch PickUpItem");
            Assert.True(game["Watch"].activeSelf);
            Assert.Equal("Pick the bag from car to steal things.", game.Hint);

            // A full bag left on a seat: sell first, then pick an empty one.
            game.Do("bag1 PickUpItem", "LevelManager pickBag", "Laptop PickUpItem", "Laptop2 PickUpItem", "Jewels PickUpItem");
            // With the full bag left on seat bag5 the player holds no bag, so ItemsInBage gives 0
            // and the watch is refused with the sell-first hint.
            game.Do("bag5 PickUpItem", "LevelManager DropBag", "Watch PickUpItem");
            Assert.Equal("Sell items in your bag in the pawnshop first. Then pick an empty bag to steal more items.", game.Hint);
            Assert.Equal(0, game.Steal.ItemsInBage());
        }
    }

    [Fact]
    public void ALargeItemIsCarriedDroppedAndPutInTheTrunk()
    {
        using (Game game = new Game())
        {
            game.Do("TV PickUpItem");
            Assert.False(game.Steal.isShownItemPlaceEmpty);
            Assert.Same(game["ShowableItemPlace"].transform, game["TV"].transform.parent);
            Assert.True(game["showableItemHand"].activeSelf);
            Assert.True(game.Get<Rigidbody>("TV").isKinematic);
            Assert.Equal("Put it in your car trunk Or drop it anywhere if you don't want to steal it.", game.Hint);

            // Selecting a weapon while carrying a large item drops it: it is unparented at
            // (0,0,1.5), physics takes over again and the drop sound plays.
            game.Do("LevelManager SelectWeapon 1");
            Assert.True(game.Steal.isShownItemPlaceEmpty);
            Assert.Null(game["TV"].transform.parent);
            Assert.Equal(new Vector3(0, 0, 1.5f), game["TV"].transform.position);
            Assert.False(game.Get<Rigidbody>("TV").isKinematic);
            Assert.True(game.Get<AudioSource>("DropItemSound").isPlaying);

            game.Do("TV PickUpItem", "carTrunkPlace PickUpItem");
            Assert.Same(game["carTrunkPlace"].transform, game["TV"].transform.parent);
            // The TV lands under key 4 of itemsCarTrunk.
            Assert.Single(game.Steal.itemsCarTrunk[4].items);
            Assert.True(game.Steal.isShownItemPlaceEmpty);
            Assert.False(game["showableItemHand"].activeSelf);
        }
    }

    [Fact]
    public void ATrunkHoldsFourItemsAtMost()
    {
        using (Game game = new Game())
        {
            game.Do("carTrunkPlace PickUpItem");
            Assert.Equal("You don't have something to drop.", game.Hint);

            foreach (string item in new[] { "TV", "Painting", "Speaker", "Microwave" })
            {
                game.Do(item + " PickUpItem", "carTrunkPlace PickUpItem");
            }
            // The fifth item is refused and stays in hand, so it can still go into the other car's
            // trunk, itemsCarTrunk1, which keeps its own count.
            game.Do("Guitar PickUpItem", "carTrunkPlace PickUpItem");
            Assert.Equal("You can put maximum 4 itms in car trunk at a time.", game.Hint);
            Assert.Same(game["ShowableItemPlace"].transform, game["Guitar"].transform.parent);

            // The other car's trunk is counted on its own; an item taken back leaves its trunk.
            game.Do("OffroadTruckTrunkPlace PickUpItem");
            Assert.Single(game.Steal.itemsCarTrunk1);
            game.Do("LevelManager SelectWeapon 1", "TV PickUpItem");
            // Taking the TV back removes key 4 altogether, which also shows none of the other
            // three trunk items were filed under the TV's key.
            Assert.False(game.Steal.itemsCarTrunk.ContainsKey(4));
        }
    }

    [Fact]
    public void BagsAndTheBoxMoveBetweenSeatsAndHands()
    {
        using (Game game = new Game())
        {
            game.Do("bag5 PickUpItem");
            Assert.Equal("You don't have something to drop.", game.Hint);
            Assert.False(game["DropPannel"].activeSelf);
            game.Do("TV PickUpItem", "bag1 PickUpItem");
            Assert.Equal("Put item in the trunk or drop before Pick or Drop up the Bag.", game.Hint);
            Assert.False(game["pickPannel"].activeSelf);

            game.Do("carTrunkPlace PickUpItem", "bag1 PickUpItem");
            Assert.True(game["pickPannel"].activeSelf);
            game.Do("LevelManager pickBag");
            Assert.True(game.Steal.isPlayerHaveBag);
            Assert.False(game["bag1"].transform.GetChild(0).gameObject.activeSelf);
            Assert.True(game.Get<CarBag>("bag1").isPlaceEmpty);
            game.Do("bag2 PickUpItem");
            Assert.Equal("Drop your existing bag on empty seat in the car and pick empty one.", game.Hint);

            game.Do("bag5 PickUpItem");
            Assert.True(game["DropPannel"].activeSelf);
            // Dropping bag 0 on seat bag5 gives the seat that bag's number and shows its model
            // with the bag0 texture.
            game.Do("LevelManager DropBag");
            Assert.False(game.Steal.isPlayerHaveBag);
            Assert.Equal(0, game.Get<CarBag>("bag5").bagNumber);
            Assert.True(game["bag5"].transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal("_MainTex=bag0", game["bag5"].transform.GetChild(0).GetComponent<MeshRenderer>().material.ToString());

            // PutItemsInBox moves the laptop and the watch from the bag in hand into the car box
            // and brings the bag's weight to 0.
            game.Do("bag5 PickUpItem", "LevelManager pickBag", "Laptop PickUpItem", "Watch PickUpItem", "LevelManager PutItemsInBox");
            Assert.Equal(2, game.Steal.TotalItemsInCarBox());
            Assert.Equal(0, game.Steal.ItemsInBage());
            Assert.Equal(0, game.Steal.currentBagWeight[0]);

            game.Do("bag3 PickUpItem", "LevelManager pickBox");
            Assert.True(game.Steal.isPlayerHoldCarBox);
            Assert.True(game["handsWithBox"].activeSelf);
            Assert.False(game["playerArms"].activeSelf);
            // The box is carried with its own hands model in place of the arms; setting it on seat
            // bag6 shows the box model there (child 1) and logs event 21.
            game.Do("bag6 PickUpItem", "LevelManager DropBox");
            Assert.False(game.Steal.isPlayerHoldCarBox);
            Assert.True(game["bag6"].transform.GetChild(1).gameObject.activeSelf);
            Assert.Contains("21", Firebase.Analytics.FirebaseAnalytics.Logged);
        }
    }

    [Fact]
    public void TheBoxNeedsTheBagInHand()
    {
        using (Game game = new Game())
        {
            game.Do("LevelManager PutItemsInBox");
            Assert.Equal("Pick the bag first to move items from the box.", game.Hint);
        }
    }

    [Fact]
    public void ThePawnShopBuysTheBagTheBoxAndTheItemInHand()
    {
        using (Game game = new Game())
        {
            // The laptop ends in the box and the watch in the bag, and the box is carried in, so
            // one sale has to gather both.
            game.Do("bag1 PickUpItem", "LevelManager pickBag", "Laptop PickUpItem", "LevelManager PutItemsInBox", "Watch PickUpItem");
            game.Do("bag3 PickUpItem", "LevelManager pickBox");
            game.Do("PawnShop OnTriggerEnter Player");
            Assert.True(game["BagItemsPawn"].activeSelf);
            Assert.Contains("6", Firebase.Analytics.FirebaseAnalytics.Logged);

            // Bag and box together sell for 350, bag first: watch, then laptop.
            game.Do("PawnShop ShowBagItemsForSale");
            Assert.Equal(350, game.Money);
            Assert.Equal(new[] { "Watch", "Laptop" }, game.Steal.allSoldItems);
            Assert.Equal(0, game.Steal.ItemsInBage() + game.Steal.TotalItemsInCarBox());
            Assert.False(game["BagItemsPawn"].activeSelf);

            game.Do("bag6 PickUpItem", "LevelManager DropBox", "TV PickUpItem");
            // Inside the shop a large item can't be dropped, so it stays in hand until sold at the
            // desk.
            game.Do("LevelManager SelectWeapon 1");
            Assert.Equal("You can't drop items in the pawn shop.", game.Hint);
            Assert.False(game.Steal.isShownItemPlaceEmpty);

            // The desk sale adds 800 for the TV: 1150 less the 350 already there.
            game.Do("PawnShop DropShowableIteminDesk");
            Assert.Equal(1150, game.Money);
            Assert.False(game["TV"].activeSelf);
            Assert.True(game.Steal.isShownItemPlaceEmpty);

            game.Do("PawnShop OnTriggerExit Player");
            Assert.False(game.Level.isPlayerInPawnShop);
        }
    }
}
