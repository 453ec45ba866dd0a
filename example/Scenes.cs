// The scene files' stand-in: builds each scene's objects with the values the inspector would give
// them. 0 the home screen, 1 the level, 2 the intro video.
using System.Linq;
using System.Reflection;
using ControlFreak2;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    /// <summary>
    /// The numbers are the ones LoadScene takes and Main reads from its first argument.
    /// </summary>
    public static void Register()
    {
        EngineLoop.RegisterScene(0, HomeScreenScene);
        EngineLoop.RegisterScene(1, LevelScene);
        EngineLoop.RegisterScene(2, IntroScene);
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0, bool active = true, string tag = "Untagged")
    {
        // The parent is set before the position, so x and z are local to the parent. y is always
        // 0, a null parent leaves the object at the root, and the active state is set last.
        GameObject g = new GameObject(name);
        g.tag = tag;
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = new Vector3(x, 0, z);
        g.SetActive(active);
        return g;
    }

    static T Make<T>(string name, GameObject parent = null, float x = 0, float z = 0, bool active = true) where T : Component, new()
    {
        // This overload cannot take a tag, so callers set the tag on the returned component, as
        // with NPCDetection and the bumper.
        return Make(name, parent, x, z, active).AddComponent<T>();
    }

    /// <summary>
    /// Sets a private serialized field, as the inspector does.
    /// </summary>
    static void SetField(object target, string field, object value)
    {
        // The field is looked up by name on the runtime type, public or private. A misspelt name,
        // or a private field declared only in a base class, makes GetField return null, and then
        // SetValue throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static void HomeScreenScene()
    {
        // LoadGameBtn and loadBtn are the same object, the internet panel starts hidden, and
        // thingGointToOff is an empty array rather than null.
        HomeScreen home = Make<HomeScreen>("HomeScreen");
        GameObject loadingBar = Make("LoadingBar", home.gameObject);
        loadingBar.AddComponent<Animation>();
        home.bar = Make("Bar", loadingBar);
        home.playBtn = Make<Button>("PlayBtn", home.gameObject).gameObject;
        home.loadBtn = Make<Button>("LoadBtn", home.gameObject).gameObject;
        home.LoadGameBtn = home.loadBtn;
        home.internetPannel = Make("InternetPannel", home.gameObject, active: false);
        home.thingGointToOff = new GameObject[0];

        // The thief's Animator sits on its own object, with the door and both door sounds as its
        // children.
        HomeScreenTheif theif = Make<HomeScreenTheif>("HomeScreenTheif");
        theif.gameObject.AddComponent<Animator>();
        theif.door = Make("TheifDoor", theif.gameObject);
        theif.DoorOpen = Make<AudioSource>("DoorOpenSound", theif.gameObject);
        theif.DoorClose = Make<AudioSource>("DoorCloseSound", theif.gameObject);

        RateUs rateUs = Make<RateUs>("RateUs");
        // The prompt is child 0 of RateUs. It starts inactive and is put in no field.
        Make("RateUsPrompt", rateUs.gameObject, active: false);
    }

    static void IntroScene()
    {
        loadScene intro = Make<loadScene>("loadScene");
        // The video player is a child of the intro object and is reached through the videoPlayer
        // field.
        intro.videoPlayer = Make<VideoPlayer>("IntroVideo", intro.gameObject);
    }

    static void LevelScene()
    {
        ReferanceManager r = Make<ReferanceManager>("ReferanceManager");
        GameObject ui = Make("ui");
        r.ui = ui;

        // The player and what it carries.
        GameObject player = Make("Player", tag: "Player");
        // The Player tag, a collider and both player scripts share one object, and everything the
        // player carries is made as its children.
        player.AddComponent<BoxCollider>();
        player.AddComponent<FPSPlayer>();
        player.AddComponent<FPSRigidBodyWalker>();
        Make<BoxCollider>("NPCDetection", player).tag = "NPCDetection";
        r.FPSplayer = player;
        r.FPSCam = Make<Camera>("FPSCamera", player);
        // There are two AudioListeners, one on the FPS camera and one on the drive car camera. The
        // second is disabled below, so only one listener is enabled at the start.
        r.FPSCam.gameObject.AddComponent<AudioListener>();
        r.playerCamera = r.FPSCam.gameObject;
        r.WeaponCamera = Make<Camera>("WeaponCamera", player).gameObject;
        // The place for a shown item is one unit ahead of the player on local z.
        r.parentOfShowableItem = Make("ShowableItemPlace", player, 0, 1);
        r.showableItemHand = Make("showableItemHand", player, active: false);
        r.playerArms = Make<Animator>("playerArms", player).gameObject;
        r.handsWithBox = Make("handsWithBox", player, active: false);
        r.handsWithHackingDevice = Make("handsWithHackingDevice", player, active: false);
        // The hacking device sits under the inactive handsWithHackingDevice, so it stays inactive
        // in the hierarchy until those hands are switched on.
        r.HackingDevice = Make<SkinnedMeshRenderer>("HackingDevice", r.handsWithHackingDevice).gameObject;
        r.playerWeaponsParent = Make<PlayerWeapons>("playerWeaponsParent", player).gameObject;
        // playerWeapon and playerWeaponsParent are the same object. Its children 0 and 1 are the
        // crowbar and the flashlight, both switched off.
        r.playerWeapon = r.playerWeaponsParent;
        Make("Crowbar", r.playerWeaponsParent, active: false);
        Make("FlashLight", r.playerWeaponsParent, active: false);
        r.playerCharactorModel = Make("playerCharactorModel", player, active: false);

        // The screen.
        r.crossHair = Make<Image>("crossHair", ui).gameObject;
        r.moneyText = Make<Text>("moneyText", ui).gameObject;
        r.mniMap = Make<CanvasGroup>("mniMap", ui).gameObject;
        r.minimapParent = Make("minimapParent", ui);
        Make<bl_MiniMap>("MiniMap", r.minimapParent);
        r.InstructionPannel = Make("InstructionPannel", ui, active: false);
        Make<Text>("InstructionText", r.InstructionPannel);
        r.storageBagFill = Make("storageBagFill", ui);
        r.HouseInfo = Make("HouseInfo", ui, active: false);
        Make<Text>("HouseInfoText", r.HouseInfo);
        // The object info text sits at the root, outside ui, and starts hidden.
        r.objectInfoText = Make<TextMeshPro>("objectInfoText", active: false).gameObject;
        r.infoPanelCamera = Make<Camera>("infoPanelCamera").gameObject;
        r.DriveCarCam = Make<Camera>("DriveCarCamera");
        r.DriveCarCam.gameObject.AddComponent<AudioListener>().enabled = false;
        r.ThirdPersonViewCam = Make<RCC_Camera>("ThirdPersonViewCam", active: false).gameObject;
        r.videoplayer = Make<VideoPlayer>("LevelVideo");
        RunBtnManager run = Make<RunBtnManager>("RunBtn", ui);
        run.gameObject.AddComponent<TouchButton>();
        // The Player and RunBtn fields of RunBtnManager are private, so they are set by
        // reflection.
        SetField(run, "Player", player);
        SetField(run, "RunBtn", run.gameObject);
        foreach (string panel in new[] { "gameOverPannel", "HouseBuyBtn", "DropPannel", "pickPannel", "GameSavingPanel", "GameSavedPanel", "openLock", "ExitopenLock", "CarOutButton", "CarControles", "camLigt", "BagItemsPawn", "ShowableItemsDropPawn", "ShowableItemsDropPawn1" })
        {
            // Each name must match a public ReferanceManager field exactly, or GetField returns
            // null and SetValue throws. Each panel becomes an inactive child of ui named after its
            // field.
            typeof(ReferanceManager).GetField(panel).SetValue(r, Make(panel, ui, active: false));
        }

        // Managers.
        StealManager steal = Make<StealManager>("StealManager");
        // There are nine entries, indexes 0 to 8, the same range as the keys given to the loot
        // below.
        steal.itemSpecs = new[] { new Vector2(0, 0), new Vector2(50, 2), new Vector2(300, 8), new Vector2(120, 4), new Vector2(800, 15), new Vector2(600, 12), new Vector2(400, 10), new Vector2(250, 6), new Vector2(900, 14) };
        r.stealManager = steal;
        r.saveAndLoad = Make<SaveAndLoadData>("SaveAndLoadData").gameObject;

        // Cash, small goods (bag) and large goods (hands, trunk).
        StealableItem Loot(string name, int key, float x, float z, bool isShowable = false)
        {
            // Loot is placed at the root with a collider, a rigidbody and an outline. The name
            // serves as both ItemName and uniqueKey, and both scales are one.
            StealableItem item = Make<StealableItem>(name, null, x, z);
            item.gameObject.AddComponent<BoxCollider>();
            item.gameObject.AddComponent<Rigidbody>();
            item.gameObject.AddComponent<Outline>();
            item.key = key;
            item.ItemName = name;
            item.uniqueKey = name;
            item.isShowable = isShowable;
            item.scale = Vector3.one;
            item.carScale = Vector3.one;
            return item;
        }
        StealableItem cash = Loot("Cash", 0, 2, 0);
        // Cash has key 0 and is the only item whose price is set here.
        cash.isCash = true;
        cash.price = 500;
        // Laptop and Laptop2 share key 2 but have different unique keys. The items with keys 0 to
        // 3 are not showable, and those with keys 4 to 8 are.
        r.stealableItem = new[]
        {
            cash, Loot("Watch", 1, 2, 1), Loot("Laptop", 2, 2, 2), Loot("Laptop2", 2, 2, 3), Loot("Jewels", 3, 2, 4),
            Loot("TV", 4, 3, 0, true), Loot("Painting", 5, 3, 1, true), Loot("Speaker", 6, 3, 2, true), Loot("Microwave", 7, 3, 3, true), Loot("Guitar", 8, 3, 4, true)
        };

        // The cars: seats bag1 to bag6 (a bag as child 0, the box as child 1), trunks and doors.
        GameObject Car(string name, float x, int trunk, string[] seats)
        {
            // The order of children matters: 0 Driver, 1 door, 2 trunk door, 3 trunk place, 4
            // seat, 5 bumper, then the seats from 6. The CarDoor and trunk lookups below take
            // children 1 and 3. The car itself is tagged Player.
            GameObject car = Make(name, null, x, 0, tag: "Player");
            car.AddComponent<RCC_CarControllerV3>();
            car.AddComponent<Rigidbody>();
            car.AddComponent<BoxCollider>();
            car.AddComponent<bl_MiniMapItem>();
            carAssories accessories = car.AddComponent<carAssories>();
            accessories.player = Make("Driver", car, active: false);
            // The door is one unit to the side, the trunk door and trunk place are two units
            // behind, and the bumper, tagged Finish, is two units ahead.
            Door door = Make<Door>(name + "Door", car, 1);
            door.doorTyp = DoorType.CarDoor;
            door.isCarDoor = true;
            door.gameObject.AddComponent<BoxCollider>();
            Door trunkDoor = Make<Door>(name + "TrunkDoor", car, 0, -2);
            trunkDoor.doorTyp = DoorType.CarDoor;
            trunkDoor.isCar = true;
            trunkDoor.gameObject.AddComponent<BoxCollider>();
            // trunkNumer is the car's index in CarDikiTrunkForPaceItem as it is built below: 0 for
            // the car and 1 for the truck.
            Make<PlaceItemInCar>(name + "TrunkPlace", car, 0, -2).trunkNumer = trunk;
            Make<GetInTheCar>(name + "Seat", car);
            Make<BoxCollider>(name + "Bumper", car, 0, 2).tag = "Finish";
            foreach (string seatName in seats)
            {
                CarBag seat = Make<CarBag>(seatName, car);
                seat.gameObject.AddComponent<AudioSource>();
                // Child 0 of a seat is the bag, whose MeshRenderer is the Renderer that
                // CarBag.changeTextures looks for. Child 1 is the box, and both start hidden.
                Make<MeshRenderer>("Bag", seat.gameObject, active: false);
                Make("Box", seat.gameObject, active: false);
                // Each seat name must be a public ReferanceManager field, so only bag1 to bag6 can
                // be passed.
                typeof(ReferanceManager).GetField(seatName).SetValue(r, seat.gameObject);
            }
            return car;
        }
        r.newCarok = Car("car", 10, 0, new[] { "bag1", "bag2", "bag3" });
        r.offroadTruck = Car("OffroadTruck", 20, 1, new[] { "bag4", "bag5", "bag6" });
        // Only the first car's door becomes CarDoor.
        r.CarDoor = r.newCarok.transform.GetChild(1).gameObject;
        r.CarDikiTrunkForPaceItem = new[] { r.newCarok.transform.GetChild(3).gameObject, r.offroadTruck.transform.GetChild(3).gameObject };
        r.carDrive = Make("carDrive", null, 10, 0);
        // There is one texture for each bagNumber from 0 to 2, indexed by CarBag.changeTextures.
        r.textures = new[] { new Texture2D { name = "bag0" }, new Texture2D { name = "bag1" }, new Texture2D { name = "bag2" } };
        void HoldBag(GameObject seat, int bagNumber)
        {
            // A held bag gets its number, isBag and an occupied seat, and its bag child is shown.
            seat.GetComponent<CarBag>().bagNumber = bagNumber;
            seat.GetComponent<CarBag>().isBag = true;
            seat.GetComponent<CarBag>().isPlaceEmpty = false;
            seat.transform.GetChild(0).gameObject.SetActive(true);
        }
        // At the start, bag1, bag2 and bag4 hold bags 0, 1 and 2. bag3 holds the box with isBag
        // left false. bag5 and bag6 keep the default isPlaceEmpty of true.
        HoldBag(r.bag1, 0);
        HoldBag(r.bag2, 1);
        HoldBag(r.bag4, 2);
        r.bag3.GetComponent<CarBag>().isPlaceEmpty = false;
        r.bag3.transform.GetChild(1).gameObject.SetActive(true);

        // A house to rob: doors (one locked, one opened from inside), a safe, kitchen door and drawer.
        GameObject house = Make("House", null, 0, 30);
        Door HouseDoor(string name, float x)
        {
            // Each house door gets a BoxCollider and is placed along x under the house.
            Door door = Make<Door>(name, house, x);
            door.gameObject.AddComponent<BoxCollider>();
            return door;
        }
        HouseDoor("HouseDoor", 0);
        Door locked = HouseDoor("LockedDoor", 2);
        locked.InitialyLocked = true;
        locked.UnLockTime = 3;
        // The locked door needs 3 to unlock. Lock is its animated child, with LockBody and Knob
        // below it, and a disabled LockCamera sits beside it.
        GameObject lockObject = Make<Animator>("Lock", locked.gameObject).gameObject;
        Make("LockBody", lockObject);
        Make("Knob", lockObject);
        Make<Camera>("LockCamera", locked.gameObject).enabled = false;
        Make<OenDoorFROMInSide>("BackDoorHandle", HouseDoor("BackDoor", 4).gameObject);
        // The safe is an ordinary Door with IsSafe set.
        HouseDoor("Safe", 6).IsSafe = true;
        Make<kitchenDoor>("KitchenDoor", house, 8);
        Make<NormalDrwors>("Drawer", house, 9).openPos = new Vector3(0, 0, 1);
        // policeCarPos (0, 0, 25) is the same point as policeCarDestination and the spot where the
        // police officer is placed.
        Make<PlayerInHouse>("PlayerInHouse", house).policeCarPos = new Vector3(0, 0, 25);
        Make<MakeTheLightOff>("LightZone", house);
        r.Homelight = Make("Homelight", house);

        // The house for sale.
        r.PlayerHouse = Make("PlayerHouse", null, -30, 0);
        // HouseDoor builds this door under the house, and it is then reparented to PlayerHouse.
        HouseDoor("PlayerHouseDoor", 0).transform.SetParent(r.PlayerHouse.transform);
        r.HouseBuyBanner = Make("HouseBuyBanner", r.PlayerHouse);
        Make<PlayerDetection>("WoodZone", r.HouseBuyBanner).tag = "Wood";

        // The garage and its hacking device.
        GameObject garage = Make("Garage", null, 0, -30);
        // The garage lock holds the hacking component and a sphere collider. HackedDevice and its
        // hidden screen sit below it, and three sprites and three textures go with the device.
        GameObject garageLock = Make<HackingDevice>("GarageLock", garage).gameObject;
        garageLock.AddComponent<SphereCollider>();
        r.HackedDevice = Make("HackedDevice", garageLock);
        Make<SpriteRenderer>("HackedScreen", r.HackedDevice, active: false);
        r.HackedDeviceTextire = new[] { new Sprite(), new Sprite(), new Sprite() };
        r.hackingDeviceTextures = new[] { new Texture2D { name = "locked" }, new Texture2D { name = "hacking" }, new Texture2D { name = "hacked" } };
        r.garageGate = Make<Animator>("GarageGate", garage).gameObject;
        GameObject garageZone = Make<PlayerDetection>("PlayerDetectionGarage", garage).gameObject;
        // AlramSoundPosition shares this zone object, so the alarm is moved to the garage zone's
        // position.
        garageZone.AddComponent<PlayerInHouse>();
        garageZone.AddComponent<AlramSoundPosition>();

        // The supermarket and the pawn shop.
        GameObject market = Make<PoliceCallForSupperMarkeet>("SuperMarkeet", null, 0, 60).gameObject;
        // The supermarket zone moves the same Alarm, a root AudioSource, to its own position.
        Make<PlayerDetection>("PlayerDetectionSuperMarkeet", market).gameObject.AddComponent<AlramSoundPosition>();
        r.Alarm = Make<AudioSource>("Alarm");
        PawnShop pawnShop = Make<PawnShop>("PawnShop", null, -20, 0);
        pawnShop.gameObject.AddComponent<BoxCollider>();
        pawnShop.gameObject.AddComponent<GenrateFirebaseEvent>().EventName = 6;

        // The granny in the house, with her detection child.
        Grany grany = Make<Grany>("Grany", house, 0, 5);
        // Her detection child carries the Animator, a box collider, PlayerDetection and an
        // AudioSource.
        grany.gameObject.AddComponent<NavMeshAgent>();
        grany.gameObject.AddComponent<CapsuleCollider>();
        GameObject granyDetection = Make<Animator>("GranyDetection", grany.gameObject).gameObject;
        granyDetection.AddComponent<BoxCollider>();
        granyDetection.AddComponent<PlayerDetection>();
        granyDetection.AddComponent<AudioSource>();
        // Charactor.PlayerOutFromRange indexes wanderPoints by CurrentWaveNumber, so this array
        // must hold at least one point.
        grany.wanderPoints = new[] { Make("GranyPoint0", house, 0, 8), Make("GranyPoint1", house, 4, 2) };

        // A pedestrian and its way points.
        pedestrians pedestrian = Make<pedestrians>("Pedestrian", null, -10, 10);
        pedestrian.gameObject.AddComponent<NavMeshAgent>();
        // The pedestrian's rigidbody is kinematic, and the collider on its model starts disabled.
        pedestrian.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        pedestrian.gameObject.AddComponent<CapsuleCollider>();
        Make<Animator>("PedestrianModel", pedestrian.gameObject).gameObject.AddComponent<BoxCollider>().enabled = false;
        // The way-point parent is a root object at the pedestrian's spot, with its two points five
        // units either side on x.
        pedestrian.WavePointParent = Make("PedestrianPoints", null, -10, 10);
        Make("PedestrianPoint0", pedestrian.WavePointParent, 5);
        Make("PedestrianPoint1", pedestrian.WavePointParent, -5);

        // The police: two cars with their wander points and homes, and the officer.
        GameObject policePoints = Make("PoliceCarPoints", null, 40, 0);
        // Both police cars share this parent of wander points, which lie twenty units either side
        // on z.
        Make("PolicePoint0", policePoints, 0, 20);
        Make("PolicePoint1", policePoints, 0, -20);
        r.policeCarDestination = Make("policeCarDestination", null, 0, 25);
        GameObject PoliceCar(string name, float z)
        {
            PoliceCar car = Make<PoliceCar>(name, null, 40, z);
            // Each car's agent speed is 15, and its home point is a root object at its spawn
            // position.
            car.gameObject.AddComponent<NavMeshAgent>().speed = 15;
            car.gameObject.AddComponent<AudioSource>();
            car.gameObject.AddComponent<Animator>();
            car.gameObject.AddComponent<BoxCollider>();
            car.HomePoint = Make(name + "Home", null, 40, z);
            car.carWonderPointParent = policePoints;
            return car.gameObject;
        }
        r.PoliceCar = PoliceCar("PoliceCar", 5);
        r.PoliceCar2 = PoliceCar("PoliceCar2", -5);
        // The officer starts inactive, with a detection child that holds a box collider and
        // PlayerDetection.
        PoliceMan policeMan = Make<PoliceMan>("PoliceMan", null, 0, 25, active: false);
        policeMan.gameObject.AddComponent<NavMeshAgent>();
        policeMan.gameObject.AddComponent<Animator>();
        policeMan.gameObject.AddComponent<bl_MiniMapItem>();
        Make<BoxCollider>("PoliceManDetection", policeMan.gameObject).gameObject.AddComponent<PlayerDetection>();
        r.policeMan = policeMan.gameObject;
        r.TheifForPoliceMan = Make("TheifForPoliceMan", active: false);
        r.TheifForCarHit = Make<Animator>("TheifForCarHit", active: false).gameObject;
        r.camCarHit = Make<Camera>("camCarHit", active: false);
        // The chase camera follows PoliceMan and TheifForPoliceMan at offset (0, 5, -5), with zoom
        // limits 20 and 60.
        policemanCam cam = Make<policemanCam>("policemanCam");
        cam.gameObject.AddComponent<Camera>();
        cam.PoliceMan = r.policeMan;
        cam.Theif = r.TheifForPoliceMan;
        cam.posOffset = new Vector3(0, 5, -5);
        cam.maxZoomIn = 20;
        cam.maxZoomOut = 60;
        r.camForPoliceMna = cam.GetComponent<Camera>();
        r.Spine2 = Make("Spine2", policeMan.gameObject);
        r.Blood = Make<BloodReactivator>("Blood").gameObject;

        LevelManager level = Make<LevelManager>("LevelManager");
        // LevelManager is made after the references are filled and points back to them. Its empty
        // object serves as a sound position.
        level.referanceManager = r;
        level.empty = Make("SoundPosition");
        r.levelManager = level;

        // Blank placeholders for the fields that no job looks into further.
        GameObject placeholders = Make("Placeholders");
        // This runs last, so only public fields still null after everything above are filled. A
        // GameObject or AudioSource field gets a child of Placeholders named after it, a Sprite
        // field gets a named Sprite, and fields of other types stay null.
        foreach (FieldInfo field in typeof(ReferanceManager).GetFields().Where(f => f.GetValue(r) == null))
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(r, Make(field.Name, placeholders));
            }
            else if (field.FieldType == typeof(AudioSource))
            {
                field.SetValue(r, Make<AudioSource>(field.Name, placeholders));
            }
            else if (field.FieldType == typeof(Sprite))
            {
                field.SetValue(r, new Sprite { name = field.Name });
            }
        }
    }
}
