/*
 * Builds the game's UI and turns player choices into events. On "gui_init" it creates the top,
 * right, full-bar and level-up views, waits one frame, then starts the game and grants offline
 * coins; the menu, content screens, jackpot and mini game are created when first needed, and the
 * game is paused and resumed around them. Shop purchases, settings, card sets, skills, the daily
 * bonus and the tutorial's late steps go out through EventManager. Each Update hands out online
 * coins and refreshes the full bar when the saved points change. HandleEvent always returns false,
 * so other listeners still hear every event it handles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

//界面管理：创建界面，连接界面的委托，回应只有界面能处理的事件
public class GUIManager : MonoBehaviour, IEventListener
{
    //最后一次打开或关闭界面的时间
    public static float OpenUiTime;

    //大转盘八个格子的金币（4是小游戏）
    public static readonly int[] JackpotCoins = new int[] { 100, 50, 200, 30, 0, 80, 300, 1000 };

    //小游戏时间
    private const float MINI_GAME_TIME = 30f;

    //商店购买777和护栏的时间
    private const float BUY_777_TIME = 300f;
    private const float BUY_WALL_TIME = 300f;

    /// <summary>
    /// Null until InitGUI runs, so the events that use these views (user info, coin animations,
    /// full bar, level-up) rely on "gui_init" coming first.
    /// </summary>
    private TopUIView topView;
    private RightUIView rightView;
    private FullBarView fullBarView;
    private MenuView menuView;
    private LevelupView levelupView;
    private JackpotView jackpotView;
    private MiniGameView miniGameView;

    //菜单打开的界面
    private Dictionary<int, UIContentView> screens = new Dictionary<int, UIContentView>();
    /// <summary>
    /// Tells CloseScreen whether to bring the menu back or resume the game, and OpenScreen whether
    /// the game still needs pausing.
    /// </summary>
    private bool isMenuOpen;

    //离线金币算完之后才开始在线送金币（否则Update先把lastAddCoinTime改成现在）
    private bool offlineCoinDone;

    //满盘条显示的点数（界面建好之前为空）
    private int? shownFullPoints;

    /// <summary>
    /// Registering in Awake needs EventManager.Instance to be set before this object wakes.
    /// </summary>
    void Awake()
    {
        RegisterEvents();
    }

    void Update()
    {
        ProvideCoin();
        //击杀、满盘金币、777和引导改了满盘点数，下一帧满盘条跟上
        if (shownFullPoints != null && shownFullPoints != Global.UserData.fullPoints)
        {
            ShowFullPoints();
        }
    }

    /// <summary>
    /// Recording the shown value is what lets Update skip frames where the points are unchanged.
    /// </summary>
    private void ShowFullPoints()
    {
        shownFullPoints = Global.UserData.fullPoints;
        fullBarView.SetValue(Global.UserData.fullPoints);
    }

    public bool HandleEvent(IEvent evt)
    {
        switch (evt.GetEventName())
        {
            case "gui_init":
                StartCoroutine(InitGUI());
                break;
            case "update_user_info":
                topView.UpdateInfo();
                ShowFullPoints();
                break;
            case "add_coin_anim":
                // The payload must be a boxed int; any other type makes the cast throw.
                topView.PlayCoinAddAnim((int)evt.GetEventInfo());
                break;
            case "no_coin_anim":
                topView.PlayNoCoinAnim();
                break;
            case "no_coin_anim_x":
                topView.PlayNoCoinAnimMoney();
                break;
            case "ui_show":
                // Only the "full_bar" payload does anything; the bar is set to the saved points
                // before it is shown.
                if ((string)evt.GetEventInfo() == "full_bar")
                {
                    ShowFullPoints();
                    fullBarView.Show();
                }
                break;
            case "user_level_up":
                levelupView.Open();
                break;
            case "open_debug_mode":
                topView.DebugMode();
                break;
            case "slot_enter_end":
                OpenJackpot();
                break;
        }
        return false;
    }

    private void RegisterEvents()
    {
        EventManager.Instance.AddListener(this, "gui_init");
        EventManager.Instance.AddListener(this, "update_user_info");
        EventManager.Instance.AddListener(this, "add_coin_anim");
        EventManager.Instance.AddListener(this, "no_coin_anim");
        EventManager.Instance.AddListener(this, "no_coin_anim_x");
        EventManager.Instance.AddListener(this, "ui_show");
        EventManager.Instance.AddListener(this, "user_level_up");
        EventManager.Instance.AddListener(this, "open_debug_mode");
        EventManager.Instance.AddListener(this, "slot_enter_end");
    }

    #region init
    //其他管理器在下一帧的Start中注册事件，之后才开始游戏
    private IEnumerator InitGUI()
    {
        topView = Global.loader.Get(Config.UI_TOP, true).AddComponent<TopUIView>();
        topView.menuDel = OpenMenu;
        // The shop is screen 1 in OpenScreen's numbering.
        topView.GotoShop = () => OpenScreen(1);
        topView.dailyBonusDel = GetDailyBonus;

        GameObject right = Global.loader.Get(Config.UI_RIGHT, true);
        rightView = right.AddComponent<RightUIView>();
        rightView.userModel = Global.UserData;
        rightView.useSkillDel = UseSkill;
        rightView.RigUiBuy = RigUiBuy;

        fullBarView = Global.loader.Get(Config.UI_FULL_BAR, true).AddComponent<FullBarView>();
        fullBarView.fullDel = () => EventManager.Instance.SendEvent(new GameEvent("full_point"));

        levelupView = Global.loader.Get(Config.LEVEL_UP).AddComponent<LevelupView>();

        // One frame passes here so the new views' Start methods run before the full bar is set and
        // the game starts.
        yield return null;

        //满盘条显示存档的满盘点数（FullBarView.Start之后）
        ShowFullPoints();

        // The cover goes and "start_game" is sent before OfflineCoin, and "gui_init_complete" goes
        // out only after the offline coins are granted.
        Destroy(Global.ui_Cover);
        EventManager.Instance.SendEvent(new GameEvent("start_game"));

        OfflineCoin();

        EventManager.Instance.SendEvent(new GameEvent("gui_init_complete"));
    }
    #endregion

    #region menu
    private void OpenMenu()
    {
        // The menu is created once and kept; later opens reuse it.
        if (menuView == null)
        {
            menuView = Global.loader.Get(Config.UI_MENU).AddComponent<MenuView>();
            menuView.closeDel = CloseMenu;
            menuView.iconDel = OpenScreen;
        }
        //打开着或正在关闭（0.2秒后才回到缓存）时不再打开
        else if (menuView.isUse)
        {
            return;
        }
        isMenuOpen = true;
        menuView.Open();
        OpenUiTime = Time.time;
        // The menu pauses the game; screens opened from it don't pause again.
        EventManager.Instance.SendEvent(new GameEvent("game_pause"));
    }

    private void CloseMenu()
    {
        isMenuOpen = false;
        menuView.Close();
        OpenUiTime = Time.time;
        EventManager.Instance.SendEvent(new GameEvent("game_continue"));
    }

    //1商店 2集卡 3图鉴 4成就 5设置 6帮助
    private void OpenScreen(int index)
    {
        // Screens are cached by index, so the first OpenScreen(1) builds the shop and later calls
        // reuse it.
        UIContentView screen;
        if (!screens.TryGetValue(index, out screen))
        {
            screen = CreateScreen(index);
            screens[index] = screen;
        }
        // A screen already in use is not opened a second time.
        if (screen.isUse)
        {
            return;
        }
        if (isMenuOpen)
        {
            menuView.MoveAway();
        }
        else
        {
            EventManager.Instance.SendEvent(new GameEvent("game_pause"));
        }
        screen.Open();
        // DontRequireReceiver lets screens without a BindData method open without an error.
        screen.SendMessage("BindData", null, SendMessageOptions.DontRequireReceiver);
        OpenUiTime = Time.time;
        EventManager.Instance.SendEvent(new GameEvent("ui_open"));
    }

    private UIContentView CreateScreen(int index)
    {
        // Indexes 1 to 6 map to names[index - 1]; any other index throws IndexOutOfRangeException.
        string[] names = { Config.UI_SHOP, Config.UI_COLLECTION, Config.UI_CODEX, Config.UI_CHECKLIST, Config.UI_SETTING, Config.UI_HELP };
        GameObject go = Global.loader.Get(names[index - 1]);
        UIContentView screen = go.AddComponent<UIContentView>();
        screen.closeDel = CloseScreen;
        switch (index)
        {
            case 1:
                go.AddComponent<UIShopNewView>().buyDel = BuyItem;
                break;
            case 2:
                go.AddComponent<UICollectionView>().colDel = Collection;
                break;
            case 3:
                go.AddComponent<UICodeXView>();
                break;
            case 4:
                go.AddComponent<UIChecklistView>();
                break;
            case 5:
                UISettingView setting = go.AddComponent<UISettingView>();
                setting.musicDel = SetMusic;
                setting.shootDel = SetShooting;
                break;
            case 6:
                go.AddComponent<UIHelpVIew>();
                break;
        }
        return screen;
    }

    /// <summary>
    /// Mirrors OpenScreen: the menu slides back in if it was open, otherwise the game resumes.
    /// </summary>
    private void CloseScreen()
    {
        OpenUiTime = Time.time;
        if (isMenuOpen)
        {
            menuView.MoveIn();
        }
        else
        {
            EventManager.Instance.SendEvent(new GameEvent("game_continue"));
        }
    }
    #endregion

    #region shop
    //商店物品的内容
    private void BuyItem(ItemModel item)
    {
        UserModel user = Global.UserData;
        // Ids not listed change nothing here but still count as a success below; 6010, for
        // example, adds 200 coins, three uses of each skill and one to buyNewPacks.
        switch (item.ItemId)
        {
            case 6000:
                AddCoin(100);
                break;
            case 6001:
                AddCoin(300);
                break;
            case 6003:
                AddCoin(500);
                break;
            case 6006:
                RigUiBuy(3);
                break;
            case 6007:
                RigUiBuy(1);
                break;
            case 6008:
                RigUiBuy(2);
                break;
            case 6010:
                user.buyNewPacks++;
                AddCoin(200);
                user.skillSpiderTimes += 3;
                user.skillShockTimes += 3;
                break;
            case 6011:
                user.skillSpiderTimes += 5;
                break;
            case 6012:
                user.skillShockTimes += 5;
                break;
        }
        // Sent for every call, including ids the switch does not know.
        EventManager.Instance.SendEvent(new GameEvent("buy_item_success", item));
        UnityFactory.Alert(Config.L_PURCHASE_SUCCESS);
    }

    private void AddCoin(int coins)
    {
        EventManager.Instance.SendEvent(new GameEvent("add_coin", coins));
    }

    //另一个渠道右侧按钮的购买：1 777时间，2 护栏时间，3 连续射击
    private void RigUiBuy(int id)
    {
        // Ids other than 1 to 3 do nothing.
        switch (id)
        {
            case 1:
                EventManager.Instance.SendEvent(new GameEvent("add_777_time", BUY_777_TIME));
                break;
            case 2:
                EventManager.Instance.SendEvent(new GameEvent("add_wall_time", BUY_WALL_TIME));
                break;
            case 3:
                // Goes through SetShooting so the choice is saved in the user data and its event
                // is sent as well.
                SetShooting(1, true);
                break;
        }
    }
    #endregion

    #region setting
    //1音乐 2音效
    private bool SetMusic(int index, bool isOpen)
    {
        // Any index other than 1 is treated as sound effects.
        if (index == 1)
        {
            Global.UserData.openMainMusic = isOpen;
            EventManager.Instance.SendEvent(new GameEvent("set_music", isOpen));
        }
        else
        {
            Global.UserData.openSoundEffect = isOpen;
            EventManager.Instance.SendEvent(new GameEvent("set_sound", isOpen));
        }
        return true;
    }

    //1连续射击 2自由射击 3按住射击
    private bool SetShooting(int index, bool isOpen)
    {
        // An unknown index changes nothing, yet the method still returns true.
        switch (index)
        {
            case 1:
                Global.UserData.continuousShooting = isOpen;
                EventManager.Instance.SendEvent(new GameEvent("set_continuous_shooting", isOpen));
                break;
            case 2:
                Global.UserData.freeShooting = isOpen;
                EventManager.Instance.SendEvent(new GameEvent("set_free_shooting", isOpen));
                break;
            case 3:
                Global.UserData.holdShooting = isOpen;
                EventManager.Instance.SendEvent(new GameEvent("set_hold_shooting", isOpen));
                break;
        }
        return true;
    }
    #endregion

    #region collection
    //兑换一组集卡：每张卡至少set张
    private bool Collection(CollectionModel model, int set)
    {
        int[] cards = { model.Item1, model.Item2, model.Item3, model.Item4 };
        List<UserItemModel> items = Global.UserData.userItems;
        // Every card is checked before any is taken, so a failed exchange leaves all counts as
        // they were; with set 3 each of the four cards needs an entry with a count of at least 3.
        if (cards.Any(card => !items.Any(item => item.itemId == card && item.count >= set)))
        {
            return false;
        }
        foreach (int card in cards)
        {
            // The cards are taken from the first entry that passes the same test used above.
            items.First(item => item.itemId == card && item.count >= set).count -= set;
        }

        CollectionLevelModel level = SystemConfig.GetCollectionLevelByCollectionIdAndSet(model.Id, set);
        if (level.RewardCoins > 0)
        {
            AddCoin(level.RewardCoins);
        }
        // RewardList holds "id,count" pairs split by '|'; empty pieces are skipped and both values
        // are sent as strings in a Hashtable.
        foreach (string reward in level.RewardList.Split('|').Where(r => r.Length > 0))
        {
            string[] values = reward.Split(',');
            Hashtable item = new Hashtable();
            item["itemid"] = values[0];
            item["count"] = values[1];
            EventManager.Instance.SendEvent(new GameEvent("add_item", item));
        }
        if (set == 9)
        {
            Global.UserData.collection9setTimes++;
        }
        EventManager.Instance.SendEvent(new GameEvent("collection", level));
        return true;
    }
    #endregion

    #region skill
    //1蜘蛛 2地震；0或没有次数打开商店的道具页
    private bool UseSkill(int id)
    {
        // An id other than 1 or 2 counts as zero uses, so it always opens the shop.
        int times = id == 1 ? Global.UserData.skillSpiderTimes : (id == 2 ? Global.UserData.skillShockTimes : 0);
        if (times > 0)
        {
            EventManager.Instance.SendEvent(new GameEvent("use_skill", id));
            return true;
        }
        OpenScreen(1);
        // screens[1] exists here because OpenScreen has just created or reused it.
        screens[1].GetComponent<UIShopNewView>().SetState(3);
        return false;
    }
    #endregion

    #region daily bonus
    private bool GetDailyBonus()
    {
        // Days are yyyyMMdd numbers, so a bonus already taken today, or a saved day ahead of the
        // clock, returns false.
        if (Global.UserData.lastBonusDay >= Utili.GetToday())
        {
            return false;
        }
        Global.UserData.continuousLoginDay++;
        Global.UserData.lastBonusDay = Utili.GetToday();
        EventManager.Instance.SendEvent(new GameEvent("daily_bonus_reward", Global.UserData.continuousLoginDay));
        return true;
    }
    #endregion

    #region jackpot
    private void OpenJackpot()
    {
        if (jackpotView == null)
        {
            jackpotView = Global.loader.Get(Config.UI_JACKPOT).AddComponent<JackpotView>();
            jackpotView.closeDel = CloseJackpot;
            jackpotView.miniDel = OpenMiniGame;
        }
        jackpotView.Open();
    }

    private void CloseJackpot(int reward)
    {
        jackpotView.Close();
        // overView may be null, in which case only the jackpot view is closed.
        if (jackpotView.overView != null)
        {
            jackpotView.overView.Close();
        }
        Global.UserData.completeJackpot++;
        // The reward is an index into JackpotCoins: reward 6 gives 300 coins, and reward 4 (the
        // mini game slot) gives 0; an index outside 0 to 7 throws.
        EventManager.Instance.SendEvent(new GameEvent("jackpot_coins", JackpotCoins[reward]));
        EventManager.Instance.SendEvent(new GameEvent("jackpot_reward", reward));
        // At tutorial step 6 closing the jackpot moves the tutorial on to step 7.
        if (Global.TutorialStep == 6)
        {
            NextTutorialStep();
        }
    }

    private void OpenMiniGame()
    {
        // A fresh mini game is instantiated on every open; it is not cached like the other views.
        GameObject go = Instantiate(Resources.Load("Prefab/UI/ui_mini_game")) as GameObject;
        go.name = "ui_mini_game";
        miniGameView = go.AddComponent<MiniGameView>();
        miniGameView.coinTime = MINI_GAME_TIME;
        // Coins won during play are ignored here; the total arrives once through CompleteMiniGame.
        miniGameView.gotCoinDel = coins => { };
        miniGameView.completeMiniGameDel = CompleteMiniGame;
    }

    private void CompleteMiniGame(int coins)
    {
        // Reports reward 4, the mini game slot, after the game's coins are added.
        miniGameView.Destroy();
        jackpotView.Close();
        Global.UserData.completePrize++;
        AddCoin(coins);
        EventManager.Instance.SendEvent(new GameEvent("jackpot_reward", 4));
    }
    #endregion

    #region tutorial
    //GameManager的引导到第6步，之后是蜘蛛、护栏和领奖
    private void NextTutorialStep()
    {
        // The step goes up before the switch, so a call at step 6 runs case 7.
        Global.TutorialStep++;
        switch (Global.TutorialStep)
        {
            case 7:
                UISpider spider = Global.loader.Get(Config.UI_SPIDER, true).AddComponent<UISpider>();
                // Tapping the spider tip sets the spider skill's end callback and moves to step 8,
                // which fires the skill; its end calls this again for step 9, the wall tip's
                // callback gives step 10, and the last tip's callback reaches the default case.
                spider.GotoSpiderNext = () =>
                {
                    Global.loader.Get("spider").GetComponent<SkillSpiderView>().skillOverend = NextTutorialStep;
                    NextTutorialStep();
                };
                break;
            case 8:
                EventManager.Instance.SendEvent(new GameEvent("use_skill", 1));
                break;
            case 9:
                UIWall wall = Global.loader.Get(Config.UI_WALL, true).AddComponent<UIWall>();
                wall.GotoWallNext = NextTutorialStep;
                break;
            case 10:
                EventManager.Instance.SendEvent(new GameEvent("add_wall_time", Config.WALL_TIME));
                UITutorialtip tip = Global.loader.Get(Config.UI_TUTORIAL_TIP, true).AddComponent<UITutorialtip>();
                tip.GotoTipNext = NextTutorialStep;
                break;
            default:
                // Any step past 10 ends the tutorial and shows the main views.
                Global.TutorialStep = Config.TUTORIAL_TOTAL_STEP;
                EventManager.Instance.SendEvent(new GameEvent("complete_tutorial"));
                topView.Show();
                rightView.Show();
                fullBarView.Show();
                break;
        }
    }
    #endregion

    #region free coins
    //离线期间每COIN_OFFLINE_INTERVAL秒一个金币
    private void OfflineCoin()
    {
        // Set first, so the next Update's ProvideCoin starts counting from the stamp written
        // below.
        offlineCoinDone = true;
        int now = SystemConfig.GetSystemTime();
        UserModel user = Global.UserData;
        // A lastAddCoinTime of 0 means no stamp was ever saved, so nothing is granted offline.
        if (user.lastAddCoinTime > 0 && user.coin < Config.COIN_MAX_PROVIDE)
        {
            // With an interval of 60 seconds and 3700 seconds away, 61 coins are granted, capped
            // at COIN_OFFLINE_MAX_PROVIDE.
            int coins = Mathf.Min((now - user.lastAddCoinTime) / Config.COIN_OFFLINE_INTERVAL, Config.COIN_OFFLINE_MAX_PROVIDE);
            if (coins > 0)
            {
                AddCoin(coins);
                EventManager.Instance.SendEvent(new GameEvent("notify_normal", Config.L_GAINED_COINS.Replace("%num%", coins.ToString())));
            }
        }
        // The stamp is always set to now, so online counting starts fresh.
        user.lastAddCoinTime = now;
    }

    //在线时金币少于COIN_MAX_PROVIDE，每COIN_ONLINE_INTERVAL秒一个金币
    private void ProvideCoin()
    {
        if (!offlineCoinDone)
        {
            return;
        }
        int now = SystemConfig.GetSystemTime();
        UserModel user = Global.UserData;
        // At the cap the stamp keeps moving with the clock, so a full interval must pass again
        // once coins drop below it.
        if (user.coin >= Config.COIN_MAX_PROVIDE)
        {
            user.lastAddCoinTime = now;
            topView.countDown.Text = string.Empty;
            return;
        }
        // At most one coin per frame, and the stamp moves to now rather than by one interval, so
        // time past the interval is not carried over.
        if (now - user.lastAddCoinTime >= Config.COIN_ONLINE_INTERVAL)
        {
            user.lastAddCoinTime = now;
            AddCoin(1);
        }
        // Shows the seconds left; with an interval of 300 and 120 seconds gone it formats 180.
        topView.countDown.Text = Utili.ConvertInt2ShortTime(Config.COIN_ONLINE_INTERVAL - (now - user.lastAddCoinTime));
    }
    #endregion
}
