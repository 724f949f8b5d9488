/*
 * Runs one shooting and coin-pusher game session: it builds the slot, pusher, weapon and arena
 * components, wires their callbacks into handlers here, and keeps the shared player state in
 * Global.UserData in step with what happens on the board. Start sends gui_init, and the
 * gui_init_complete reply runs Init, which builds the components, calls Play and starts the
 * tutorial or normal play. Input reaches Shot, which spends magazine bullets or coins and asks the
 * weapon to fire. Hits, monster deaths, slot results and falling coins or items come back as
 * callbacks that change coins, XP, level, items and skills. Levelling up at the activation level
 * starts a pay flow, and its result either levels the player up or exits the game.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// MonoBehaviour that coordinates the session. It listens on EventManager and registers itself in
/// Awake, so it must exist before any of the events below are sent.
/// </summary>
public class GameManager : MonoBehaviour, IEventListener
{
    private Slot slot;
    private Pusher pusher;
    private Arena arena;
    private Weapon weapon;

    /// <summary>
    /// Time of the last accepted shot, which Shot uses to enforce the Config.RULLET_TIME gap
    /// between shots.
    /// </summary>
    private float lastShotTime;
    /// <summary>
    /// Bullets left in the magazine when continuous shooting is off. It starts at
    /// Config.MAX_BULLET_NUMBER and is refilled by Reload.
    /// </summary>
    private int currentBullet;
    /// <summary>
    /// Reload counter UI. Init replaces it with a component added to the loaded "ui_reload" object.
    /// </summary>
    public ReloadView reloadView;
    /// <summary>
    /// True while a skill started by UseSkill is running. While it is set, Shot fires nothing, and
    /// OverSkill clears it.
    /// </summary>
    private bool useSkill = false;

    /// <summary>
    /// Time of the last magazine shot. Reloading keeps refilling only once this is more than 2
    /// seconds old.
    /// </summary>
    private float lastFireTime;

    /// <summary>
    /// Effect objects shown while a tutorial monster can be shot. MonsterDead destroys them and
    /// clears the list when that monster dies.
    /// </summary>
    IList<GameObject> tutorialEffectList;

    private GameObject slotEffect;
    private SlotEffectView slotEffectView;

    private GameObject itemLost;
    private ItemLostEffectView itemLostView;

    /// <summary>
    /// World point of the right-middle screen edge as seen by the GUI camera. Init sets it, and
    /// ShootRange uses its x to exclude the top-right corner.
    /// </summary>
    private Vector3 rightMiddleVec;

    /// <summary>
    /// Dispatches each event registered in RegisterEvents to a game action. The result is always
    /// false. Payloads are read by cast or parse, so each event must carry the type its case
    /// expects.
    /// </summary>
    bool IEventListener.HandleEvent(IEvent evt)
    {
        switch (evt.GetEventName())
        {
            case "game_continue":
                this.Play();
                break;
            case "game_pause":
                this.Pause();
                break;
            case "game_exit":
                    // Exiting runs as a coroutine because ExitApp waits between the local save and
                    // the upload.
                    StartCoroutine(this.ExitApp());
                break;
            case "gui_init_complete":
                    // Sent in reply to the gui_init event from InitCover, so the game objects are
                    // built only after the GUI exists.
                    Init();
                break;
            case "add_full_push_time":
                    pusher.FullPush();
                break;
            case "add_wall_time":
                    // The payload is turned into text and parsed as a float number of seconds. For
                    // example, a payload of 30 gives 30f.
                    pusher.AddWallTime(float.Parse(evt.GetEventInfo().ToString()));
                break;
            case "add_777_time":
                    slot.Add777Time(float.Parse(evt.GetEventInfo().ToString()));
                break;
            // The Hashtable payload needs "itemid" and "count" keys. The item id chooses between a
            // wall, skill coins and an ordinary pusher item.
            case "create_item":
                Hashtable createInfo = evt.GetEventInfo() as Hashtable;
                int itemId = Convert.ToInt32(createInfo["itemid"]);
                int count = Convert.ToInt32(createInfo["count"]);
                if (itemId == 2014)
                {
                    // Item 2014 always adds the pusher's default wall time, and the count is not
                    // used.
                    pusher.AddWallTime();
                }
                else if (itemId == 8000 || itemId == 8001)
                {
                    // Ids 8000 and 8001 are dropped onto the board as skill coins. When they fall
                    // in, AddCoin counts them as skills.
                    CreateSkillCoin(itemId, count);
                }
                else
                {
                    pusher.CreateItem(itemId, count);
                }
                break;
            // The payload must be a boxed int, or the cast throws.
            case "add_coin":
                    UpdateUserInfo((int)evt.GetEventInfo(), "coin");
                break;
            case "add_item":
                Hashtable addInfo = evt.GetEventInfo() as Hashtable;
                this.AddItem(Convert.ToInt32(addInfo["itemid"]), Convert.ToInt32(addInfo["count"]));
                break;
            case "jackpot_reward":
                MainCameraReset();
                break;
            case "jackpot_coins":
                pusher.RewardCoin((int)evt.GetEventInfo());
                break;
            // In continuous-shooting mode the magazine is not used, so the reload counter is
            // hidden.
            case "set_continuous_shooting":
                if (Global.UserData.continuousShooting)
                {
                    reloadView.gameObject.SetActiveRecursively(false);
                }
                else
                {
                    reloadView.gameObject.SetActiveRecursively(true);
                }
                break;
            case "set_free_shooting":
                weapon.weaponView.Display(Global.UserData.freeShooting);
                break;
            // Nothing to do here: Update reads Global.UserData.holdShooting directly on every
            // frame.
            case "set_hold_shooting":

                break;
            case "use_skill":
                    UseSkill((int)evt.GetEventInfo());
                break;
            // Marks the tutorial as done, starts the belt and regular monster spawning, shows the
            // reload counter with the current bullet count, and saves.
            case "complete_tutorial":
                    Global.UserData.tutorialCompleteStep = Config.TUTORIAL_TOTAL_STEP;
                    arena.beltView.Play();
                    arena.ContinuousMonster();
                    reloadView.gameObject.SetActiveRecursively(true);
                    reloadView.SetValue(currentBullet);
                    SaveData();
                break;
            case "daily_bonus_reward":
                int loginDays = int.Parse(evt.GetEventInfo().ToString());
                // The highest threshold the day count reaches picks the bonus item: 10 or more
                // gives 9004, 7 to 9 gives 9003, 5 to 6 gives 9002, 3 to 4 gives 9001, and
                // anything lower gives 9000. Each item is spawned at the same board position.
                if (loginDays >= 10)
                {
                    pusher.CreateItem(9004, new Vector3(0, 2.5f, -4f), new Vector3(0, 0, 0));
                }
                else if (loginDays >= 7)
                {
                    pusher.CreateItem(9003, new Vector3(0, 2.5f, -4f), new Vector3(0, 0, 0));
                }
                else if (loginDays >= 5)
                {
                    pusher.CreateItem(9002, new Vector3(0, 2.5f, -4f), new Vector3(0, 0, 0));
                }
                else if (loginDays >= 3)
                {
                    pusher.CreateItem(9001, new Vector3(0, 2.5f, -4f), new Vector3(0, 0, 0));
                }
                else
                {
                    pusher.CreateItem(9000, new Vector3(0, 2.5f, -4f), new Vector3(0, 0, 0));
                }
                SaveData();
                break;
            // These three events only need the current board and user data saved.
            case "buy_item_success":
            case "collection":
            case "rate_us":
                    SaveData();
                break;
            // Raises the level by one and runs the same reward sequence as a normal level-up. XP
            // is not reduced.
            case "add_level":
                this.UpdateUserInfo(1, "level");
                this.StartCoroutine(Levelup());
                break;
        }
        // Returning false for every event, handled or not.
        return false;
    }

    /// <summary>
    /// Listeners are registered here, before Start sends gui_init, so the gui_init_complete reply
    /// can reach HandleEvent.
    /// </summary>
    private void Awake()
    {
        this.RegisterEvents();
        // -1 leaves the frame rate at the platform default. The game keeps running while the app
        // is unfocused.
        Application.targetFrameRate = -1;
        Application.runInBackground = true;
    }

    void Start()
    {
        this.InitCover();
        // The list is created here. It is first used by the tutorial after Init, which runs in
        // response to the gui_init event sent just above.
        tutorialEffectList = new List<GameObject>();
        currentBullet = Config.MAX_BULLET_NUMBER;
    }

    /// <summary>
    /// Reads input for each platform. In the editor, mouse and keyboard shortcuts are used. On
    /// Android only the Home key is checked, and it saves. Touch input is read only in the last
    /// branch, on platforms that are neither editor nor Android.
    /// </summary>
    void Update()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            // A fresh click always tries to shoot. Holding the button shoots every frame only when
            // hold shooting is on and the tutorial is finished, and Shot still limits the rate.
            if ((Global.UserData.holdShooting && Input.GetMouseButton(0) && Global.TutorialStep >= Config.TUTORIAL_TOTAL_STEP) || Input.GetMouseButtonDown(0))
            {
                Shot(new Vector3(Input.mousePosition.x,Input.mousePosition.y));
            }
            // Editor-only keys: S saves, V drops five 8000 skill coins, H plays the jackpot camera
            // move, F triggers a full push, and L levels up.
            if (Input.GetKeyDown(KeyCode.S))
            {
                SaveData();
            }
            if (Input.GetKeyDown(KeyCode.V))
            {
                CreateSkillCoin(8000, 5);
            }
            if (Input.GetKeyDown(KeyCode.H))
            {
                StartCoroutine(MainCameraMove());
            }
            if (Input.GetKeyDown(KeyCode.F))
            {
                pusher.FullPush();
            }
            if (Input.GetKeyDown(KeyCode.L))
            {
                UpdateUserInfo(1, "level");
                this.StartCoroutine(Levelup());
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Home))
            {
                SaveData();
            }
        }
        else
        {
            // Only the first touch is used, and it follows the same hold-or-began rule as the
            // mouse branch.
            if (Input.touchCount > 0)
            {
                if ((Global.UserData.holdShooting && Global.TutorialStep >= Config.TUTORIAL_TOTAL_STEP) || Input.touches[0].phase == TouchPhase.Began)
                {
                    Shot(Input.touches[0].position);
                }
            }
        }


    }

    /// <summary>
    /// Turns a screen position into a shot. All four gates must pass: the game is running, the rate
    /// limit has passed, the position is inside ShootRange, and no tutorial tip is showing. During
    /// the tutorial, the weapon fires only when the tutorial allows it. Afterwards, shots need
    /// coins and no running skill, and fall back to the magazine or coin rules below.
    /// </summary>
    private void Shot(Vector2 position)
    {
        // Example of the rate limit: if RULLET_TIME is 0.2 and the last shot was at 10.0, a tap at
        // 10.1 is ignored and a tap at 10.25 passes.
        if (Global.GameState == GameState.State.GameStart && Time.time - Config.RULLET_TIME > lastShotTime && this.ShootRange(position) && Global.tutorialTip == null)
        {
            try
            {
                // A low-coin warning is shown while the balance is between 0 and 49. Any exception
                // from sending it is discarded, so the shot continues either way.
                if (Global.UserData.coin >= 0 && Global.UserData.coin < 50)
                {
                    EventManager.Instance.SendEvent(new GameEvent("no_coin_anim_x", null));
                }
            }
            catch
            {
            }

            // Tutorial shots ignore coins and the magazine, and fire at the exact tap position.
            if (Global.TutorialStep < Config.TUTORIAL_TOTAL_STEP)
            {
                if (Global.TutorialShoot)
                {
                    weapon.Fire(position);
                    lastShotTime = Time.time;
                }
            }
            else
            {
                // The coin cost itself is taken later, in Fire, when the weapon reports the shot.
                if (Global.UserData.coin > 0)
                {
                    if (!useSkill)
                    {
                        if (weapon)
                        {
                            if (!Global.UserData.continuousShooting)
                            {
                                // With an empty magazine nothing fires, but lastShotTime is still
                                // updated below.
                                if (currentBullet > 0)
                                {
                                    currentBullet--;
                                    // Aimed fire needs free shooting and a non-zero position.
                                    // Otherwise the weapon fires in its default direction.
                                    if (Global.UserData.freeShooting && position != Vector2.zero)
                                    {
                                        weapon.Fire(position);
                                    }
                                    else
                                    {
                                        weapon.Fire();
                                    }
                                    lastFireTime = Time.time;
                                    // A reload coroutine is started after every magazine shot that
                                    // leaves the magazine below maximum, so several can be pending
                                    // at once.
                                    this.CheckReload();
                                    reloadView.SetValue(currentBullet);
                                }
                            }
                            else
                            {
                                if (Global.UserData.freeShooting && position != Vector2.zero)
                                {
                                    weapon.Fire(position);
                                }
                                else
                                {
                                    weapon.Fire();
                                }
                            }
                        }
                        else if (pusher != null)
                        {
                            // With no weapon component, a shot drops 5 coins from the pusher
                            // instead.
                            pusher.CreateCoin(5);
                        }
                        lastShotTime = Time.time;
                    }
                }
                else
                {
                    // With no coins, a player at or below MAX_NEWER_HELP_LEVEL gets 50 free coins,
                    // up to MAX_NEWER_HELP_TIMES times. After that only the no-coin animation
                    // event is sent.
                    if (Global.UserData.newerHelp < Config.MAX_NEWER_HELP_TIMES && Global.UserData.level <= Config.MAX_NEWER_HELP_LEVEL)
                    {
                        UpdateUserInfo(50, "coin");
                        Global.UserData.newerHelp++;
                        UnityFactory.Alert("金币用光啦！我们赠送你额外的50个金币！祝你好运！");
                    }
                    else
                    {
                        EventManager.Instance.SendEvent(new GameEvent("no_coin_anim", null));
                    }
                }

            }
        }
        
    }

    /// <summary>
    /// Accepts a tap only when it maps to a world y below 102, is not in the top-right corner (x
    /// within 1 of the right edge and y above 97), and no alert is open.
    /// </summary>
    private bool ShootRange(Vector2 position)
    {
        // The GUI camera converts the screen point, so the thresholds below are in GUI world
        // units.
        Vector3 vec = Global.GUICamera.ScreenToWorldPoint(position);

        if (vec.y - 100f < 2f)
        {
            if (!(vec.x > rightMiddleVec.x - 1f && vec.y > 97f))
            {
                if (!Global.ui_Alert.isUse)
                {
                    return true;
                }
            }
        }
        
        return false;
    }

    /// <summary>
    /// First setup step, run from Start. It adds the manager components and picks up the GUI
    /// camera, then asks the GUI to initialise. Game objects are built later, in Init.
    /// </summary>
    private void InitCover()
    {
        Screen.sleepTimeout = 60;
        Global.GameState = GameState.State.GameInit;
        this.InitManager();
        this.InitGUICamera();
        EventManager.Instance.SendEvent(new GameEvent("gui_init", null));
    }

    /// <summary>
    /// Second setup step, run on gui_init_complete. The order matters: effects and components are
    /// created before Play, the reload view before its value is set, and the GUI camera before
    /// rightMiddleVec is computed.
    /// </summary>
    private void Init()
    {
        slotEffect = Global.loader.Get("slot_effect");
        slotEffectView = slotEffect.GetComponent<SlotEffectView>();
        itemLost = Global.loader.Get("item_lost");
        itemLostView = itemLost.GetComponent<ItemLostEffectView>();

        // The camera and the four components must exist before Play, because Play only starts the
        // components that are present.
        this.InitMainCamera();
        this.InitSlot();
        this.InitPusher();
        this.InitWeapon();
        this.InitArena();

        this.Play();

        EventManager.Instance.SendEvent(new GameEvent("game_start", null));

        // The reload view stays hidden in continuous mode or while the tutorial is unfinished. The
        // complete_tutorial event shows it later.
        reloadView = Global.loader.Get("ui_reload", true).AddComponent<ReloadView>();
        if (Global.UserData.continuousShooting || Global.UserData.tutorialCompleteStep < Config.TUTORIAL_TOTAL_STEP)
        {
            reloadView.gameObject.SetActiveRecursively(false);
        }

        reloadView.SetValue(currentBullet);


        // Resumes the tutorial at the step after the saved one. For example, a saved step of 2
        // starts at step 3.
        if (Global.TutorialStep < Config.TUTORIAL_TOTAL_STEP && arena != null)
        {
            this.StartCoroutine(BeginTutorial(Global.TutorialStep + 1));
        }

        
        rightMiddleVec = Global.GUICamera.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height / 2));

        // Autosaves every 120 seconds, with the first save 120 seconds after Init.
        this.InvokeRepeating("SaveData_Auto", 120, 120);
        // A player who stopped at the activation level with a failed activation is sent back into
        // the pay flow as soon as the game starts.
        if (Global.UserData.level == Yodo1Manager.ActivateLevel && Global.UserData.isActivateFail)
        {
            this.Pay_Activate();

        }
    }

    private void InitManager()
    {
        this.gameObject.AddComponent<GUIManager>();
        this.gameObject.AddComponent<AudioManager>();
        this.gameObject.AddComponent<CheckManager>();
        this.gameObject.AddComponent<NotifyManager>();
    }

    private void InitMainCamera()
    {
        GameObject mainCamera = (GameObject)Instantiate(Resources.Load("Prefab/General/Camera/MainCamera"));
        Global.MainCamera = mainCamera.GetComponent<Camera>();
        // The background is attached to the main camera so it moves with it. It is left out when
        // Yodo1Manager.isCtays is set.
        if (!Yodo1Manager.isCtays)
        {
            GameObject background = (GameObject)Instantiate(Resources.Load("Prefab/General/background"));
            background.transform.parent = mainCamera.transform;
            background.transform.localPosition = new Vector3(0, 0, 19.9f);
            background.transform.localRotation = Quaternion.Euler(Vector3.zero);
            background.AddComponent<BackgroundView>();
            // On Android the background sprite's width and height are each divided by three.
            if (Application.platform == RuntimePlatform.Android)
            {
                background.GetComponent<PackedSprite>().width /= 3;
                background.GetComponent<PackedSprite>().height /= 3;
            }
        }

    }

    private void InitGUICamera()
    {
        Global.GUICamera = this.gameObject.GetComponent<Camera>();
    }

    /// <summary>
    /// Builds the slot from the loaded "slot" object, connects its callbacks to the slot handlers
    /// here, and restores the remaining 777 time from user data.
    /// </summary>
    private void InitSlot()
    {
        GameObject slotObj = Global.loader.Get("slot",true);
        slot = slotObj.AddComponent<Slot>();
        slot.Init();
        slot.startSlotDel += StartSlot;
        slot.stopSlotDel += StopSlot;
        slot.slotOverDel += SlotOver;
        slot.slot777Del += Set777Time;
        slot.Slot777Time = Global.UserData.left777Time;
    }

    /// <summary>
    /// Builds the pusher from the saved board coins, items and wall time before calling Init, so
    /// those values must be set first. Its fall, wall and skill callbacks are connected here.
    /// </summary>
    private void InitPusher()
    {
        GameObject pusherObj = Global.loader.Get("pusher",true);
        pusher = pusherObj.AddComponent<Pusher>();
        pusher.CoinFallDel += AddCoin;
        pusher.itemFallDel += AddItem;
        pusher.wallUpDel += WallUp;
        pusher.wallDel += SetWallTime;
        pusher.skillOverDel += OverSkill;
        pusher.initCoins = Global.UserData.userPusherCoins;
        pusher.initItems = Global.UserData.userPusherItems;
        pusher.initWallTime = Global.UserData.leftWallTime;
        pusher.Init();
        // A level-1 player with no saved coins gets the starting coin layout.
        if (Global.UserData.level == 1 && Global.UserData.userPusherCoins.Count == 0)
        {
            pusher.InitGameCoins();
        }
    }

    private void InitArena()
    {
        GameObject arenaObj = Global.loader.Get("arena", true);
        arena = arenaObj.AddComponent<Arena>();
        arena.Init();
        // Available monsters are passed as the saved comma-separated id string. UnlockMonster
        // updates it when new monsters unlock.
        arena.availableMonster = Global.UserData.unlockMonsters;
        arena.bulletDel += this.OnBulletTriggerEnter;
        arena.monsterDeadDel += this.MonsterDead;
        arena.slotDel += this.OnSlotTriggerEnter;
        arena.attackedDel += MonsterAttacked;
    }

    private void InitWeapon()
    {
        GameObject weaponObj = Global.loader.Get("weapon",true);
        weapon = weaponObj.AddComponent<Weapon>();
        weapon.Init();
        weapon.fireDel +=Fire;
        // Plain assignment, so this replaces any out-of-range handler already attached to the
        // weapon.
        weapon.bulletOutDel = BulletOutRange;
    }

    /// <summary>
    /// Resumes or starts every component that exists, restarts pending slot spins through
    /// StartSlot, and sets the state that Shot requires.
    /// </summary>
    private void Play()
    {

        // These checks use Unity's object test, so a component missing before Init is skipped.
        if (slot)
        {
            slot.Play();
            this.StartSlot();
        }

        if (pusher)
        {
            pusher.Play();
        }

        if (weapon)
        {
            weapon.Play();
        }

        if (arena)
        {
            arena.Play();
        }

        Global.GameState = GameState.State.GameStart;
    }

    /// <summary>
    /// Pauses the same components and sets the pause state, which makes Shot ignore input.
    /// </summary>
    private void Pause()
    {
        if (slot)
        {
            slot.Pause();
        }

        if (pusher)
        {
            pusher.Pause();
        }

        if (weapon)
        {
            weapon.Pause();
        }

        if (arena)
        {
            arena.Pause();
        }

        Global.GameState = GameState.State.GamePause;
    }

    #region Arena

    /// <summary>
    /// Arena callback for a killed monster. At tutorial steps 0, 2 and 4 it clears the tap effects,
    /// moves to the next step and starts the next tutorial part. At any other step it gives the
    /// normal kill rewards. In every case it spills kill coins and opens the slot mouth.
    /// </summary>
    private bool MonsterDead(MonsterModel model)
    {

        // Example: a kill at step 0 sets the step to 1 and runs BeginTutorial(2).
        if (Global.TutorialStep == 0)
        {
            foreach (GameObject effect in tutorialEffectList) {
                Destroy(effect);
            }
            tutorialEffectList.Clear();

            Global.TutorialShoot = false;
            Global.TutorialStep++;
            StartCoroutine(BeginTutorial(Global.TutorialStep + 1));
            if (!Yodo1Manager.isCtays)
            {
                UnityFactory.CreateEffect("tutorial_nice_shot");
            }
        }
        else if (Global.TutorialStep == 2)
        {
            foreach (GameObject effect in tutorialEffectList)
            {
                Destroy(effect);
            }

            tutorialEffectList.Clear();
            Global.TutorialShoot = false;
            Global.TutorialStep++;
            StartCoroutine(BeginTutorial(Global.TutorialStep + 1));
            if (!Yodo1Manager.isCtays)
            {
                UnityFactory.CreateEffect("tutorial_nice_shot");
            }
        }
        else if (Global.TutorialStep == 4)
        {
            foreach (GameObject effect in tutorialEffectList)
            {
                Destroy(effect);
            }

            tutorialEffectList.Clear();
            Global.TutorialShoot = false;
            Global.TutorialStep++;
            StartCoroutine(BeginTutorial(Global.TutorialStep + 1));
            if (!Yodo1Manager.isCtays)
            {
                UnityFactory.CreateEffect("tutorial_nice_shot");
            }
        }
        else
        {
            // Normal kills drop 3 special coins, add the monster's full points, and grant an extra
            // slot spin for slot monsters.
            pusher.RandomCreateSpecialCoin(3);
            Global.UserData.fullPoints += model.FullPoints;
            if (model.IsSlot)
            {
                Global.UserData.leftSlotTimes++;
            }
        }


        //暴出金币
        pusher.CreateSliverCoin(model.KillCoin);

        // Sends the monster's id so listeners can react to the kill.
        EventManager.Instance.SendEvent(new GameEvent("monster_dead",model.Id));
        // Always returns false, because OpenSlotMouse always does.
        return OpenSlotMouse(model);
    }

    private void MonsterAttacked(GameObject monster)
    {
        EventManager.Instance.SendEvent(new GameEvent("monster_attacked", null));
    }

    /// <summary>
    /// Opens the slot's mouth after a kill. The model argument is not used, and the result is
    /// always false.
    /// </summary>
    private bool OpenSlotMouse(MonsterModel model)
    {
        slot.OpenSlotMouse();

        return false;
    }

    /// <summary>
    /// Called when something enters the slot trigger. It closes the mouth and reports that the slot
    /// ate a monster.
    /// </summary>
    private void CloseSlotMouse()
    {
        slot.CloseSlotMouse();
        EventManager.Instance.SendEvent(new GameEvent("slot_eat_monster", null));
    }

    #endregion

    #region slot
    /// <summary>
    /// Spins only when spins are left. The slot effect is opened first unless it is already in use.
    /// </summary>
    private void StartSlot()
    {
        if (Global.UserData.leftSlotTimes > 0)
        {
            if (!slotEffectView.isUse) {
                slotEffectView.Open();
            }
            this.StartSloting();
        }
    }
    /// <summary>
    /// Uses up one stored spin and starts the slot. SlotOver calls this again to chain the next
    /// spin.
    /// </summary>
    private void StartSloting()
    {
        if (Global.UserData.leftSlotTimes > 0){
            slot.SlotBegin();
            Global.UserData.leftSlotTimes--;
            EventManager.Instance.SendEvent(new GameEvent("slot_start", null));
        }
    }


    /// <summary>
    /// Slot callback each time a reel stops. Rewards are checked only when index is 3, and the
    /// result must be three comma-separated symbol ids. For example, "4,4,4" gives SlotReward(4),
    /// while "4,4,2" gives nothing.
    /// </summary>
    private void StopSlot(string result,int index)
    {
        if(index == 3)
        {
            string[] results = result.Split(',');
            if (results[0] == results[1] && results[1] == results[2])
            {
                this.SlotReward(int.Parse(results[0]));
            }
        }
        EventManager.Instance.SendEvent(new GameEvent("slot_stop", null));
    }

    /// <summary>
    /// Gives the reward for a winning symbol. Symbol 1 is the 777 reward. Other symbols use one
    /// weighted roll against the slot's DropList.
    /// </summary>
    private void SlotReward(int slotId)
    {
        if(slotId == 1)
        {
            this.Add777Items();
            // A 777 win with a full bar resets full points to 0 and plays the jackpot camera
            // sequence. Otherwise only the normal 777 effect plays.
            if (Global.UserData.fullPoints >= Config.MAX_FULL)
            {
                Global.UserData.fullPoints = 0;
                this.StartCoroutine(MainCameraMove());
                if (!Yodo1Manager.isCtays)
                {
                    UnityFactory.CreateEffect("slot_777_jackpot");
                }
            }
            else
            {
                if (!Yodo1Manager.isCtays)
                {
                    UnityFactory.CreateEffect("slot_777_normal");
                }
            }
            EventManager.Instance.SendEvent(new GameEvent("slot_777", null));
        }
        else
        {
            // DropList is a '|'-separated list of "itemId,count,chance" entries. Empty entries are
            // skipped.
            SlotModel model = SystemConfig.GetSlotById(slotId);
            string[] lists = model.DropList.Split('|');
            // One random number in the range 0 to 1 is used for the whole list. Each entry's
            // chance is subtracted until one entry's chance exceeds what is left.
            float random = UnityEngine.Random.Range(0f, 1f);
            for (int i = 0; i < lists.Length; i++)
            {
                if (!string.IsNullOrEmpty(lists[i]))
                {
                    string[] rewards = lists[i].Split(',');
                    int itemId = Convert.ToInt32(rewards[0]);
                    int count = Convert.ToInt32(rewards[1]);
                    float percent = float.Parse(rewards[2]);
                    // Example: "1000,10,0.3|3001,1,0.5" with a roll of 0.6. The first entry fails
                    // (0.3 is not above 0.6) and leaves 0.3, then the second wins (0.5 above 0.3),
                    // so item 3001 is created.
                    if (percent > random)
                    {
                        if (itemId == 1000)
                        {
                            pusher.CreateCoin(count);
                            EventManager.Instance.SendEvent(new GameEvent("slot_coins", count));
                        }
                        else if (itemId >= 3000 && itemId <= 3019)
                        {
                            pusher.CreateItem(itemId, count);
                            EventManager.Instance.SendEvent(new GameEvent("slot_item", null));
                        }
                        else if (itemId == 2001)//777
                        {
                            pusher.CreateItem(itemId, count);
                            EventManager.Instance.SendEvent(new GameEvent("slot_item", null));
                        }
                        else if (itemId == 2005)
                        {
                            pusher.CreateItem(itemId, count);
                            EventManager.Instance.SendEvent(new GameEvent("slot_item", null));
                        }
                        else if (itemId >= 2011 && itemId <= 2013)
                        {
                            pusher.CreateItem(itemId, count);
                            EventManager.Instance.SendEvent(new GameEvent("slot_item", null));
                        }
                        else if (itemId == 2014)
                        {
                            pusher.CreateItem(itemId, count);
                            EventManager.Instance.SendEvent(new GameEvent("slot_item", null));
                        }

                        // Only one entry is rewarded per win. If no entry wins, the slot gives
                        // nothing.
                        break;
                    }
                    else
                    {
                        random -= percent;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Slot callback when a spin ends. It returns true if a stored spin was started right away, and
    /// false once none are left.
    /// </summary>
    private bool SlotOver()
    {
        if(Global.UserData.leftSlotTimes > 0)
        {
            this.StartSloting();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Arena callback for a bullet hitting a monster. It drops the monster's HitCoin coins at the
    /// bullet's x and y on a fixed board depth, then lets the weapon handle the bullet.
    /// </summary>
    private void OnBulletTriggerEnter(GameObject bullet, MonsterView monsterView)
    {
        EventManager.Instance.SendEvent(new GameEvent("hit", null));

        for (int i = 0; i < monsterView.monsterModel.MonsterModel.HitCoin; i++)
        {
            pusher.CreateCoin(new Vector3(bullet.transform.position.x,bullet.transform.position.y,-1.25f));
        }

        weapon.OnBulletTriggerMonster(bullet, monsterView.gameObject);

        // A hit resets the current miss streak that BulletOutRange counts up.
        Global.UserData.currentMissBullet = 0;
    }

    private void OnSlotTriggerEnter()
    {
        this.CloseSlotMouse();
    }
    #endregion

    #region player

    /// <summary>
    /// Pusher callback for a coin leaving the board. A win credits the coin by its type, then
    /// checks for a level-up. A loss counts plain single-value coins as lost. Nothing is credited
    /// while a pay flow is open.
    /// </summary>
    private void AddCoin(bool win, CoinView.CoinType type, int value)
    {
        if (Yodo1Manager.is_Pay)
        {
            return;
        }

        if (win)
        {
            // From level 7 on, every won coin also drops 2 special coins.
            if (Global.UserData.level >= 7)
            {
                pusher.RandomCreateSpecialCoin(2);
            }
            // Plain coins add to balance, XP and earned coins. XP coins add XP only, Full coins
            // add full points, and Skill coins add one use of skill 8000 or 8001.
            switch (type)
            {
                case CoinView.CoinType.Coin:
                    this.UpdateUserInfo(value, "coin");
                    this.UpdateUserInfo(value, "xp");
                    this.UpdateUserInfo(value, "earn_coin");
                    break;

                case CoinView.CoinType.XP:
                    this.UpdateUserInfo(value, "xp");
                    break;

                case CoinView.CoinType.Full:
                    Global.UserData.fullPoints += value;
                    break;
                case CoinView.CoinType.Skill:
                    switch (value)
                    {
                        case 8000:
                            Global.UserData.skillSpiderTimes++;
                            break;
                        case 8001:
                            Global.UserData.skillShockTimes++;
                            break;
                    }
                    break;
            }

            // The level's Count is the XP needed to level up. Example: at Count 100 with 105 XP,
            // the level goes up by one and XP drops to 5.
            int maxXp = SystemConfig.GetLevelById(Global.UserData.level).Count;

            if (Global.UserData.xp >= maxXp)
            {
                if (Yodo1Manager.isSlotDebug)
                {
                    StartCoroutine(MainCameraMove());
                }
                // At Yodo1Manager.ActivateLevel, levelling up waits for Pay_Activate to succeed,
                // unless debug mode is on.
                if (Global.UserData.level != Yodo1Manager.ActivateLevel || Yodo1Manager.isDebug)
                {
                    if (Global.UserData.level == 1)
                    {
                        // Leaving level 1 shows the guardrail tutorial tip. While it is set, Shot
                        // refuses input.
                        Global.tutorialTip = UnityFactory.CreateEffect("tutorial_guardrail");
                    }
                    this.UpdateUserInfo(1, "level");
                    this.UpdateUserInfo(-maxXp, "xp");
                    StartCoroutine(Levelup());
                }
                else
                {
                    this.Pay_Activate();
                }
            }
            EventManager.Instance.SendEvent(new GameEvent("got_coin", null));
        }
        else
        {
            // Only lost plain coins worth 1 are counted. Each one drops a special coin and records
            // the loss.
            if (type == CoinView.CoinType.Coin && value == 1)
            {
                pusher.RandomCreateSpecialCoin(1);
                this.UpdateUserInfo(1, "lost_coin");

                EventManager.Instance.SendEvent(new GameEvent("lost_coin", null));
            }
        }


    }

    /// <summary>
    /// Starts the unlock payment. is_Pay blocks coin credit in AddCoin, and isActivateFail is saved
    /// at once, so a restart re-enters this flow from Init.
    /// </summary>
    private void Pay_Activate()
    {
        Yodo1Manager.is_Pay = true;
        Global.UserData.isActivateFail = true;
        WelneTo.Valdedor4GameSmsPay.SetPayCallback(this, new WelneTo.Yodo1Callback.Callback(Continue_To));
        WelneTo.Valdedor4GameSmsPay.Pay(Yodo1Manager.product_unlock);

        CAPI.instance.SaveUserInfo(null, Global.UserData);
    }

    /// <summary>
    /// Payment callback. A result of 0 means success. The player levels up as in AddCoin, the pay
    /// flags are cleared and saved, and an add_coin event sends a bonus that depends on which
    /// Yodo1Manager flag is set. Any other result shows loading and sends game_exit.
    /// </summary>
    private void Continue_To(string message)
    {
        WelneTo.Valdedor4GameSmsPay.IsPaid(message);
        WelneTo.Valdedor4GameSmsPay.PayCallbackParams callBackParm = new WelneTo.Valdedor4GameSmsPay.PayCallbackParams(message);
        if (callBackParm.result == 0)
        {
            int value = SystemConfig.GetLevelById(Global.UserData.level).Count;
            UpdateUserInfo(1, "level");
            UpdateUserInfo(-value, "xp");
            StartCoroutine(Levelup());

            Yodo1Manager.is_Pay = false;
            Global.UserData.isActivateFail = false;
            CAPI.instance.SaveUserInfo(null, Global.UserData);
            if (Yodo1Manager.isCmcc_Valdedor)
            {
                EventManager.Instance.SendEvent(new GameEvent("add_coin", 200));
            }
            else if (Yodo1Manager.isTencent)
            {
                EventManager.Instance.SendEvent(new GameEvent("add_coin", 100));
            }
            else if (Yodo1Manager.isUnicom)
            {
                EventManager.Instance.SendEvent(new GameEvent("add_coin", 80));
            }
        }
        else
        {
            Yodo1Manager.is_Pay = false;
                Global.loading.Show();
                EventManager.Instance.SendEvent(new GameEvent("game_exit", null));
        }
    }

    /// <summary>
    /// Level-up sequence spread over 19 seconds: event at once, wall after 2 seconds, coin reward
    /// at 4, monster unlocks at 9, local save at 14, server upload at 19.
    /// </summary>
    private IEnumerator Levelup()
    {
        EventManager.Instance.SendEvent(new GameEvent("user_level_up", null));
        
        yield return new WaitForSeconds(2f);
        pusher.AddWallTime();
        
        yield return new WaitForSeconds(2f);
        pusher.RewardCoins();
        
        yield return new WaitForSeconds(5f);
        UnlockMonster();

        yield return new WaitForSeconds(5);
        SaveData();

        yield return new WaitForSeconds(5f);
        CAPI.instance.SaveUserInfo(null, Global.UserData);
    }

    /// <summary>
    /// Pusher callback for an item leaving the board. A won item goes to the inventory or is used
    /// at once, by id range. A lost item shows the lost-item effect. Both update the item counters.
    /// </summary>
    private void AddItem(int itemId, bool win)
    {
        if (win)
        {
            // Items 3000 to 3019 are inventory items. If an entry exists, the first one has its
            // count raised. Otherwise a new entry is added.
            if(itemId >= 3000 && itemId <= 3019)
            {
                List<UserItemModel> models = Global.UserData.userItems.Where(item => item.itemId == itemId).ToList();
                if(models.Count >0 && models.Count <99)
                {
                    models[0].count++;
                }
                else
                {
                    Global.UserData.userItems.Add(new UserItemModel(itemId));
                }
            }
            else if (itemId >= 9000 && itemId <= 9004)
            {
                // Bonus boxes 9000 to 9004 open into their configured rewards through the
                // count-based overload below.
                BonusModel model = SystemConfig.GetBonusByItemId(itemId);
                foreach(UserItemModel item in model.Reward){
                    this.AddItem(item.itemId, item.count);
                }
            }
            else if (itemId == 2001)//777
            {
                this.Add777Items();
            }
            else if (itemId == 2005)
            {
                pusher.FullPush();
            }
            else if (itemId >= 2011 && itemId <= 2013)
            {
                // Coin bags turn into coins: 2011 gives 5, 2012 gives 10 and 2013 gives 25.
                int coins = 0;
                switch (itemId)
                {
                    case 2011:
                        coins = 5;
                        break;
                    case 2012:
                        coins = 10;
                        break;
                    case 2013:
                        coins = 25;
                        break;
                }
                pusher.CreateCoin(coins);
            }
            else if (itemId == 2014)
            {
                pusher.AddWallTime();
            }
            //道具统计
            Global.UserData.earnItems++;
            EventManager.Instance.SendEvent(new GameEvent("got_item", itemId));
        }
        else
        {
            if (!itemLostView.isUse)
            {
                itemLostView.Open();
            }
            // Lost items are counted and reported with their id.
            Global.UserData.loseItems++;
            EventManager.Instance.SendEvent(new GameEvent("lose_item", itemId));
        }
    }

    /// <summary>
    /// Adds a number of items directly, used by events and bonus boxes. Skill items and coins
    /// (1000) are added in one step. Other ids repeat the single-item action count times, and any
    /// id no branch matches does nothing.
    /// </summary>
    private void AddItem(int itemId,int counts)
    {
        if (itemId == 8000)
        {
            Global.UserData.skillSpiderTimes += counts;
        }
        else if (itemId == 8001)
        {
            Global.UserData.skillShockTimes += counts;
        }
        else if (itemId == 1000)
        {
            this.UpdateUserInfo(counts, "coin");
        }
        else
        {
            // Example: item 2012 with count 3 drops 3 batches of 10 coins.
            for (int i = 0; i < counts; i++)
            {
                if (itemId >= 3000 && itemId <= 3019)
                {
                    List<UserItemModel> models = Global.UserData.userItems.Where(item => item.itemId == itemId).ToList();
                    if (models.Count > 0 && models.Count < 99)
                    {
                        models[0].count++;
                    }
                    else
                    {
                        Global.UserData.userItems.Add(new UserItemModel(itemId));
                    }
                }
                else if (itemId == 2001)//777
                {
                    this.Add777Items();
                }
                else if (itemId == 2005)
                {
                    pusher.FullPush();
                }
                else if (itemId >= 2011 && itemId <= 2013)
                {
                    int coins = 0;
                    switch (itemId)
                    {
                        case 2011:
                            coins = 5;
                            break;
                        case 2012:
                            coins = 10;
                            break;
                        case 2013:
                            coins = 25;
                            break;
                    }
                    pusher.CreateCoin(coins);
                }
                else if (itemId == 2014)
                {
                    pusher.AddWallTime();
                }

            }
        }
    }

    /// <summary>
    /// A 777 reward drops 4 reward items onto the pusher.
    /// </summary>
    private void Add777Items()
    {
        pusher.RewardItem(4);
    }

    /// <summary>
    /// Unlocks every configured monster whose unlock level the player has reached and who is not
    /// already in the saved list. Each one is announced and may show a popup. The arena's list is
    /// refreshed once if anything changed.
    /// </summary>
    private void UnlockMonster()
    {
        bool anyUnlocked = false;
        foreach (MonsterModel model in SystemConfig.MonsterList)
        {
            if (Global.UserData.level >= model.UnlockLevel && !this.IsMonsterUnlock(model.Id))
            {
                this.AddMonsterToUserData(model.Id);
                EventManager.Instance.SendEvent(new GameEvent("unlock_monster", model.Id));
                if (!Yodo1Manager.isCtays)
                {
                    this.OnMonsterUnlock(model);
                }
                anyUnlocked = true;
            }
        }
        //图鉴是否解锁
        if (anyUnlocked)
        {
            // Pushes the updated comma-separated list back to the arena so the new monsters can
            // spawn.
            arena.availableMonster = Global.UserData.unlockMonsters;
        }
        
    }

    /// <summary>
    /// Shows the codex popup for a newly unlocked monster and pauses the game. Its close callback,
    /// OnCloseMonsterUnlockPop, resumes play.
    /// </summary>
    public void OnMonsterUnlock(MonsterModel model)
    {
        if (!Yodo1Manager.isCtays)
        {
            GameObject monsterCodeXGuiObj = (GameObject)Instantiate(Resources.Load("Prefab/UI/ui_codex_pop"));
            monsterCodeXGuiObj.transform.position = Global.GUICamera.transform.position + new Vector3(0f, 0f, 5f);
            UIPopView monsterPop = monsterCodeXGuiObj.AddComponent<UIPopView>();
            monsterPop.Open();
            monsterPop.isCache = false;
            Global.isMonsterIntroduce = true;
            UICodeXPopView ui_codex = monsterCodeXGuiObj.AddComponent<UICodeXPopView>();
            ui_codex.model = model;
            ui_codex.Init();
            ui_codex.onCloseDel += OnCloseMonsterUnlockPop;
            ui_codex.InvokeToClick();
            this.Pause();
        }
    }

    /// <summary>
    /// Clears the introduction flag and resumes every component through Play.
    /// </summary>
    public void OnCloseMonsterUnlockPop()
    {
        Global.isMonsterIntroduce = false;
        this.Play();

    }

    /// <summary>
    /// Checks for an exact match of the id's text among the comma-separated entries, so 1 does not
    /// match 12. An empty list splits into one empty entry and matches no id.
    /// </summary>
    private bool IsMonsterUnlock(int id)
    {
        string[] hasMonsters = Global.UserData.unlockMonsters.Split(',');
            foreach (string hasMonster in hasMonsters)
            {
                if (id.ToString() == hasMonster)
                {
                    return true;
                }
            }
            return false;
    }

    /// <summary>
    /// Appends the id without a duplicate, and starts the list without a leading comma when it is
    /// empty. The notify event is sent either way.
    /// </summary>
    private void AddMonsterToUserData(int id)
    {
        if (string.IsNullOrEmpty(Global.UserData.unlockMonsters))
        {
            Global.UserData.unlockMonsters = id.ToString();
        }
        else if (!this.IsMonsterUnlock(id))
        {
            Global.UserData.unlockMonsters += "," + id.ToString();
        }
        EventManager.Instance.SendEvent(new GameEvent("notify_monster",id.ToString()));
    }

    /// <summary>
    /// Weapon callback for each fired shot. After the tutorial, each shot costs one coin and adds
    /// to totalBullet. Tutorial shots are free.
    /// </summary>
    private void Fire()
    {
        if (Global.TutorialStep >= Config.TUTORIAL_TOTAL_STEP)
        {
            Global.UserData.totalBullet++;
            UpdateUserInfo(-1, "coin");
        }

        EventManager.Instance.SendEvent(new GameEvent("shot", null));
    }

    /// <summary>
    /// Weapon callback when a bullet leaves range. Misses count only after the tutorial.
    /// </summary>
    private void BulletOutRange()
    {
        if (Global.TutorialStep >= Config.TUTORIAL_TOTAL_STEP)
        {
            Global.UserData.currentMissBullet++;
            Global.UserData.totalMissBullet++;
            EventManager.Instance.SendEvent(new GameEvent("shot_miss", null));
        }
    }

    private void WallUp()
    {
        EventManager.Instance.SendEvent(new GameEvent("wall_up", null));
    }

    /// <summary>
    /// Saves the pusher's remaining wall time as whole seconds. Convert.ToInt32 rounds to the
    /// nearest value, with halves going to even, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    private void SetWallTime(float wallTime)
    {
        Global.UserData.leftWallTime = Convert.ToInt32(wallTime);
    }

    /// <summary>
    /// Saves the slot's remaining 777 time, rounded the same way as the wall time.
    /// </summary>
    private void Set777Time(float time)
    {
        Global.UserData.left777Time = Convert.ToInt32(time);
    }

    #endregion

    #region save & exit
    /// <summary>
    /// Saves the pusher's current coins and items through UnityFactory. It needs a pusher, so it
    /// must not run before Init.
    /// </summary>
    private void SaveData()
    {

        UnityFactory.SaveData(pusher.coins, pusher.items);
    }

    /// <summary>
    /// Repeating autosave. On the first login it also adds the 120-second interval to the
    /// first-play time.
    /// </summary>
    private void SaveData_Auto()
    {
        if (Global.UserData.loginTimes == 1)
        {
            Global.UserData.firstPlayTIme += 120;
        }
        
        SaveData();
    }
    #endregion

    #region userinfo

    /// <summary>
    /// Applies a change to one user stat. Coin, XP and level changes refresh the user info display.
    /// Unknown types are ignored.
    /// </summary>
    private void UpdateUserInfo(int count, string type)
    {
        switch (type)
        {
            case "coin":
                Global.UserData.coin += count;
                EventManager.Instance.SendEvent(new GameEvent("update_user_info", null));
                // The coin animation plays only for gains above 1, so the one-coin shot cost and
                // single coins do not animate.
                if (count > 1)
                {
                    EventManager.Instance.SendEvent(new GameEvent("add_coin_anim", count));
                }

                break;
            case "earn_coin":
                    Global.UserData.earnCoins += count;
                break;
            case "lost_coin":
                    Global.UserData.loseCoins += count;
                break;
            case "xp":
                    Global.UserData.xp += count;
                EventManager.Instance.SendEvent(new GameEvent("update_user_info", null));
                break;
            case "level":
                    Global.UserData.level += count;
                EventManager.Instance.SendEvent(new GameEvent("update_user_info", null));
                break;
        }
    }
    #endregion
    /// <summary>
    /// Jackpot sequence: after 3 seconds the slot opens, then the pull center opens. The main
    /// camera moves to the jackpot view over 2 seconds, the pull light opens, and the mouth closes
    /// 1.5 seconds later. jackpot_reward undoes the camera move through MainCameraReset.
    /// </summary>
    private IEnumerator MainCameraMove()
    {
        yield return new WaitForSeconds(3f);
        slot.slotView.PlayAnimation(SlotView.SlotMonsterState.OpenReward);
        yield return new WaitForSeconds(1f);
        Global.loader.Get("pull_center").GetComponent<PullCenterView>().Open();
        iTween.MoveTo(Global.MainCamera.gameObject,iTween.Hash("position",new Vector3(0,3.4f,-2.1f),"time",2f,"easeType",iTween.EaseType.linear));
        EventManager.Instance.SendEvent(new GameEvent("jackpot_start", null));
        yield return new WaitForSeconds(0.5f);
        Global.loader.Get("pull_light").GetComponent<PullLightView>().Open();
        yield return new WaitForSeconds(1f);
        slot.slotView.PlayAnimation(SlotView.SlotMonsterState.CloseMouse);

        EventManager.Instance.SendEvent(new GameEvent("slot_enter_end", null));
    }

    /// <summary>
    /// Puts the main camera back to its normal play position and returns the slot to idle.
    /// </summary>
    private void MainCameraReset()
    {
        Global.MainCamera.transform.position = new Vector3(0f, 4.21f, -7.44f);
        
        slot.slotView.PlayAnimation(SlotView.SlotMonsterState.Idle);
    }

    /// <summary>
    /// Starts a reload only in magazine mode when the magazine is not full.
    /// </summary>
    private void CheckReload()
    {
        if (!Global.UserData.continuousShooting && currentBullet < Config.MAX_BULLET_NUMBER)
        {
            StartCoroutine(Reloading());
        }
    }

    /// <summary>
    /// Adds one bullet after 4 seconds. Then it keeps adding one every 0.2 seconds while the last
    /// shot is over 2 seconds old and the magazine is not full. Firing again stops the fast refill.
    /// </summary>
    private IEnumerator Reloading()
    {
        yield return new WaitForSeconds(4f);
        this.Reload();
        // Example: with 5 bullets missing and no firing, the magazine is full after about 4.8
        // seconds.
        while (lastFireTime < Time.time-2f && currentBullet < Config.MAX_BULLET_NUMBER)
        {
            yield return new WaitForSeconds(0.2f);
            this.Reload();
        }
    }

    /// <summary>
    /// Adds one bullet up to the maximum and updates the counter.
    /// </summary>
    private void Reload()
    {
        if (currentBullet < Config.MAX_BULLET_NUMBER)
        {
            currentBullet++;
            reloadView.SetValue(currentBullet);
        }
    }

    /// <summary>
    /// Saves locally, waits half a second, uploads user data only when a network is reachable, then
    /// loads scene 0.
    /// </summary>
    private IEnumerator ExitApp()
    {
        this.SaveData();

        yield return new WaitForSeconds(0.5f);

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            CAPI.instance.SaveUserInfo(null, Global.UserData);
        }

        Application.LoadLevel(0);
    }

    #region skill
    private void UseSkill(int id)
    {
        // A skill can be triggered only when none is running; useSkill is set only when the skill
        // starts, and only the pusher's skill-over callback clears it.
        if (!useSkill)
        {
            switch (id)
            {
                case 1:
                    if (Global.UserData.skillSpiderTimes > 0 && pusher.Spider())
                    {
                        Global.UserData.skillSpiderTimes--;
                        useSkill = true;
                    }
                    break;
                case 2:
                    if (Global.UserData.skillShockTimes > 0 && pusher.Shock())
                    {
                        Global.UserData.skillShockTimes--;
                        useSkill = true;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Pusher callback when a skill ends. It unblocks shooting and further skills, whatever the id.
    /// </summary>
    private void OverSkill(int id)
    {
        useSkill = false;
    }

    /// <summary>
    /// Drops skill coins on the pusher. Their id becomes the coin value that AddCoin reads.
    /// </summary>
    private void CreateSkillCoin(int itemId, int count)
    {
        pusher.CreateSpecialCoin(itemId, count);
    }

    #endregion

    #region tutorial

    /// <summary>
    /// Tutorial script for one step. Odd steps spawn a tutorial monster and allow shooting, and
    /// MonsterDead moves the tutorial on. Steps 2 and 4 raise Global.TutorialStep themselves and
    /// start the next step. Step 6 does the same but starts nothing after.
    /// </summary>
    private IEnumerator BeginTutorial(int step)
    {
        switch (step)
        {
            case 1:
                arena.CreateTutorialMonster(1);
                yield return new WaitForSeconds(2f);
                // Full points are set to 99 so that step 2's single extra point fills the bar.
                Global.UserData.fullPoints = 99;
                EventManager.Instance.SendEvent(new GameEvent("ui_show", "full_bar"));
                yield return new WaitForSeconds(0.9f);
                Global.TutorialShoot = true;

                tutorialEffectList.Add(UnityFactory.CreateEffect("tutorial_tap"));
                if (!Yodo1Manager.isCtays)
                {
                    tutorialEffectList.Add(UnityFactory.CreateEffect("tutorial_tap_effect"));
                }
                
                break;
            // Runs after the first kill. It adds the last full point, moves to step 2, restarts
            // the belt, then starts step 3.
            case 2:
                yield return new WaitForSeconds(2f);
                UnityFactory.CreateEffect("tutorial_full_add");
                yield return new WaitForSeconds(1f);
                Global.UserData.fullPoints++;
                Global.TutorialStep++;
                arena.beltView.Play();
                StartCoroutine(BeginTutorial(3));
                break;
            case 3:
                arena.CreateTutorialMonster(2);
                yield return new WaitForSeconds(2.9f);
                Global.TutorialShoot = true;
                tutorialEffectList.Add(UnityFactory.CreateEffect("tutorial_tap"));

                if (!Yodo1Manager.isCtays)
                {
                    tutorialEffectList.Add(UnityFactory.CreateEffect("tutorial_tap_effect"));
                    tutorialEffectList.Add(UnityFactory.CreateEffect("tutorial_tap_effect2"));
                }
                
                break;
            // Grants one free slot spin and starts it. After 4 seconds it moves the step on and
            // starts step 5.
            case 4:
                yield return new WaitForSeconds(2f);
                if (!slotEffectView.isUse)
                {
                    slotEffectView.Open();
                }
                yield return new WaitForSeconds(1f);
                Global.UserData.leftSlotTimes++;
                StartSlot();
                yield return new WaitForSeconds(4f);
                Global.TutorialStep++;
                arena.beltView.Play();
                StartCoroutine(BeginTutorial(5));
                break;
            case 5:
                arena.CreateTutorialMonster(2);
                yield return new WaitForSeconds(2.9f);
                Global.TutorialShoot = true;
                tutorialEffectList.Add(UnityFactory.CreateEffect("tutorial_tap"));

                if (!Yodo1Manager.isCtays)
                {
                    tutorialEffectList.Add(UnityFactory.CreateEffect("tutorial_tap_effect"));
                    tutorialEffectList.Add(UnityFactory.CreateEffect("tutorial_tap_effect2"));
                }

                break;
            // Last tutorial part: one more free spin, then the step is raised once more with
            // nothing after it.
            case 6:
                yield return new WaitForSeconds(2f);
                if (!slotEffectView.isUse)
                {
                    slotEffectView.Open();
                }
                yield return new WaitForSeconds(1f);
                Global.UserData.leftSlotTimes++;
                StartSlot();
                yield return new WaitForSeconds(4f);
                Global.TutorialStep++;
                break;
        }
    }
    #endregion
    #region other

    /// <summary>
    /// Subscribes to every event HandleEvent handles. A new case there needs a matching AddListener
    /// call here.
    /// </summary>
    private void RegisterEvents()
    {
        //base
        EventManager.Instance.AddListener(this, "game_continue");
        EventManager.Instance.AddListener(this, "game_pause");
        EventManager.Instance.AddListener(this, "gui_init_complete");

        //pusher
        EventManager.Instance.AddListener(this, "add_full_push_time");
        EventManager.Instance.AddListener(this, "add_wall_time");

        //slot
        EventManager.Instance.AddListener(this, "add_777_time");

        //player
        EventManager.Instance.AddListener(this, "create_item");
        EventManager.Instance.AddListener(this, "add_coin");
        EventManager.Instance.AddListener(this, "add_item");
        EventManager.Instance.AddListener(this, "jackpot_reward");
        EventManager.Instance.AddListener(this, "game_exit");
        EventManager.Instance.AddListener(this, "jackpot_coins");
        EventManager.Instance.AddListener(this, "set_continuous_shooting");
        EventManager.Instance.AddListener(this, "set_free_shooting");
        EventManager.Instance.AddListener(this, "set_hold_shooting");
        EventManager.Instance.AddListener(this, "use_skill");
        EventManager.Instance.AddListener(this, "complete_tutorial");
        EventManager.Instance.AddListener(this, "daily_bonus_reward");
        EventManager.Instance.AddListener(this, "buy_item_success");
        EventManager.Instance.AddListener(this, "collection");
        EventManager.Instance.AddListener(this, "add_level");
        EventManager.Instance.AddListener(this,"rate_us");
    }
    #endregion
}
