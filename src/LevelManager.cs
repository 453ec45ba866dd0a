/*
 * Runs one level's play session. It starts the scene from a fresh or saved game, shows timed
 * instruction messages, tracks cash and sends analytics events, and moves the player between
 * walking and driving. Scene objects are reached through the ReferanceManager singleton and theft
 * state through StealManager. Flags such as isPoliceFollowing, isPlayerInCar and isalarmRunning
 * are shared between coroutines and the public UI handlers. Police come by two routes, a
 * pedestrian call (CallTheCop) and a store alarm countdown (SendPoliceCallForMarkeet), and both
 * end in startPolice. A repeating coroutine pauses play with a five-second countdown before an ad,
 * and every message uses one panel that hides itself after eight seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.AI;


/// <summary>
/// Derives from Singleton&lt;LevelManager&gt;. Most members reach other objects through
/// Singleton&lt;ReferanceManager&gt;.instance or .Instance rather than through the referanceManager
/// field.
/// </summary>
public class LevelManager : Singleton<LevelManager>
{
    /// <summary>
    /// Used directly only by TogglePickUpRecticle and SelectWeapon; every other lookup goes through
    /// the ReferanceManager singleton.
    /// </summary>
    public ReferanceManager referanceManager;
    public bool isPlayerAlive = true;
    public bool PickUpBtnState = false;
    private Animator playerArmsAnimator;
    private FPSRigidBodyWalker playerRigidBodyWalker;
    private bool isObjectInfoTextVisibal;
    [HideInInspector]
    public bool isWeaponHold;
    [HideInInspector]
    public bool isPaused;
    /// <summary>
    /// Time.time value at which Update ends a chase while the player drives. PlayerGetInTheCar sets
    /// it to 30 seconds after entry.
    /// </summary>
    private float policeSoundOfTime=500;
    /// <summary>
    /// Carrier object for sound positions. CallSoundPlayed moves it and passes it on, so each
    /// listener gets the same object and must read its position during the call.
    /// </summary>
    public GameObject empty;
    public bool isplayerInHouse;
    public bool IsGameOver { get; private set; }
    /// <summary>
    /// Index last passed to SelectWeapon. Picking the same index again puts the weapon away instead
    /// of switching.
    /// </summary>
    private int weaponNumber=0;
    public bool isPoliceSoundPlaying;
    public bool isPlayerInCar;
    public bool isPoliceFollowing;
    public GameObject CurrentDoor;


    /// <summary>
    /// Filled by ToggleMapIcons while findMapItems is true.
    /// </summary>
    private bl_MiniMapItem[] items;
    private bool findMapItems = true;
    /// <summary>
    /// Cash gained since the last chase ended. AddCash increases it and OffPoliceSound sets it back
    /// to 0.
    /// </summary>
    private int currentCash;

    public bool isNPCFollowing;
    public bool isPlayerHaveCrowbar;
    public bool isplayerOppningLock;
    public int totalMoney;
    public bool isPlayerNearThedeadBody;
    /// <summary>
    /// With carPos, records a press on the car reset button so PressedCarButtonUp can check hold
    /// time and movement.
    /// </summary>
    private float timeToPressCarButton;
    private Vector3 carPos;
    private bool isInsutructionShowing;

    public bool showDropImidiateIcon = true;

    public bool IshouseBaught;
    private int infobtnClick;
    /// <summary>
    /// Last instruction id that was shown, so showLocalInc can show it again after the ad countdown
    /// takes over the panel.
    /// </summary>
    private int currentInstruction;
    public bool isPlayerInPawnShop;
    public RCC_CarControllerV3 CurrentDrivenCar;

    //police call
    public bool isalarmRunning;
    public float policeCarRechTime = 121;
    bool canPlayLightanimation;
    public bool isPlayerInMarkeet;
    public GameObject currentActionObject;
    public bool isPlayerOpeningGarageLock;
    public bool isPlayerInRangeOfSupperMarkeet, isPlayerInRangeOfGarage;
    /// <summary>
    /// Handle to the running alarm countdown, kept so a new alarm call can stop it before starting
    /// another.
    /// </summary>
    public IEnumerator coroutine;
    /// <summary>
    /// TotalTime of the last alarm call. A call with the same value while the alarm runs is
    /// ignored.
    /// </summary>
    public float lastSendTimeForAlarmTimmer;
    public bool isPlayerSuspectForSuperMarkeet, isPlayerSuspectForGarage;

    /// <summary>
    /// Listeners receive the inverse of the pause value (see CallTogglePause).
    /// </summary>
    public event PauseEvents TogglePause;
    public delegate void PauseEvents(bool value);

    public delegate void SoundEvents(GameObject go);
    /// <summary>
    /// Raised by CallSoundPlayed with the empty object placed at the sound's position.
    /// </summary>
    public event SoundEvents SoundPlayed;


    /// <summary>
    /// Hides the intro video and runs endVideo directly, the same path the video's end-of-clip
    /// event would take.
    /// </summary>
    public void onSkipBtnClick()
    {
        Singleton<ReferanceManager>.instance.videoplayer.gameObject.SetActive(false);
        endVideo(Singleton<ReferanceManager>.instance.videoplayer);
    }
    void OnDisable()
    {
        Singleton<ReferanceManager>.instance.videoplayer.loopPointReached -= endVideo;
    }
    /// <summary>
    /// Unpauses, then calls MakeFpsVisibal 0.3 s later. Invoke finds methods by string name, so
    /// renaming MakeFpsVisibal would silently stop that call.
    /// </summary>
    void endVideo(VideoPlayer source)
    {

        CallTogglePause(false);
        Invoke("MakeFpsVisibal", 0.3f);
       Singleton<ReferanceManager>.instance.videoplayer.gameObject.SetActive(false);

    }
    void OnEnable()
    {
    }
    public void CallSoundPlayed(Vector3 pos)
    {
        // Does nothing, and does not move empty, when nobody is subscribed.
        if (SoundPlayed != null)
        {
            empty.transform.position = pos;
            SoundPlayed(empty);

        }
    }
    /// <summary>
    /// isPaused changes only when TogglePause has subscribers. Listeners get !value:
    /// CallTogglePause(true) sets isPaused to true and passes false.
    /// </summary>
    public void CallTogglePause(bool value)
    {
        if (TogglePause != null)
        {
            isPaused = value;
            TogglePause(!value);
        }
    }
    /// <summary>
    /// Order matters here. The animator and walker cached below are read every frame in LateUpdate.
    /// A saved game loads StealManager data and shows the player at once. A fresh game pauses, then
    /// skipping the video unpauses and schedules MakeFpsVisibal.
    /// </summary>
    private void Start()
    {
       
        adManager.Instance.LoadAd(true);
        TogglePickUpRecticle(false);
        playerArmsAnimator = Singleton<ReferanceManager>.instance.playerArms.GetComponent<Animator>();
        playerRigidBodyWalker = Singleton<ReferanceManager>.instance.FPSplayer.GetComponent<FPSRigidBodyWalker>();
        // Runs one second after Start, and only for a fresh game (see RemoveMapLayerFromCamera).
        Invoke("RemoveMapLayerFromCamera",1);       

        if (PlayerPrefs.GetInt("isloadGame") == 1)
        {
            Singleton<ReferanceManager>.instance.videoplayer.gameObject.SetActive(false);
            LoadPreviousGame();
        }
        else
        {
            CallTogglePause(true);
            Singleton<ReferanceManager>.instance.videoplayer.gameObject.SetActive(false);
            onSkipBtnClick();
        }

        // The ad loop is started only when the No_Ads preference is not 1; AdTimer also checks the
        // flag again each cycle.
        if(PlayerPrefs.GetInt("No_Ads") != 1)
        {
            StartCoroutine(AdTimer());
        }
    }



    void LoadPreviousGame()
    {

        Singleton<StealManager>.instance.LoadData();
        MakeFpsVisibal();
    }

    /// <summary>
    /// Every 130 s while No_Ads is not 1 and the device is online, it preloads an ad, waits 15 s,
    /// then waits for any police or NPC chase to end before counting down and showing the ad. Pause
    /// (timeScale 0) also stops these waits, because WaitForSeconds uses scaled time.
    /// </summary>
    IEnumerator AdTimer()
    {
        while(PlayerPrefs.GetInt("No_Ads") != 1)
        {
            yield return new WaitForSeconds(130);
            if (PlayerPrefs.GetInt("No_Ads") != 1 && Application.internetReachability != NetworkReachability.NotReachable)
            {
                adManager.Instance.LoadAd(true);
                yield return new WaitForSeconds(15);
                // Checks once per second, so the ad never starts while isPoliceFollowing or
                // isNPCFollowing is true.
                while (isPoliceFollowing || isNPCFollowing)
                {
                    yield return new WaitForSeconds(1f);
                }

                // An instruction cut off by the countdown is shown again 7 s later, after the
                // five-second countdown has finished.
                if (Singleton<ReferanceManager>.instance.InstructionPannel.activeSelf)
                {
                    Invoke("showLocalInc",7f);
                }
                hileInstrucetionpanel();
                // Cancels the pending eight-second auto hide so it cannot hide the panel partway
                // through the countdown.
                CancelInvoke("hileInstrucetionpanel");

                Singleton<ReferanceManager>.instance.InstructionPannel.transform.GetChild(0).GetComponent<Text>().text = "advertisement in 5";
                Singleton<ReferanceManager>.instance.InstructionPannel.SetActive(true);

                // Shows "advertisement in 5" down to "advertisement in 1", one per second, then
                // hides the panel, logs event 18 and shows the ad.
                for (int i = 5;i>0;i--)
                {
                    Singleton<ReferanceManager>.instance.InstructionPannel.transform.GetChild(0).GetComponent<Text>().text = "advertisement in " + i;
                    yield return new WaitForSeconds(1);

                }

                hileInstrucetionpanel();
                SendEvent(18);
                adManager.Instance.ShowAd();
            }
        }
    }
    void showLocalInc()
    {
        ShowInstruction(currentInstruction);
    }

    /// <summary>
    /// Sets the alpha of every mini-map icon image to 1 when value is true, or to 0 by default, and
    /// keeps its colour. Items whose cacheItem is null are skipped.
    /// </summary>
    void ToggleMapIcons(bool value = false)
    {
        if (findMapItems)
        {
            items = FindObjectsOfType<bl_MiniMapItem>();

        }
        foreach (var item in items)
        {
            float alpha;
            if (value)
            {
                alpha = 1;

            }
            else
            {
                alpha = 0;

            }
            if (item.cacheItem != null)
            {
                Color c = item.cacheItem.GetComponent<Image>().color;
                item.cacheItem.GetComponent<Image>().color = new Color(c.r, c.g, c.b, alpha);

            }
        }
    }
    /// <summary>
    /// Logs at most one tier event per call, the highest one reached: 25,000 logs only 16, and
    /// 9,999 logs none. It runs on every money change, so a reached tier is logged again on each
    /// later update.
    /// </summary>
    void UpdateMoney()
    {
        if (totalMoney >= 30000)
        {
            SendEvent(17);
        }
        else if (totalMoney >= 20000)
        {
            SendEvent(16);
        }
        else if (totalMoney >= 10000)
        {
            SendEvent(15);
        }
        Singleton<ReferanceManager>.instance.moneyText.GetComponent<Text>().text = totalMoney.ToString();
    }
    void RemoveMapLayerFromCamera()
    {
        if (PlayerPrefs.GetInt("isloadGame") != 1)
        {
            // Clears bit 22 of the player camera's culling mask, so objects on layer 22 stop
            // rendering for that camera. For a mask with all bits set, only bit 22 is removed.
            Singleton<ReferanceManager>.instance.playerCamera.GetComponent<Camera>().cullingMask=Singleton<ReferanceManager>.instance.playerCamera.GetComponent<Camera>().cullingMask  & ~(1 << 22);
        }
    } 
    /// <summary>
    /// Switches from the intro to normal play. It refreshes the money text, turns on the player
    /// model, UI, weapon camera, crosshair and mini-map, and sets the on-foot camera values that
    /// PlayerGetOutFromCar also restores. It then places newCarok at carDrive's position and
    /// rotation and chooses the first instruction from the isShownProgress preference.
    /// </summary>
    void MakeFpsVisibal()
    {
        UpdateMoney();
        Singleton<ReferanceManager>.instance.playerCharactorModel.SetActive(true);
        Singleton<ReferanceManager>.instance.ui.SetActive(true);
      
        Singleton<ReferanceManager>.instance.playerCamera.GetComponent<Camera>().farClipPlane = 150;
        Singleton<ReferanceManager>.instance.playerCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
        Singleton<ReferanceManager>.instance.WeaponCamera.GetComponent<Camera>().enabled = true;
        Singleton<ReferanceManager>.instance.crossHair.GetComponent<Image>().enabled = true;
        Singleton<ReferanceManager>.instance.CarDoor.GetComponent<Door>().PickUpItem();
        Singleton<ReferanceManager>.instance.mniMap.GetComponent<CanvasGroup>().alpha = 1f;
        Singleton<ReferanceManager>.instance.newCarok.transform.position = Singleton<ReferanceManager>.instance.carDrive.transform.position;
        Singleton<ReferanceManager>.instance.newCarok.transform.rotation = Singleton<ReferanceManager>.instance.carDrive.transform.rotation;
        Singleton<ReferanceManager>.instance.newCarok.SetActive(true);

        if (PlayerPrefs.GetInt("isShownProgress") == 1)
        {

            ShowInstruction(6);
        }
        else
        {
            ShowInstruction(1);
        }
        ToggleMapIcons(true);
        // When IshouseBaught is already true here, it repeats what BuyBtnPannel does: it hides the
        // banner and tags every Door under PlayerHouse as "Usable".
        if (IshouseBaught)
        {
            Singleton<ReferanceManager>.instance.HouseBuyBanner.SetActive(false);
            Door[] d = Singleton<ReferanceManager>.instance.PlayerHouse.transform.GetComponentsInChildren<Door>();
            for(int i = 0; i < d.Length; i++)
            {
                d[i].transform.tag="Usable";
            }
        }

        Singleton<StealManager>.instance.CheckBagFilling();
    }
    /// <summary>
    /// A chase that is running while the player drives ends once the deadline passes. Entering the
    /// car at 100 s ends the chase at 130 s if the player is still inside.
    /// </summary>
    private void Update()
    {
        if (isPoliceFollowing && isPlayerInCar)
        {
            if(policeSoundOfTime <= Time.time)
            {
                OffPoliceSound();
            }
        }
    }


    private void LateUpdate()
    {

        // Sends the walker's speed to the arms animator's "playerSpeed" parameter each frame, but
        // only while the arms are active.
        if (playerArmsAnimator.gameObject.activeSelf)
        {
            playerArmsAnimator.SetFloat("playerSpeed", playerRigidBodyWalker.speed);
        }

        // Keeps the floating item label turned toward the player while ToggleTextOnObject has it
        // marked visible.
        if (isObjectInfoTextVisibal)
        {
            Singleton<ReferanceManager>.instance.objectInfoText.transform.LookAt(Singleton<ReferanceManager>.instance.FPSplayer.transform);
        }

    }
    /// <summary>
    /// Keeps PickUpBtnState the same as the pick-up button's visibility.
    /// </summary>
    public void TogglePickUpRecticle(bool value)
    {
        PickUpBtnState = value;
        referanceManager.PickUpBtn.SetActive(value);
    }
    public void Massage()
    {
        print("dropFirst");
    }
    /// <summary>
    /// Holding the car box blocks weapon selection and shows message 28. If a weapon is already
    /// held, selection first resets to index 0. A different index then switches weapons, and index
    /// 0 turns the flashlight on after 0.5 s. The same index puts the weapon away and brings the
    /// hands back after 0.5 s. Every path schedules checkHandsPosition one second later.
    /// </summary>
    public void SelectWeapon(int i)
    {
        if (Singleton<StealManager>.instance.isPlayerHoldCarBox)
        {
            ShowInstruction(28);
            return;
        }
      
        isPlayerHaveCrowbar = false;
        if (isWeaponHold)
        {
            Singleton<ReferanceManager>.instance.playerWeapon.GetComponent<PlayerWeapons>().selectWeaponLocal(0);
            if (weaponNumber != i)
            {

                if (i == 0)
                {


                    Invoke("selectFlashLight", 0.5f);


                }
                else
                {

                    // Any nonzero index counts as holding the crowbar.
                    isPlayerHaveCrowbar = true;
                    Singleton<ReferanceManager>.instance.playerWeapon.GetComponent<PlayerWeapons>().selectWeaponLocal(i);


                }
            }
            else
            {
                isWeaponHold = false;
                Invoke("ShowHands", 0.5f);
            }

        }
        else
        {
            // An item shown in the player's hands is dropped before the weapon comes out.
            if (!referanceManager.stealManager.isShownItemPlaceEmpty)
            {

                Singleton<ReferanceManager>.instance.stealManager.DropItemWithCrowbarbtn();

            }
            Singleton<ReferanceManager>.instance.playerWeapon.GetComponent<PlayerWeapons>().selectWeaponLocal(i);
            isPlayerHaveCrowbar = true;
            if (i == 0)
            {


                Invoke("selectFlashLight", 0.5f);
                isPlayerHaveCrowbar = false;


            }
            Singleton<ReferanceManager>.Instance.playerArms.SetActive(false);
            isWeaponHold = true;
        }
        weaponNumber= i;
        Invoke("checkHandsPosition", 1f);
    }
    void ShowHands()
    {
        Singleton<ReferanceManager>.Instance.playerArms.SetActive(true);
    }
    /// <summary>
    /// Runs one second after each selection and makes the arms' visibility match isWeaponHold in
    /// the end. It also resets their local rotation when it shows them.
    /// </summary>
    void checkHandsPosition()
    {
        if (isWeaponHold)
        {
            Singleton<ReferanceManager>.Instance.playerArms.SetActive(false);
        }
        else
        {
            Singleton<ReferanceManager>.Instance.playerArms.SetActive(true);
            Singleton<ReferanceManager>.Instance.playerArms.transform.localRotation = Quaternion.Euler(0,0,0);
        }
    }
    /// <summary>
    /// Turns on the second child of playerWeaponsParent when index 0 is chosen.
    /// </summary>
    void selectFlashLight()
    {

        Singleton<ReferanceManager>.instance.playerWeaponsParent.transform.GetChild(1).gameObject.SetActive(true);

    }
    /// <summary>
    /// Moves the label to the point on the target's BoxCollider bounds nearest to where the label
    /// is now and writes "name\n$price" from its StealableItem. Targets without a BoxCollider show
    /// nothing, but the visible flag is still set from value.
    /// </summary>
    public void ToggleTextOnObject(GameObject Object, bool value)
    {
        if (value)
        {
            if (Object.GetComponent<BoxCollider>())
            {
                Vector3 closetPoint = Object.GetComponent<BoxCollider>().bounds.ClosestPoint(Singleton<ReferanceManager>.Instance.objectInfoText.transform.position);
                Singleton<ReferanceManager>.Instance.objectInfoText.transform.position = closetPoint;
                Singleton<ReferanceManager>.Instance.objectInfoText.GetComponent<TextMeshPro>().text = Object.GetComponent<StealableItem>().ItemName + "\n$" + Object.GetComponent<StealableItem>().price;
                Singleton<ReferanceManager>.Instance.objectInfoText.SetActive(true);
            }
        }
        else if(Singleton<ReferanceManager>.Instance != null && Singleton<ReferanceManager>.Instance.objectInfoText != null)
        {
            Singleton<ReferanceManager>.Instance.objectInfoText.SetActive(false);
        }

        isObjectInfoTextVisibal = value;
    }
    /// <summary>
    /// IsGameOver is set before anything else can call ShowInstruction. From then on,
    /// ShowInstruction only hides the panel, so no message appears over the game-over panel.
    /// </summary>
    public void ShowGameOverPannel()
    {
        adManager.Instance.ShowAd();
        adManager.Instance.LoadAd(true);
        hileInstrucetionpanel();
        isPlayerAlive = false;
        IsGameOver = true;
        CallTogglePause(true);
        Singleton<ReferanceManager>.instance.playerControles.SetActive(false);
        Singleton<ReferanceManager>.instance.minimapParent.SetActive(false);
        Singleton<ReferanceManager>.instance.crossHair.GetComponent<Image>().enabled = false;
        Singleton<ReferanceManager>.instance.gameOverPannel.SetActive(true);
    }

    /// <summary>
    /// Checks in this order: in the car gives message 1, an item in hand gives 8, carrying a bag
    /// asks StealManager to report how full it is, and otherwise message 19.
    /// </summary>
    public void onInfoBtnClick()
    {
        if (isPlayerInCar)
        {
            ShowInstruction(1);
        }
        else if (!Singleton<StealManager>.instance.isShownItemPlaceEmpty)
        {
            ShowInstruction(8);


        }
        else if (Singleton<StealManager>.instance.isPlayerHaveBag)
        {
            Singleton<StealManager>.instance.CheckAllFilling(false);
        }
        else
        {
            ShowInstruction(19);
        }
    }
    /// <summary>
    /// Always hides the panel first, even after game over. Ids 3, 4 and 10 stop after that hide, so
    /// the panel is cleared and currentInstruction keeps its old value. Ids with no case, such as 0
    /// or 31, show "Let's do fun stuff!". Each shown message restarts the eight-second auto hide.
    /// </summary>
    public void ShowInstruction(int i)
    {
        hileInstrucetionpanel();
        if (IsGameOver)
        {
            return;
        }

        CancelInvoke("hileInstrucetionpanel");
        string s= "default";
        switch (i)
        {
          

            case 1:
                s = "Rob Super Market and shops, marked as green on the map.";
                break;
            case 2:
                s = "Steal items and collect cash.";
                break;
            case 3:
                return;
            case 4:
                return;
            case 5:
                s = "Hold to unlock the door.";

                break;
            case 6:
                s = "Come On, Steal more items and cash to unlock new tools.";
                break;
            case 7:
                s = "Your bag is full. Drop it on empty seat in your car and pick another empty bag.";
                break;
            case 8:
                s = "Put it in your car trunk Or drop it anywhere if you don't want to steal it.";

                break;
            case 9:
                s = "Sell items in Pawn Shop marked as yellow $ on map.";
                break;

            case 10:
                return;
            case 11:
                s = "Close the car trunk.";
                break;
            case 12:
                s = "Put item in the trunk or drop Before get in the car .";
                break;
            case 13:
                s = "pedestrian caught you red-handedly.";
                break;
            case 14:
                s = "You can put maximum 4 itms in car trunk at a time.";
                break;
            case 15:
                s = "Buy this house for $50,000.";
                break;
            case 16:
                s = "Police is wandering around. Be careful and quite.";
                break;
            case 17:
                s = "Break the glass to enter in shop.";
                break;
            case 18:
                s = "Put item in the trunk or drop before Pick or Drop up the Bag.";
                break;
            case 19:
                s = "Pick the bag from car to steal things.";
                break;
            case 20:
                s = "Drop your existing bag on empty seat in the car and pick empty one.";
                break;
            case 21:
                s = "You don't have something to drop.";
                break;
            case 22:
                s = "Sell items in your bag in the pawn shop.";
                break;
            case 23:
                s = "Sell items in your bag in the pawnshop first. Then pick an empty bag to steal more items.";
                break;
            case 24:
                s = "You can't drop items in the pawn shop.";
                break;
            case 25:
                s = "Bag is Empty.";
                break;
            case 26:
                s = "Pick the bag first to move items from the box.";
                break;
            case 27:
                s = "You need a hacking device to unlock the garage gate.";
                break;
            case 28:
                s = "Place Box in the car to select the weapon.";
                break;
            case 29:
                s = "Place Box in the car to pick Large items.";
                break;
            case 30:
                s = "Pick your storage box, bags and trunk items from your old car. And place everything in your new car.";
                break;

            default:
                s = "Let's do fun stuff!";
                break;
        }
        // Saved for showLocalInc, which shows the message again after an ad countdown.
        currentInstruction = i;
        isInsutructionShowing = true;
        Singleton<ReferanceManager>.instance.InstructionPannel.transform.GetChild(0).GetComponent<Text>().text = s;
        Singleton<ReferanceManager>.instance.InstructionPannel.SetActive(true);
        Invoke("hileInstrucetionpanel", 8f);

    }

    /// <summary>
    /// Also clears isInsutructionShowing, which startTimer reads to decide whether to keep the
    /// panel open during an alarm.
    /// </summary>
    private void hileInstrucetionpanel()
    {
        Singleton<ReferanceManager>.instance.InstructionPannel.SetActive(false);
        isInsutructionShowing = false;
    }

    /// <summary>
    /// The amount is added to both the lifetime total and the cash since the last chase. A negative
    /// amount reduces both.
    /// </summary>
    public void AddCash(int amount)
    {
        totalMoney += amount;
        UpdateMoney();
        currentCash += amount;
    }

    public void PauseBtnClick()
    {
        // Also stops Invoke calls and WaitForSeconds-based coroutines, because both run on scaled
        // time.
        Time.timeScale = 0;
    }
    public void ResumeBtnClick()
    {
        Time.timeScale = 1;
    }
    public void ReStartbtnClick()
    {
        // timeScale is global and stays as it is across scene loads, so it is reset before
        // reloading. isloadGame 0 makes the reloaded scene start as a fresh game.
        Time.timeScale = 1;
        PlayerPrefs.SetInt("isloadGame",0);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void HomebtnClick()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Sets the chase to end 30 s from now and hands control and the follow camera to this car. It
    /// hides the walking controls and the FPS player, moves the only active audio listener to the
    /// drive camera, and points the mini-map at the car, whose own icon goes transparent.
    /// PlayerGetOutFromCar undoes these steps and needs CurrentDrivenCar to be set here.
    /// </summary>
    public void PlayerGetInTheCar(RCC_CarControllerV3 CurrentCar)
    {
        policeSoundOfTime = Time.time + 30;
        isPlayerInCar = true;
        CurrentDrivenCar = CurrentCar;
        CurrentDrivenCar.canControl = true;
        Singleton<ReferanceManager>.instance.ThirdPersonViewCam.GetComponent<RCC_Camera>().SetPlayerCar(CurrentDrivenCar.gameObject);
        Singleton<ReferanceManager>.instance.playerControles.SetActive(false);
        carAssories ca = CurrentDrivenCar.transform.GetComponentInChildren<carAssories>();
        ca.MakeTheDoorClose();
        ca.player.SetActive(true);      
        Singleton<ReferanceManager>.instance.CarControles.SetActive(true);
        Singleton<ReferanceManager>.instance.crossHair.GetComponent<Image>().enabled = false;
        Singleton<ReferanceManager>.instance.CarOutButton.SetActive(true);
        CurrentDrivenCar.transform.GetComponentInChildren<bl_MiniMapItem>().cacheItem.GetComponent<Image>().color =new Color(1,1,1,0);
        Singleton<ReferanceManager>.instance.ThirdPersonViewCam.SetActive(true);
        Singleton<ReferanceManager>.instance.minimapParent.transform.GetChild(0).GetComponent<bl_MiniMap>().SetTarget(CurrentDrivenCar.gameObject);
        Singleton<ReferanceManager>.instance.FPSplayer.SetActive(false);
        Singleton<ReferanceManager>.instance.WeaponCamera.GetComponent<Camera>().enabled = false;
        Singleton<ReferanceManager>.instance.infoPanelCamera.GetComponent<Camera>().enabled = false;
        // A 0.23 far plane with a solid colour clear makes the FPS camera draw almost nothing
        // while the third-person camera is used.
        Singleton<ReferanceManager>.instance.FPSCam.farClipPlane = 0.23f;
        Singleton<ReferanceManager>.instance.FPSCam.clearFlags = CameraClearFlags.SolidColor;
        Singleton<ReferanceManager>.instance.FPSCam.GetComponent<AudioListener>().enabled = false;
        Singleton<ReferanceManager>.instance.DriveCarCam.GetComponent<AudioListener>().enabled = true;
      // Parenting the FPS player to the car carries it along, so on exit the player stands where
      // the car stopped.
      Singleton<ReferanceManager>.instance.FPSplayer.transform.SetParent(CurrentDrivenCar.transform);
        CurrentDrivenCar.KillOrStartEngine(true);
        if (isPoliceFollowing)
        {

            ShowInstruction(9);

        }
        // When both messages apply, ShowInstruction(30) hides message 9 at once, so only 30 is
        // seen.
        if (!ca.isWeMoveSomeThing())
        {
            ShowInstruction(30);
        }
        CheckToSendNewCarEvent(CurrentDrivenCar.name);
    }
    /// <summary>
    /// Reverses PlayerGetInTheCar step by step. The FPS player is reparented to the car's parent,
    /// and the mini-map target, icon alpha, cameras and audio listener return to their walking
    /// settings.
    /// </summary>
    public void PlayerGetOutFromCar()
    {
        isPlayerInCar = false;
        CurrentDrivenCar.canControl = false;
        CurrentDrivenCar.KillOrStartEngine(false);
        carAssories ca = CurrentDrivenCar.transform.GetComponentInChildren<carAssories>();
        Singleton<ReferanceManager>.instance.ThirdPersonViewCam.SetActive(false);
        Singleton<ReferanceManager>.instance.playerControles.SetActive(true);
        Singleton<ReferanceManager>.instance.CarControles.SetActive(false);
       Singleton<ReferanceManager>.instance.crossHair.GetComponent<Image>().enabled = true;
        Singleton<ReferanceManager>.instance.CarOutButton.SetActive(false);
        ca.player.SetActive(false);
        ca.OpenFirstDoor();
        Singleton<ReferanceManager>.instance.FPSplayer.transform.SetParent(CurrentDrivenCar.transform.parent);
        CurrentDrivenCar.transform.GetComponentInChildren<bl_MiniMapItem>().cacheItem.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        Singleton<ReferanceManager>.instance.FPSplayer.SetActive(true);
        Singleton<ReferanceManager>.instance.WeaponCamera.GetComponent<Camera>().enabled = true;
        Singleton<ReferanceManager>.instance.FPSCam.farClipPlane = 150;
        Singleton<ReferanceManager>.instance.FPSCam.clearFlags = CameraClearFlags.Skybox;
        Singleton<ReferanceManager>.instance.FPSCam.GetComponent<AudioListener>().enabled = true;
        Singleton<ReferanceManager>.instance.DriveCarCam.GetComponent<AudioListener>().enabled = false;
        Singleton<ReferanceManager>.instance.minimapParent.transform.GetChild(0).GetComponent<bl_MiniMap>().SetTarget(Singleton<ReferanceManager>.instance.FPSplayer);
    }

    /// <summary>
    /// Ends a chase. It stops the siren, hides the policeman's map icon when it exists, resets
    /// currentCash and deactivates the policeman. Deactivating him is what lets a later CallTheCop
    /// start a new chase, since that call checks activeSelf.
    /// </summary>
    void OffPoliceSound()
    {

        isPoliceFollowing = false;
        Singleton<ReferanceManager>.instance.policeSound.Stop();
        if (Singleton<ReferanceManager>.instance.policeMan.GetComponent<bl_MiniMapItem>().cacheItem != null)
        {
            Singleton<ReferanceManager>.instance.policeMan.GetComponent<bl_MiniMapItem>().cacheItem.GetComponent<Image>().color = new Color(1, 0, 0, 0);
        }
        currentCash = 0;
        Singleton<ReferanceManager>.instance.policeMan.SetActive(false);
        ShowInstruction(6);

    }

    /// <summary>
    /// CurrentDoor must be set before the lock button is pressed. Pressing starts the door opening
    /// and releasing ends it.
    /// </summary>
    public void OnPointerDownForLOckOpen()
    {
        CurrentDoor.GetComponent<Door>().StartOpenDoor();
    }
    public void OnPointerUpForLOckOpen()
    {
        CurrentDoor.GetComponent<Door>().EndOpenDoor();
    }
    /// <summary>
    /// For a pedestrian call, police are dispatched after a random 10 to 20 s, but only when the
    /// policeman is not already active, and both police cars are flagged. The player's distance
    /// from pos is tracked in every case.
    /// </summary>
    public void CallTheCop(Vector3 pos,bool iscalbyPedestrains = true,bool isKilled=false)
    {
        if (iscalbyPedestrains)
        {
            if (!Singleton<ReferanceManager>.instance.policeMan.activeSelf)
            {
                StartCoroutine(startPolice(pos, UnityEngine.Random.Range(10f, 20f)));

            }
            Singleton<ReferanceManager>.Instance.PoliceCar.GetComponent<PoliceCar>().isPadistarianKilled = true;
            Singleton<ReferanceManager>.Instance.PoliceCar2.GetComponent<PoliceCar>().isPadistarianKilled = true;
        }
        else
        {
            StartCoroutine(checkPlayerIsNear(pos));
        }
        StartCoroutine(checkPlayerIsNear(pos));
       
    }
    /// <summary>
    /// Checks once per second and keeps isPlayerNearThedeadBody true while the player is within 175
    /// units of pos. It clears the flag once the player moves beyond that range.
    /// </summary>
    IEnumerator checkPlayerIsNear(Vector3 pos)
    {
        while (Vector3.Distance(Singleton<ReferanceManager>.instance.FPSplayer.transform.position, pos) <= 175)
        {
            isPlayerNearThedeadBody = true;
            yield return new WaitForSeconds(1);
        }
        isPlayerNearThedeadBody = false;
    }
    /// <summary>
    /// After the wait, sets the chase flag and places the policeman at policeCarDestination,
    /// looking toward pos. It then gives both police cars the crime position and calls
    /// FollowPlayer(false) on each.
    /// </summary>
    IEnumerator startPolice(Vector3 pos,float wait)
    {
        yield return new WaitForSeconds(wait);
        isPoliceFollowing = true;
        Singleton<ReferanceManager>.instance.policeMan.transform.position = Singleton<ReferanceManager>.instance.policeCarDestination.transform.position;
        Singleton<ReferanceManager>.instance.policeMan.GetComponent<PoliceMan>().lookUpPos = pos;
        Singleton<ReferanceManager>.Instance.PoliceCar.GetComponent<PoliceCar>().CrimePos = pos;
        Singleton<ReferanceManager>.Instance.PoliceCar.GetComponent<PoliceCar>().FollowPlayer(false);
        Singleton<ReferanceManager>.Instance.PoliceCar2.GetComponent<PoliceCar>().CrimePos = pos;
        Singleton<ReferanceManager>.Instance.PoliceCar2.GetComponent<PoliceCar>().FollowPlayer(false);
    }

    public void SendPoliceCallForMarkeet(Vector3 position,int TotalTime)
    {
      
        if (isalarmRunning) {

            if (lastSendTimeForAlarmTimmer == TotalTime) {

                return;
            }
            StopCoroutine(coroutine);

        }
        lastSendTimeForAlarmTimmer = TotalTime;
       

        // Police travel time is the distance to the nearer car divided by that car's agent speed.
        // For example, 300 units at speed 15 gives 20 s.
        float timer;
        float distanceToPoliceCar = Vector3.Distance(position, Singleton<ReferanceManager>.Instance.PoliceCar.transform.position);
        float distanceToPoliceCar2 = Vector3.Distance(position, Singleton<ReferanceManager>.Instance.PoliceCar2.transform.position);
        // A tie in distance falls to the else branch, which uses PoliceCar's speed.
        if (distanceToPoliceCar > distanceToPoliceCar2)
        {
           
            timer = (distanceToPoliceCar2 / Singleton<ReferanceManager>.Instance.PoliceCar2.GetComponent<NavMeshAgent>().speed);

        }
        else
        {
          
            timer = (distanceToPoliceCar / Singleton<ReferanceManager>.Instance.PoliceCar.GetComponent<NavMeshAgent>().speed);

        }
        coroutine = startTimer(timer,position,TotalTime);
        StartCoroutine(coroutine);

    }
    /// <summary>
    /// t is the number of seconds before police are sent, so they arrive as the countdown ends. For
    /// totalTime 60 and policeWait 20, t starts at 40, reaches 0 on the tick where i is 20, and
    /// police are sent with 20 s left. If policeWait is at least totalTime, they are sent on the
    /// first tick.
    /// </summary>
    IEnumerator startTimer(float policeWait,Vector3 pos,int totalTime)
    {
        float t = totalTime - policeWait;
        isalarmRunning = true;     
        Singleton<ReferanceManager>.instance.Alarm.Play();
        Singleton<ReferanceManager>.instance.InstructionPannel.SetActive(true);
        int alarmtimer = 0;
        for (int i = totalTime; i > 0; i--)
        {
            // The countdown text appears only while a suspected player is in range of the garage
            // or the supermarket. Otherwise the panel is hidden, unless an instruction message is
            // showing.
            if ((isPlayerInRangeOfGarage && isPlayerSuspectForGarage)||(isPlayerInRangeOfSupperMarkeet && isPlayerSuspectForSuperMarkeet))
            {
                Singleton<ReferanceManager>.instance.InstructionPannel.transform.GetChild(0).GetComponent<Text>().text = "Police will arive in " + i + " sec.";
                if (!Singleton<ReferanceManager>.instance.InstructionPannel.activeSelf)
                {
                    Singleton<ReferanceManager>.instance.InstructionPannel.SetActive(true);
                }
            }
            else
            {
                Singleton<ReferanceManager>.instance.InstructionPannel.SetActive(false);
            }
                 if (isInsutructionShowing)
            {
                Singleton<ReferanceManager>.instance.InstructionPannel.SetActive(true);
            }
            // While more than 31 s remain, the alarm object is switched on or off every 15 ticks.
            // For totalTime 60 that happens at i = 60 and i = 45.
            if(alarmtimer%15==0 && i > 31)
            {
                Singleton<ReferanceManager>.instance.Alarm.gameObject.SetActive(!Singleton<ReferanceManager>.instance.Alarm.gameObject.activeSelf);
            }
            // In the last 30 seconds the alarm is forced on and replayed on every tick, and the
            // light turns on if the player is in range of the supermarket.
            if (i < 31)
            {
                if (isPlayerInRangeOfSupperMarkeet)
                {
                    canPlayLightanimation = true;
                    PlayLightAnimation(true);
                }
                Singleton<ReferanceManager>.instance.Alarm.gameObject.SetActive(true);
                Singleton<ReferanceManager>.instance.Alarm.Play();
            }

            if (t < 1)
            {
               StartCoroutine(startPolice(pos, 0.1f));
                // Setting t to 799 keeps police from being sent again in the same countdown unless
                // about 800 more ticks remain.
                t = 799;
            }
            t--;
            alarmtimer++;
            yield return new WaitForSeconds(1);
        }
        // When the countdown ends, the panel, alarm and light are turned off and both suspect
        // flags are cleared, so a new alarm needs a new suspicion.
        Singleton<ReferanceManager>.instance.InstructionPannel.SetActive(false);
        Singleton<ReferanceManager>.instance.Alarm.Stop();
        isalarmRunning = false;
        PlayLightAnimation(false);
        isPlayerSuspectForSuperMarkeet = false;
        isPlayerSuspectForGarage = false;
    }

    public void PlayLightAnimation(bool value)
    {
        // Turning the light on needs both canPlayLightanimation and isPlayerInMarkeet. Turning it
        // off always goes through.
        if ((canPlayLightanimation && isPlayerInMarkeet) || !value)
        {
            Singleton<ReferanceManager>.instance.camLigt.SetActive(value);
        }
    }

    /// <summary>
    /// Brings back the controls that match the current mode, then removes the inventory buttons
    /// shown on the progress panel.
    /// </summary>
    public void ProgressPannelOkBtnClick()
    {
        if (isPlayerInCar)
        {
            Singleton<ReferanceManager>.instance.CarControles.SetActive(true);
            Singleton<ReferanceManager>.instance.playerControles.SetActive(false);
           
        }else
        {
            Singleton<ReferanceManager>.instance.CarControles.SetActive(false);
            Singleton<ReferanceManager>.instance.playerControles.SetActive(true);
        }
        Singleton<StealManager>.instance.DeleteChilds(Singleton<ReferanceManager>.instance.inventoryButtonParent.transform);
    }
    public void ShowBuyHouseBtn(bool value)
    {
        Singleton<ReferanceManager>.instance.HouseBuyBtn.SetActive(value);
    }
    /// <summary>
    /// Costs 50,000. A purchase deducts the price, refreshes the money text (which can log a tier
    /// event), tags the house doors "Usable", logs event 19 and hides the buy button. The info
    /// panel is shown whether or not the purchase succeeds.
    /// </summary>
    public void BuyBtnPannel()
    {
        if (totalMoney >= 50000) 
        {
            Singleton<ReferanceManager>.instance.HouseInfo.GetComponentInChildren<Text>().text = "You Bought The House"; 
            Singleton<ReferanceManager>.instance.HouseBuyBanner.SetActive(false);
            IshouseBaught = true;
            totalMoney -= 50000;
            UpdateMoney();
            Door[] d = Singleton<ReferanceManager>.instance.PlayerHouse.transform.GetComponentsInChildren<Door>();
            for (int i = 0; i < d.Length; i++)
            {
                d[i].transform.tag = "Usable";
            }
            SendEvent(19);

            Singleton<ReferanceManager>.instance.HouseBuyBtn.SetActive(false);
        }
        else
        {
            Singleton<ReferanceManager>.instance.HouseInfo.GetComponentInChildren<Text>().text = "insufficient money";
        }
       
        Singleton<ReferanceManager>.instance.HouseInfo.SetActive(true);
    }
    public void PressedCarButtonDown()
    {
        // Records a deadline 3 s ahead and the car's position. For example, a press at 10 s
        // released at 13.5 s with under 5 units of movement resets the car.
        timeToPressCarButton =Time.time + 3;
        carPos = CurrentDrivenCar.transform.position;
    }
    public void PressedCarButtonUp()
    {
        if ((timeToPressCarButton <= Time.time)&&(Vector3.Distance(carPos,CurrentDrivenCar.transform.position)<5))
        {
            ReSetPos();
        }
    }
    /// <summary>
    /// Picks the nearest of PoliceCar's wander points that is under 1000 units away. If none is
    /// that close, pos stays the car itself and the car is only raised 1 unit where it stands. The
    /// rigidbody is made kinematic for the move and made non-kinematic again afterwards.
    /// </summary>
    void ReSetPos()
    {
        // move the car to the nearest police wander point
        GameObject pos = CurrentDrivenCar.transform.gameObject;
        float curreDis = 1000;
        for (int i = 0; i < Singleton<ReferanceManager>.instance.PoliceCar.GetComponent<PoliceCar>().carWonderPointParent.transform.childCount; i++)
        {
            Transform point = Singleton<ReferanceManager>.instance.PoliceCar.GetComponent<PoliceCar>().carWonderPointParent.transform.GetChild(i);
            float dis = Vector3.Distance(CurrentDrivenCar.transform.position, point.position);
            if (curreDis > dis)
            {
                curreDis = dis;
                pos = point.gameObject;
            }
        }

        CurrentDrivenCar.GetComponent<Rigidbody>().isKinematic = true;
        CurrentDrivenCar.transform.position = new Vector3(pos.transform.position.x,pos.transform.position.y + 1,pos.transform.position.z);
        CurrentDrivenCar.GetComponent<Rigidbody>().isKinematic = false;
    }
   
    /// <summary>
    /// Shows the current ad, then loads the next one.
    /// </summary>
    public void showAd()
    {
        adManager.Instance.ShowAd();
        adManager.Instance.LoadAd(true);
    }

    public void CheckToSendNewCarEvent(string name)
    {
        if (name == "OffroadTruck")
        {
            SendEvent(20);

        }
    }

    /// <summary>
    /// Logs a Firebase Analytics event whose name is the number as text, so 18 becomes "18".
    /// </summary>
    public void SendEvent(int s)
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent(s.ToString());
    }

    /// <summary>
    /// Stores the car slot that DropBag, DropBox, pickBox and pickBag act on, so it must be called
    /// before any of them. canPutItems chooses between the pick panel and the drop panel.
    /// </summary>
    public void CurrentActionOnCar(GameObject obj,bool canPutItems)
    {
        currentActionObject = obj;
        if (canPutItems)
        {
            Singleton<ReferanceManager>.instance.pickPannel.SetActive(true);

        }
        else
        {
            Singleton<ReferanceManager>.instance.DropPannel.SetActive(true);
        }
    }

    /// <summary>
    /// Child 0 of the slot is the bag visual. The bag's number is copied into the slot here and
    /// copied back by pickBag, so each bag keeps its number while it sits in the car.
    /// </summary>
    public void DropBag()
    {
        SendEvent(25);
        
        currentActionObject.transform.GetChild(0).gameObject.SetActive(true);
        currentActionObject.GetComponent<CarBag>().bagNumber = Singleton<StealManager>.Instance.currentBag;
        currentActionObject.GetComponent<CarBag>().changeTextures();
        Singleton<StealManager>.Instance.isPlayerHaveBag = false;
        currentActionObject.GetComponent<AudioSource>().Play();
        currentActionObject.GetComponent<CarBag>().isBag = true;
        currentActionObject.GetComponent<CarBag>().isPlaceEmpty = false;
    }
    /// <summary>
    /// Child 1 of the slot is the box visual. Clearing isPlayerHoldCarBox lets SelectWeapon work
    /// again, and the hands come back after 0.5 s. A slot on the OffroadTruck also logs event 21.
    /// </summary>
    public void DropBox()
    {
        Singleton<ReferanceManager>.instance.playerWeapon.GetComponent<PlayerWeapons>().selectWeaponLocal(0);
        Singleton<ReferanceManager>.instance.handsWithBox.SetActive(false);
        Invoke("ShowHands", 0.5f);
        currentActionObject.transform.GetChild(1).gameObject.SetActive(true);
        Singleton<StealManager>.Instance.isPlayerHoldCarBox = false;
        currentActionObject.GetComponent<AudioSource>().Play();
        currentActionObject.GetComponent<CarBag>().isBag = false;
        currentActionObject.GetComponent<CarBag>().isPlaceEmpty = false;
       
        if (currentActionObject.transform.root.name == "OffroadTruck")
        {
            SendEvent(21);

        }
    }

    /// <summary>
    /// Puts the weapon away, hides the arms and shows the hands holding the box. Setting
    /// isPlayerHoldCarBox stops weapon selection until DropBox runs.
    /// </summary>
    public void pickBox()
    {
        
        Singleton<ReferanceManager>.instance.playerWeapon.GetComponent<PlayerWeapons>().selectWeaponLocal(0);
       Singleton<ReferanceManager>.Instance.playerArms.SetActive(false);
        Singleton<ReferanceManager>.instance.handsWithBox.SetActive(true);
        currentActionObject.transform.GetChild(1).gameObject.SetActive(false);
        Singleton<StealManager>.Instance.isPlayerHoldCarBox = true;
        currentActionObject.GetComponent<AudioSource>().Play();
        currentActionObject.GetComponent<CarBag>().isPlaceEmpty = true;
       
    }
    /// <summary>
    /// Copies the slot's bag number into StealManager and marks the slot empty, undoing what
    /// DropBag did.
    /// </summary>
    public void pickBag()
    {
        SendEvent(24);
        currentActionObject.transform.GetChild(0).gameObject.SetActive(false);
        Singleton<StealManager>.Instance.currentBag = currentActionObject.GetComponent<CarBag>().bagNumber;
        Singleton<StealManager>.Instance.isPlayerHaveBag = true;
        currentActionObject.GetComponent<AudioSource>().Play();
        currentActionObject.GetComponent<CarBag>().isPlaceEmpty = true;
    }
    /// <summary>
    /// Passes the click on to StealManager.StorageBtnClick.
    /// </summary>
    public void PutItemsInBox()
    {
        Singleton<StealManager>.instance.StorageBtnClick();

    }

}
