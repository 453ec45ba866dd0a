/*
 * Exercises the player's actions in the level through Game commands: doors, safes and drawers,
 * lock picking, the garage hack, the cars, weapons and the run button. Timings are mostly checked
 * in two steps, a wait that lands mid-motion or before a threshold and a longer one past it, so
 * the asserts bound how long each action takes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Doors, locks, the garage, driving, weapons and running.
/// </summary>
public class PlayerTests
{
    [Fact]
    public void DoorsSafesKitchenDoorsAndDrawersOpenAndClose()
    {
        using (Game game = new Game())
        {
            game.Do("HouseDoor PickUpItem", "Safe PickUpItem", "KitchenDoor PickUpItem", "Drawer PickUpItem");
            Assert.Equal("Steal items and collect cash.", game.Hint);
            // One second in, the house door's local yaw is mid-swing between 30 and 90 degrees; by
            // 2.2 seconds all four are open.
            game.Wait(1);
            Assert.InRange(game["HouseDoor"].transform.localRotation.eulerAngles.y, 30, 90);
            game.Wait(1.2f);
            Assert.True(game.Get<Door>("HouseDoor").isOpen);
            Assert.True(game.Get<Door>("Safe").isOpen);
            Assert.True(game.Get<kitchenDoor>("KitchenDoor").isOpen);
            Assert.True(game.Get<NormalDrwors>("Drawer").isOpen);

            game.Do("HouseDoor PickUpItem", "Drawer PickUpItem");
            game.Wait(2.2f);
            Assert.False(game.Get<Door>("HouseDoor").isOpen);
            Assert.False(game.Get<NormalDrwors>("Drawer").isOpen);
            Assert.Equal(new Vector3(9, 0, 0), game["Drawer"].transform.localPosition);
        }
    }

    [Fact]
    public void ALockedDoorOpensFromInside()
    {
        using (Game game = new Game())
        {
            // The lock is set by the test; using the inside handle is expected to open the door
            // and clear the lock without picking it.
            game["BackDoor"].GetComponent<Door>().isLocked = true;
            game.Do("BackDoorHandle PickUpItem");
            game.Wait(2.2f);
            Assert.True(game.Get<Door>("BackDoor").isOpen);
            Assert.False(game.Get<Door>("BackDoor").isLocked);
        }
    }

    [Fact]
    public void PickingALockOpensTheDoorAfterTheUnlockTime()
    {
        using (Game game = new Game())
        {
            game.Do("LockedDoor PickUpItem");
            Assert.Equal("Hold to unlock the door.", game.Hint);
            Assert.True(game["openLock"].activeSelf);
            Assert.True(game.Get<Camera>("LockCamera").enabled);
            Assert.False(game["playerControles"].activeSelf);

            game.Do("LevelManager OnPointerDownForLOckOpen");
            Assert.True(game.Level.isplayerOppningLock);
            Assert.True(game.Get<Animator>("Lock").GetBool("Open"));
            // Letting go after 2 seconds leaves the door locked and closes the lock view, while
            // holding 3.2 seconds unlocks it, so the unlock time lies between 2 and 3.2 seconds.
            game.Wait(2);
            game.Do("LevelManager OnPointerUpForLOckOpen");
            Assert.True(game.Get<Door>("LockedDoor").isLocked);
            Assert.False(game["openLock"].activeSelf);

            game.Do("LockedDoor PickUpItem", "LevelManager OnPointerDownForLOckOpen");
            game.Wait(3.2f);
            Assert.False(game.Get<Door>("LockedDoor").isLocked);
            Assert.False(game.Level.isplayerOppningLock);
            Assert.True(game["playerControles"].activeSelf);
            // Unlocking only lifts the lock; the door needs up to 2 more seconds to open.
            game.Wait(2);
            Assert.True(game.Get<Door>("LockedDoor").isOpen);
        }
    }

    [Fact]
    public void TheHackingDeviceOpensTheGarageGate()
    {
        using (Game game = new Game())
        {
            game.Do("GarageLock PickUpItem");
            Assert.True(game.Level.isPlayerOpeningGarageLock);
            Assert.True(game["handsWithHackingDevice"].activeSelf);
            game.Wait(2);
            Assert.True(game.Get<AudioSource>("NumbersSound").isPlaying);
            Assert.True(game["HackedScreen"].activeSelf);
            // After 14 seconds in all the gate plays OpenGarageGate, the device shows the hacked
            // texture and the lock's collider is switched off.
            game.Wait(12);
            Assert.Equal("OpenGarageGate", game.Get<Animator>("GarageGate").currentState);
            Assert.Equal("_MainTex=hacked", game.Get<SkinnedMeshRenderer>("HackingDevice").material.ToString());
            Assert.True(game.Get<HackingDevice>("GarageLock").isOPend);
            Assert.False(game.Get<SphereCollider>("GarageLock").enabled);
            Assert.False(game.Level.isPlayerOpeningGarageLock);
            Assert.True(game["playerArms"].activeSelf);
        }
    }

    [Fact]
    public void TheCarIsDrivenLeftAndResetWhenStuck()
    {
        using (Game game = new Game())
        {
            game.Do("carSeat PickUpItem");
            Assert.True(game.Level.isPlayerInCar);
            Assert.True(game.Get<RCC_CarControllerV3>("car").canControl);
            Assert.True(game.Get<RCC_CarControllerV3>("car").engineRunning);
            Assert.False(game["Player"].activeSelf);
            Assert.True(game["car"].transform.GetChild(0).gameObject.activeSelf);
            Assert.Same(game["car"], game.Get<RCC_Camera>("ThirdPersonViewCam").playerCar);
            // While driving, the car's minimap icon is expected fully transparent and the walking
            // camera's audio listener off.
            Assert.Equal(0f, game.Get<bl_MiniMapItem>("car").cacheItem.GetComponent<Image>().color.a);
            Assert.False(game.Get<AudioListener>("FPSCamera").enabled);

            // Holding the car button 3.2 seconds moves the car to the fixed point (40,1,20).
            game.Do("LevelManager PressedCarButtonDown");
            game.Wait(3.2f);
            game.Do("LevelManager PressedCarButtonUp");
            Assert.Equal(new Vector3(40, 1, 20), game["car"].transform.position);

            // Getting out hands control and the minimap back to the player and opens the car door
            // within 2.2 seconds.
            game.Do("LevelManager PlayerGetOutFromCar");
            Assert.False(game.Level.isPlayerInCar);
            Assert.True(game["Player"].activeSelf);
            Assert.False(game.Get<RCC_CarControllerV3>("car").canControl);
            Assert.Same(game["Player"], game.Get<bl_MiniMap>("MiniMap").target);
            game.Wait(2.2f);
            Assert.True(game.Get<Door>("carDoor").isOpen);
        }
    }

    [Fact]
    public void TheNewCarAndAHeldItemAreTold()
    {
        using (Game game = new Game())
        {
            game.Do("TV PickUpItem", "carSeat PickUpItem");
            Assert.False(game.Level.isPlayerInCar);
            Assert.Equal("Put item in the trunk or drop Before get in the car .", game.Hint);

            // Entering the second car first shows the hint about moving things over and logs event
            // 20; after the 8.5 second wait closes it, entering again shows no hint.
            game.Do("OffroadTruckTrunkPlace PickUpItem", "bag4 PickUpItem", "LevelManager pickBag", "OffroadTruckSeat PickUpItem");
            Assert.True(game.Level.isPlayerInCar);
            Assert.Equal("Pick your storage box, bags and trunk items from your old car. And place everything in your new car.", game.Hint);
            Assert.Contains("20", Firebase.Analytics.FirebaseAnalytics.Logged);

            game.Do("LevelManager PlayerGetOutFromCar", "bag5 PickUpItem", "LevelManager DropBag");
            game.Wait(8.5f);
            game.Do("OffroadTruckSeat PickUpItem");
            Assert.Null(game.Hint);
        }
    }

    [Fact]
    public void WeaponsToggle()
    {
        using (Game game = new Game())
        {
            // 0 takes the flashlight and 1 the crowbar; choosing the crowbar again puts it away,
            // leaving bare arms after 1.1 seconds.
            game.Do("LevelManager SelectWeapon 0");
            game.Wait(0.6f);
            Assert.True(game["FlashLight"].activeSelf);
            Assert.False(game.Level.isPlayerHaveCrowbar);

            game.Do("LevelManager SelectWeapon 1");
            Assert.True(game.Level.isPlayerHaveCrowbar);
            Assert.False(game["FlashLight"].activeSelf);
            Assert.True(game["Crowbar"].activeSelf);

            game.Do("LevelManager SelectWeapon 1");
            game.Wait(1.1f);
            Assert.False(game.Level.isWeaponHold);
            Assert.False(game["Crowbar"].activeSelf);
            Assert.True(game["playerArms"].activeSelf);

            game.Do("bag3 PickUpItem", "LevelManager pickBox", "LevelManager SelectWeapon 1");
            Assert.Equal("Place Box in the car to select the weapon.", game.Hint);
            Assert.False(game.Level.isWeaponHold);
        }
    }

    [Fact]
    public void TheRunButtonRunsOnlyForward()
    {
        using (Game game = new Game())
        {
            // Entering the button while walking sets speed to runSpeed, and the arms' playerSpeed
            // parameter reaches it within 0.5 seconds.
            game.Do("RunBtn StartWalking", "RunBtn OnPointerEnter");
            FPSRigidBodyWalker walker = game.Get<FPSRigidBodyWalker>("Player");
            Assert.Equal(walker.runSpeed, walker.speed);
            Assert.True(game.Get<ControlFreak2.TouchButton>("RunBtn").toggledCur);
            game.Wait(0.5f);
            Assert.Equal(walker.runSpeed, game.Get<Animator>("playerArms").GetFloat("playerSpeed"));

            // Sideways input (moveX 1) turns the run toggle off within 0.1 seconds, and leaving
            // the button restores walkSpeed.
            game.Get<FPSPlayer>("Player").InputComponent.moveX = 1;
            game.Wait(0.1f);
            Assert.False(game.Get<ControlFreak2.TouchButton>("RunBtn").toggledCur);
            game.Do("RunBtn OnPointerExit");
            Assert.Equal(walker.walkSpeed, walker.speed);
        }
    }
}
