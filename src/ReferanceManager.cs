/*
 * Holds scene references as public fields, grouped with Header and Space attributes for the
 * Inspector, with no logic of its own. Through the Singleton base it is reached as
 * Singleton<ReferanceManager>.Instance; PoliceMan, for example, reads FPSplayer when enabled and
 * uses TheifForPoliceMan, Spine2, policeFeezeSound and playerControles during an arrest. A field
 * left unassigned is null, so reads of it fail where they are used.
 */
using UnityEngine;
using UnityEngine.Video;

public class ReferanceManager : Singleton<ReferanceManager>
{
    public StealManager stealManager;
    /// <summary>
    /// PoliceMan reaches the level manager through Singleton&lt;LevelManager&gt;.Instance rather
    /// than through this field.
    /// </summary>
    public LevelManager levelManager;

    [Header("Textures")]
    public Texture2D[] textures;
    public Texture2D[] hackingDeviceTextures;


    [Header("All Stealables")]
    public StealableItem[] stealableItem;

    //player
    [Space]
    public GameObject playerCharactorModel, ui, WeaponCamera, crossHair, CarDoor;

    [Space]
    public GameObject PickUpBtn;
    public GameObject showableItemHand;
    /// <summary>
    /// FPSplayer is the chase target for PoliceMan and the position where TheifForPoliceMan is
    /// placed at an arrest.
    /// </summary>
    public GameObject parentOfShowableItem, FPSplayer, playerWeapon;
    public GameObject inventoryButton, inventoryButtonLayout, inventoryPanel;
    public GameObject inventoryButtonParent;
    public GameObject mniMap;
    public GameObject doorOpenBtn, playerArms, playerCamera;
    public GameObject[] CarDikiTrunkForPaceItem;
    public GameObject objectInfoText, moneyText;

    /// <summary>
    /// PoliceMan deactivates playerControles when an arrest starts and does not reactivate it.
    /// </summary>
    public GameObject playerControles;
    public GameObject  mainCanvas, infoPanelCamera, minimapParent;
    public GameObject InfoObjectParent, InfoPanel, dropShownItemBtn;
    public GameObject playerWeaponsParent;
    public GameObject StoragePannel;
    public GameObject StoragebagbtnParent,StorageBoxbtnParent,StorageBtnLayout, storageBagFill, storageBoxFill;
    public GameObject Homelight;
    public GameObject ThirdPersonViewCam;
    public GameObject CarOutButton, openLock, ExitopenLock;
    [Header("Sprites")]
    public Sprite dropInTrunk, openTrunk, openDoor, openCarDoor, sitInCar, openStorage, GrabItems;
    public Sprite saleBtn;
    public Sprite DropBtn;
    public Sprite BagIcon;
    public Sprite[] HackedDeviceTextire;
    public GameObject Blood;
    public GameObject PoliceCar, PoliceCar2;

    public GameObject gameOverPannel , InstructionPannel;
    public GameObject policeCarDestination;

    //Policeman
    public GameObject policeMan;
    /// <summary>
    /// TheifForPoliceMan is moved to the player's position, activated and turned toward the officer
    /// by PoliceMan.PlayerArrested.
    /// </summary>
    public GameObject TheifForCarHit, TheifForPoliceMan;
    public Camera camForPoliceMna, camCarHit;
    public GameObject progressContent, progressItemLayout, progressPanel;

    public GameObject progressBarFill;
    /// <summary>
    /// Spine2 is aimed at TheifForPoliceMan on arrest, after which PoliceMan's LateUpdate sets its
    /// local Y angle every frame while that officer's Animator is off.
    /// </summary>
    public GameObject Spine2;

    public GameObject saveAndLoad;
    public GameObject carDrive, CarControles, carPoint;
    public GameObject HouseInfo;
    public GameObject HouseBuyBtn;
    public GameObject HouseBuyBanner;
    public Camera FPSCam, DriveCarCam;
    public GameObject EmptyDiaLog, buyBtnForTable;
    public GameObject newCarok;

    public GameObject PlayerHouse;
    public VideoPlayer videoplayer;
    public GameObject InventoryBtnFromUi;
    public GameObject camLigt, bag1, bag2, bag3, bag4, bag5, bag6;
    public GameObject offroadTruck, DropPannel, pickPannel;
    public GameObject handsWithBox;

    public GameObject HackedDevice, HackingDevice, handsWithHackingDevice, garageGate;

    [Header("Sounds")]

    public AudioSource policeSound;
    /// <summary>
    /// Played once by PoliceMan when an arrest starts.
    /// </summary>
    public AudioSource policeFeezeSound;
    public AudioSource carDoorOpenSound;
    public AudioSource carDoorCloseSound;
    public AudioSource walkingSound;
    public AudioSource DeathSound, hySound;
    public AudioSource HomeDoorSound;
    public AudioSource DropItemSound, DropItemSound1;
    public AudioSource OpenLockSound, NonDriveAbleCarSound;
    public AudioSource Alarm;
    public AudioSource DeathGirlSound;
    public AudioSource BeepSound;
    public AudioSource NumbersSound;
    public AudioSource GarageGateSound;

    public GameObject GameSavingPanel, GameSavedPanel;

    [Header("Car ContolesBtn")]
    public GameObject Forw;
    public GameObject back;
    public GameObject left;
    public GameObject right;

    [Header("PawnShop")]
    public GameObject BagItemsPawn;
    public GameObject ShowableItemsDropPawn, ShowableItemsDropPawn1, showableItemParentPawn, saleButtonPawn;
}
