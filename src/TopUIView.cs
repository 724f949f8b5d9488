/*
 * Runs the top HUD strip. Awake looks up the level, coin, XP and countdown widgets plus the menu,
 * shop and daily-bonus buttons, and moves the strip 1.5 units above its resting row. Once the
 * tutorial is done, it starts a one-second UpdateInfo refresh and schedules Show. Daily-bonus
 * claims first save Global.UserData and, on success, open a DailyBonusView whose claim event is
 * forwarded to dailyBonusDel. Coroutines guarded by isPlaying flags play the coin-gain, no-coin
 * and no-money flashes, and the add-level button appears only through DebugMode.
 */
using UnityEngine;
using System.Collections;

public class TopUIView : MonoBehaviour
{
    public delegate void OnClickMenuDelegate();
    public OnClickMenuDelegate menuDel;
    public delegate void OnClickGotoShop();
    public OnClickGotoShop GotoShop;
    /// <summary>
    /// Returns true when the bonus was granted; GetDailyBonus then refreshes the icon and closes
    /// the popup.
    /// </summary>
    public delegate bool OnDailyBonusDelegate();
    public OnDailyBonusDelegate dailyBonusDel;

    private SpriteText userLevel;
    private SpriteText userCoin;
    private UISlider userXpBar;
    public SpriteText countDown;
    private UIButton menu;
    private UIButton go_shop;
    private UIButton slotdebug;
    private PackedSprite coinAnim;
    public GameObject dailyBonusGo;
    public DailyBonusView dailyBonusView;
    private UIStateToggleBtn dailyBonusBtn;
    private SpriteText coin_anim;
    private Vector3 currentPosition;

    private Transform c_content;
    private Transform c_dailybonus;
    private Transform c_menu;
    private Transform c_slotdebug;
    private GameObject c_mid;
    private GameObject c_mid_x;
    private UIButton addLevelBtn;

    /// <summary>
    /// Each flag stays set for the length of its animation, so a second request made during it is
    /// dropped instead of stacking.
    /// </summary>
    private bool isPlayingAddCoin;
    private bool isPlayingNoCoin;
    private GameObject dailyFont;
    private bool isPlayingNoMoney;

    void Awake()
    {
        c_content = transform.FindChild("content");
        c_dailybonus = transform.FindChild("dailybonus");
        c_menu = transform.FindChild("menu");
        c_slotdebug = transform.FindChild("slotdebug");

        userLevel = c_content.FindChild("count_level").GetComponent<SpriteText>();
        userCoin = c_content.FindChild("count_coin").GetComponent<SpriteText>();
        userXpBar = c_content.FindChild("xp_slider").GetComponent<UISlider>();
        countDown = c_content.FindChild("count_countdown").GetComponent<SpriteText>();
        menu = c_menu.FindChild("menu").GetComponent<UIButton>();
        slotdebug = c_slotdebug.FindChild("slot").GetComponent<UIButton>();
        coinAnim = c_content.FindChild("coin_anim").GetComponent<PackedSprite>();
        dailyBonusBtn = c_dailybonus.FindChild("daily_bonus").GetComponent<UIStateToggleBtn>();
        coin_anim = transform.FindChild("coin_anim").GetComponent<SpriteText>();
        addLevelBtn = c_content.FindChild("set_level").GetComponent<UIButton>();
        // Fixed captions for the debug add-level button and the level label; the button and both
        // coin flash objects start hidden.
        addLevelBtn.Text = "增加";
        c_content.FindChild("level_bg").GetComponent<SpriteText>().Text = "等级:";
        addLevelBtn.gameObject.SetActiveRecursively(false);
        c_mid = c_content.FindChild("coin_mid").gameObject;
        c_mid_x = c_content.FindChild("coin_anim_x").gameObject;
        c_mid.SetActiveRecursively(false);
        c_mid_x.SetActiveRecursively(false);

        dailyBonusBtn.SetInputDelegate(UnityFactory.OnGUIClick);
        dailyBonusBtn.scriptWithMethodToInvoke = this;
        dailyBonusBtn.methodToInvoke = "OnClickDailyBonus";

        menu.SetInputDelegate(UnityFactory.OnGUIClick);
        menu.scriptWithMethodToInvoke = this;
        menu.methodToInvoke = "OnMenuClick";

        go_shop = transform.FindChild("play").GetComponent<UIButton>();
        go_shop.scriptWithMethodToInvoke = this;
        go_shop.methodToInvoke = "GoToShop";

        // Rest y is the screen's top edge in GUI-camera world space minus 0.5. For a top edge at y
        // = 4 the rest row is 3.5 and the root starts at 5.0.
        currentPosition = new Vector3(transform.position.x, Global.GUICamera.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y - 0.5f, transform.position.z);
        transform.position = currentPosition + new Vector3(0, 1.5f, 0);


        if (Global.TutorialStep >= Config.TUTORIAL_TOTAL_STEP)
        {
            Invoke("Show", 0.5f);
            // The repeating PlayCoinAnimation call has an empty body; both timers start only after
            // the tutorial.
            InvokeRepeating("UpdateInfo", 0, 1);
            InvokeRepeating("PlayCoinAnimation", 5, 5);
        }

        // Sets the daily-bonus button to claimable (state 0) or claimed (state 1) before any
        // click.
        UpdateDailyBonusIcon();

        // The popup object comes from Global.loader and gets its view added here; its claim event
        // is routed to GetDailyBonus.
        dailyBonusGo = Global.loader.Get("ui_daily_bonus");
        dailyBonusView = dailyBonusGo.AddComponent<DailyBonusView>();
        dailyBonusView.dailyBonusDel += GetDailyBonus;


        // With isCtays the daily-bonus group is hidden, and without isSlotDebug the slot debug
        // button is hidden.
        if (Yodo1Manager.isCtays)
        {
            c_dailybonus.gameObject.SetActiveRecursively(false);
        }

        if (!Yodo1Manager.isSlotDebug)
            slotdebug.gameObject.SetActiveRecursively(false);

    }

    private void OnMenuClick()
    {
        menuDel();
    }

    void GoToShop()
    {
        GotoShop();
    }

    /// <summary>
    /// A click acts only when a bonus is claimable and the network is reachable. The loading
    /// overlay shown here is hidden in SaveData_Complete whatever the result.
    /// </summary>
    void OnClickDailyBonus()
    {
        if (UpdateDailyBonusIcon())
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Global.loading.Show();
                CAPI.instance.SaveUserInfo(SaveData_Complete, Global.UserData);
            }
            else
            {
                UnityFactory.Alert("无法连接网络！");
            }
        }
    }

    /// <summary>
    /// Runs after the user data save. On code 0 it rechecks the day: if a bonus is still claimable,
    /// it opens the popup (unless it is already in use) and sends game_pause; otherwise it marks
    /// the button claimed. Any other code shows the network alert, and the loading overlay is
    /// hidden in every case.
    /// </summary>
    void SaveData_Complete(APIInfo info)
    {
        if (info.code == 0)
        {
            if (Global.UserData.lastBonusDay < Utili.GetToday())
            {
                dailyBonusBtn.SetState(0);
                if (!dailyBonusView.popView.isUse)
                {
                    dailyBonusView.Open();
                    EventManager.Instance.SendEvent(new GameEvent("game_pause"));
                }
            }
            else
            {
                dailyBonusBtn.SetState(1);
            }
        }
        else
        {
            UnityFactory.Alert("无法连接网络！");
        }
        Global.loading.Hide();
    }

    /// <summary>
    /// Forwarded from the popup's claim. The popup closes only when dailyBonusDel reports success
    /// and the popup is still open.
    /// </summary>
    void GetDailyBonus()
    {
        if (dailyBonusDel())
        {
            UpdateDailyBonusIcon();
            if (dailyBonusView.popView.isUse)
            {
                dailyBonusView.OnClickClose();
            }
        }
    }
    /// <summary>
    /// true可以领取，false不可领取
    /// </summary>
    /// <returns></returns>
    bool UpdateDailyBonusIcon()
    {
        // A bonus is claimable when lastBonusDay is earlier than Utili.GetToday(); an equal or
        // later value means it was already claimed.
        if (Global.UserData.lastBonusDay < Utili.GetToday())
        {
            dailyBonusBtn.SetState(0);
            return true;
        }
        else
        {
            dailyBonusBtn.SetState(1);
            return false;
        }
    }

    /// <summary>
    /// Shows "+coinNumber" at a fixed local spot, slides it one unit right over half a second and
    /// hides it after one second. For 25 the label reads +25.
    /// </summary>
    IEnumerator PlayCoinAdd(int coinNumber)
    {
        isPlayingAddCoin = true;
        coin_anim.transform.localPosition = new Vector3(-2.5f, -1.65f, -0.1f);
        coin_anim.Text = "+" + coinNumber.ToString();
        coin_anim.gameObject.SetActiveRecursively(true);

        iTween.MoveTo(coin_anim.gameObject, coin_anim.transform.position + new Vector3(1, 0, 0), 0.5f);

        yield return new WaitForSeconds(1f);

        coin_anim.gameObject.SetActiveRecursively(false);
        coin_anim.Text = string.Empty;

        isPlayingAddCoin = false;
    }

    IEnumerator PlayNoCoin()
    {
        isPlayingNoCoin = true;
        c_mid.SetActiveRecursively(true);

        // Three fade-out and fade-in cycles of 0.3 s each, 1.8 s in all, before the object is
        // hidden again.
        for (int i = 0; i < 3; i++)
        {
            iTween.FadeTo(c_mid, 0, 0.3f);
            yield return new WaitForSeconds(0.3f);

            iTween.FadeTo(c_mid, 1, 0.3f);
            yield return new WaitForSeconds(0.3f);
        } 

        c_mid.SetActiveRecursively(false);
        isPlayingNoCoin = false;
    }

    IEnumerator PlayNoCoinMoney()
    {
        isPlayingNoMoney = true;
        c_mid_x.SetActiveRecursively(true);

        // Zero-duration fades make this blink rather than fade: two cycles of 0.4 s off and 0.4 s
        // on, 1.6 s in total.
        for (int i = 0; i < 2; i++)
        {
            iTween.FadeTo(c_mid_x, 0, 0);
            yield return new WaitForSeconds(0.4f);

            iTween.FadeTo(c_mid_x, 1, 0);
            yield return new WaitForSeconds(0.4f);
        }

        c_mid_x.SetActiveRecursively(false);
        isPlayingNoMoney = false;
    }

    /// <summary>
    /// Hides the button and sends add_level to listeners. After three seconds the button reappears
    /// only if Global.debuger is set.
    /// </summary>
    void AddLevel()
    {
        addLevelBtn.gameObject.SetActiveRecursively(false);
        EventManager.Instance.SendEvent(new GameEvent("add_level"));
        Invoke("DisplayBUtton", 3f);
    }

    void DisplayBUtton()
    {
        if (Global.debuger)
        {
            addLevelBtn.gameObject.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Blinks the daily-bonus caption once per second while a bonus is claimable, then deactivates
    /// the caption after the first check that finds it claimed. Each Show_DailyBonus call starts
    /// another copy.
    /// </summary>
    IEnumerator DailyFontAnim()
    {
        dailyFont = transform.FindChild("dailybonus/font").gameObject;
        while (Global.UserData.lastBonusDay < Utili.GetToday())
        {
            iTween.FadeTo(dailyFont, 0, 0.5f);
            yield return new WaitForSeconds(0.5f);

            iTween.FadeTo(dailyFont, 1, 0.5f);
            yield return new WaitForSeconds(0.5f); 
        }

        dailyFont.active = false;
    }

    public void UpdateInfo()
    {
        // Skips the refresh while the level label has not been found.
        if (userLevel == null)
            return;

        userLevel.Text = Global.UserData.level.ToString();
        userCoin.Text = Global.UserData.coin.ToString();

       
        // xp is held as a float so the division gives a fraction. For example, 30 xp against a
        // level Count of 120 fills the slider to 0.25.
        float xp = Global.UserData.xp;
        float levelXp = SystemConfig.GetLevelById(Global.UserData.level).Count;
        userXpBar.Value = xp / levelXp;
    }

    /// <summary>
    /// Each group tweens to currentPosition in world space over one second, while the root itself
    /// stays 1.5 units above it.
    /// </summary>
    public void Show()
    {
        Show_Content();
        Show_DailyBonus();
        Show_Menu();
    }

    public void Show_Content()
    {
        iTween.MoveTo(c_content.gameObject, iTween.Hash("position", currentPosition, "time", 1f, "easeType", iTween.EaseType.linear));
    }

    public void Show_DailyBonus()
    {
        iTween.MoveTo(c_dailybonus.gameObject, iTween.Hash("position", currentPosition, "time", 1f, "easeType", iTween.EaseType.linear));
        StartCoroutine(DailyFontAnim());
    }

    public void Show_Menu()
    {
        iTween.MoveTo(c_menu.gameObject, iTween.Hash("position", currentPosition, "time", 1f, "easeType", iTween.EaseType.linear));
    }

    public void PlayCoinAnimation()
    {
       
    }

    public void PlayCoinAddAnim(int coinNumber)
    {
        if (!isPlayingAddCoin)
        {
            StartCoroutine(PlayCoinAdd(coinNumber));
        }
    }

    public void PlayNoCoinAnim()
    {
        if (!isPlayingNoCoin)
        {
            StartCoroutine(PlayNoCoin());
        }
    }

    public void PlayNoCoinAnimMoney()
    {
        if (!isPlayingNoMoney)
        {
            StartCoroutine(PlayNoCoinMoney());
        }
    }

    /// <summary>
    /// Shows the add-level button and points its click at AddLevel.
    /// </summary>
    public void DebugMode()
    {
        addLevelBtn.gameObject.SetActiveRecursively(true);
        addLevelBtn.scriptWithMethodToInvoke = this;
        addLevelBtn.methodToInvoke = "AddLevel"; 
    }

    /// <summary>
    /// Claims without the click path's loading overlay or offline alert; SaveData_Complete still
    /// opens the popup on success.
    /// </summary>
    public void AutoDailyBonus()
    {
        if (Global.UserData.lastBonusDay < Utili.GetToday())
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            { 
                CAPI.instance.SaveUserInfo(SaveData_Complete, Global.UserData);
            }
        }
    }



}
