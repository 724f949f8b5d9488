/*
 * Pause-menu panel whose buttons route through named callbacks. Six icons and the close button
 * pass a tag to OnClickButton, which debounces taps and calls iconDel with the icon number, or
 * closeDel. The return button asks for confirmation before sending game_exit. The log button opens
 * the log UI, first asking the server whether the user may debug when the debug flag is not set.
 * Open and Close slide the content panel in from, and out to, 15 units above.
 */
using UnityEngine;

public class MenuView : MyBehaviour {
    public delegate void OnCloseDelegate();
    public OnCloseDelegate closeDel;

    public delegate void IconDelegate(int index);
    public IconDelegate iconDel;

    Vector3 initContentPosition;

    Transform content;
    UIButton closeUIButton;

    UIButton icon1;
    UIButton icon2;
    UIButton icon3;
    UIButton icon4;
    UIButton icon5;
    UIButton icon6;
    UIButton log;
    UIButton return_main_menu;

    public UIPopView confrim;

    float lastTapTime = 0f;

    public bool is_Pause = false;

    void Awake() {
        init();
        content = myTransform.FindChild("content");

        closeUIButton = content.transform.FindChild("close").GetComponent<UIButton>();
        closeUIButton.SetInputDelegate(UnityFactory.OnGUIClose);
        closeUIButton.scriptWithMethodToInvoke = this;
        closeUIButton.methodToInvoke = "OnCloseClick";

        icon1 = content.FindChild("icon1").GetComponent<UIButton>();
        icon1.SetInputDelegate(UnityFactory.OnGUIClick);
        icon1.scriptWithMethodToInvoke = this;
        icon1.methodToInvoke = "OnClickIcon1";

        icon2 = content.FindChild("icon2").GetComponent<UIButton>();
        icon2.SetInputDelegate(UnityFactory.OnGUIClick);
        icon2.scriptWithMethodToInvoke = this;
        icon2.methodToInvoke = "OnClickIcon2";

        icon3 = content.FindChild("icon3").GetComponent<UIButton>();
        icon3.SetInputDelegate(UnityFactory.OnGUIClick);
        icon3.scriptWithMethodToInvoke = this;
        icon3.methodToInvoke = "OnClickIcon3";

        icon4 = content.FindChild("icon4").GetComponent<UIButton>();
        icon4.SetInputDelegate(UnityFactory.OnGUIClick);
        icon4.scriptWithMethodToInvoke = this;
        icon4.methodToInvoke = "OnClickIcon4";

        icon5 = content.FindChild("icon5").GetComponent<UIButton>();
        icon5.SetInputDelegate(UnityFactory.OnGUIClick);
        icon5.scriptWithMethodToInvoke = this;
        icon5.methodToInvoke = "OnClickIcon5";

        icon6 = content.FindChild("icon6").GetComponent<UIButton>();
        icon6.SetInputDelegate(UnityFactory.OnGUIClick);
        icon6.scriptWithMethodToInvoke = this;
        icon6.methodToInvoke = "OnClickIcon6";

        return_main_menu = content.FindChild("return_main_menu").GetComponent<UIButton>();
        return_main_menu.SetInputDelegate(UnityFactory.OnGUIClick);
        return_main_menu.scriptWithMethodToInvoke = this;
        return_main_menu.methodToInvoke = "OnClickReturn_main_menu";

        // Unlike the other buttons, the log button gets no input delegate.
        log = content.FindChild("log").GetComponent<UIButton>();
        log.scriptWithMethodToInvoke = this;
        log.methodToInvoke = "OnClickLog";

        // Stored after wiring so Open can put the panel back exactly where the layout placed it.
        initContentPosition = content.transform.localPosition;
    }

    #region button callbacks
    void OnCloseClick() {
        OnClickButton("close");
    }

    void OnClickIcon1() {
        //tencent
        if (Yodo1Manager.isTencent) {
            // When the isTencent flag is set, players at or below ActivateLevel get a tutorial tip
            // stored in Global.tutorialTip, and the icon 1 action does not fire.
            if (Global.UserData.level <= Yodo1Manager.ActivateLevel) {
                Global.tutorialTip = UnityFactory.CreateEffect("tutorial_tencent_n");
                return;
            } else {
                OnClickButton("1");
            }
        } else {
            OnClickButton("1");
        }
    }

    public void OnClickIcon2() {
        OnClickButton("2");
    }

    public void OnClickIcon3() {
        OnClickButton("3");
    }

    public void OnClickIcon4() {
        OnClickButton("4");
    }

    void OnClickIcon5() {
        OnClickButton("5");
    }

    void OnClickIcon6() {
        OnClickButton("6");
    }

    void OnClickReturn_main_menu() {
        Global.isNotReturn = true;
        // A new confirmation is only created when none exists or the previous one is no longer in
        // use, so repeated taps don't stack dialogs.
        if (confrim == null || !confrim.isUse) {
            confrim = UnityFactory.Confrim(this, "确定真的要返回到主菜单吗？", "ReturnMainApp", "CancelExitApp", false);
            EventManager.Instance.SendEvent(new GameEvent("game_pause"));
        }
    }

    void ReturnMainApp() {
        // Both confirmation outcomes clear the isNotReturn flag that OnClickReturn_main_menu set.
        Global.isNotReturn = false;
        Global.loading.Show();
        EventManager.Instance.SendEvent(new GameEvent("game_exit"));
    }

    void CancelExitApp() {
        Global.isNotReturn = false;
        // Sends game_pause again, the same event raised when the dialog opened.
        EventManager.Instance.SendEvent(new GameEvent("game_pause"));
    }
    #endregion

    void OnClickLog() {
        if (Global.debuger) {
            UnityFactory.CreateLogUI();
        } else {
            // Without the local debug flag, the server decides. DebugUser_Complete enables debug
            // mode only when the reply has code 0 and its flag field reads "1". That also sets
            // Global.debuger, so later taps open the log UI directly.
            CAPI.instance.DebugUser(DebugUser_Complete, Global.UserData.uid);
        }
    }

    void DebugUser_Complete (APIInfo info) {
        if (info.code == 0) {
            Logger.Add("Check Debuger : " + info.data["flag"].ToString());
            if (info.data["flag"].ToString() == "1") {
                Global.debuger = true;
                UnityFactory.CreateLogUI();
                EventManager.Instance.SendEvent(new GameEvent("open_debug_mode"));
            }
        }
    }

    void OnClickButton(string tag) {
        // Debounce: after an accepted tap at 10.0 s, a tap at 10.8 s is ignored because 11.0 >
        // 10.8, while one at 11.2 s goes through.
        if (lastTapTime + 1f > Time.time) {
            return;
        }

        switch (tag) {
           case "close": {
                closeDel();
                break;
            }
            case "1": {
                iconDel(1);
                break;
            }
            case "2": {
                iconDel(2);
                break;
            }
            case "3": {
                iconDel(3);
                break;
            }
            case "4": {
                iconDel(4);
                break;
            }
            case "5": {
                iconDel(5);
                break;
            }
            case "6": {
                iconDel(6);
                break;
            }
            default: { break; }
        }

        // Updated after every accepted tap, including unknown tags, so any accepted tap restarts
        // the one second window.
        lastTapTime = Time.time;
    }

    public void Open() {
        PullFromCache();

        content.transform.localPosition = initContentPosition;

        // The GUI camera shakes for 0.3 seconds, and the content drop is delayed by the same 0.3
        // seconds so it starts after the shake.
        iTween.ShakePosition(Global.GUICamera.gameObject, new Vector3(0.2f, 0f, 0f), 0.3f);
        iTween.MoveFrom(content.gameObject, iTween.Hash("position", initPosition + new Vector3(0f, 15f, 0f), "time", 0.3f, "easeType", iTween.EaseType.linear, "delay", 0.3f));
    }

    public void Close() {
        iTween.MoveTo(content.gameObject, iTween.Hash("position", transform.position + new Vector3(0f, 15f, 0f), "time", 0.2f, "easeType", iTween.EaseType.linear));
        // Caching waits 0.2 seconds, the length of the slide out, so the panel leaves view before
        // it is pushed back into the cache.
        Invoke("PushToCache", 0.2f);
    }

    /// <summary>
    /// Slides the panel 15 units right of initPosition. MoveIn returns it there after a 0.2 second
    /// delay.
    /// </summary>
    public void MoveAway() {
        iTween.MoveTo(content.gameObject, iTween.Hash("position", initPosition + new Vector3(15f, 0f, 0f), "time", 0.3f, "easeType", iTween.EaseType.linear));
    }

    public void MoveIn() {
        iTween.MoveTo(content.gameObject, iTween.Hash("position", initPosition, "time", 0.3f, "easeType", iTween.EaseType.linear, "delay", 0.2f));
    }
}
