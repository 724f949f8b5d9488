/*
 * Drives a right-edge skill bar. Awake finds the skill buttons and their labels under
 * skill_content, routes each button's click to a method on this component by name, parks the bar
 * one unit right of its resting spot and starts a once-per-second BindData refresh from userModel.
 * Show slides the bar into place. Spider and shock clicks ask useSkillDel to use a skill and play
 * a click effect when it returns true. The 777, wall and continuous-shooting clicks either start
 * an SMS payment, whose callback reports the purchase through RigUiBuy, or call useSkillDel(0),
 * depending on a Yodo1Manager flag.
 */
using UnityEngine;
using WelneTo;

public class RightUIView : MonoBehaviour
{
    /// <summary>
    /// Invoked by the payment callbacks only when the parsed result code is 0: with 3 for
    /// continuous shooting, 1 for 777 and 2 for wall. It must be set before a purchase completes.
    /// </summary>
    public delegate void OnClickRigUiBuy(int id);
    public OnClickRigUiBuy RigUiBuy;
    /// <summary>
    /// Returns whether the skill with the given id was used. The spider and shock handlers play the
    /// click effect only on true, and the other handlers ignore the result.
    /// </summary>
    public delegate bool UseSkillDelegate(int id);
    public UseSkillDelegate useSkillDel;
    /// <summary>
    /// BindData reads this from its first call onward, so it must be assigned right after the
    /// component is added.
    /// </summary>
    public UserModel userModel;

    private Transform skillContent;
    private UIButton skill_spider;
    private UIButton skill_shock;
    private UIButton skill_777;
    private UIButton skill_wall;
    public UIButton skill_continuous_shooting;
    private SpriteText time_777;
    private SpriteText time_wall;
    private SpriteText num_spider;
    private SpriteText num_shock;
    private Transform bg_spider;
    private Transform bg_shock;
    /// <summary>
    /// Resting position that Show tweens to; Awake places the root one unit to the right of it.
    /// </summary>
    private Vector3 currentPosition;

    void Awake()
    {
        skillContent = transform.FindChild("skill_content");
        skill_spider = skillContent.FindChild("skill_spider").GetComponent<UIButton>();
        skill_shock = skillContent.FindChild("skill_shock").GetComponent<UIButton>();
        skill_777 = skillContent.FindChild("skill_777").GetComponent<UIButton>();
        skill_wall = skillContent.FindChild("skill_wall").GetComponent<UIButton>();
        skill_continuous_shooting = skillContent.FindChild("skill_continuous_shooting").GetComponent<UIButton>();
        time_777 = skillContent.FindChild("skill_777/time").GetComponent<SpriteText>();
        time_wall = skillContent.FindChild("skill_wall/time").GetComponent<SpriteText>();
        num_spider = skillContent.FindChild("skill_spider/time").GetComponent<SpriteText>();
        num_shock = skillContent.FindChild("skill_shock/time").GetComponent<SpriteText>();
        bg_spider = skillContent.FindChild("skill_spider/bg");
        bg_shock = skillContent.FindChild("skill_shock/bg");

        // Only the spider and shock buttons get the shared GUI input delegate; the other three
        // rely on the method name alone.
        skill_spider.SetInputDelegate(UnityFactory.OnGUIClick);
        skill_shock.SetInputDelegate(UnityFactory.OnGUIClick);

        // Each button calls the named method on this script, so every string must match a method
        // name in this class exactly.
        skill_spider.scriptWithMethodToInvoke = this;
        skill_spider.methodToInvoke = "OnClickSpider";
        skill_shock.scriptWithMethodToInvoke = this;
        skill_shock.methodToInvoke = "OnClickShock";

        skill_777.scriptWithMethodToInvoke = this;
        skill_777.methodToInvoke = "OnClick777";
        skill_wall.scriptWithMethodToInvoke = this;
        skill_wall.methodToInvoke = "OnClickWall";
        skill_continuous_shooting.scriptWithMethodToInvoke = this;
        skill_continuous_shooting.methodToInvoke = "OnClickskill_continuous_shooting";

        // Rest x is the screen's right edge in GUI-camera world space minus 1.6. For an edge at x
        // = 5 the bar rests at 3.4 and starts at 4.4, then Show slides it left.
        currentPosition = new Vector3(Global.GUICamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - 1.6f, transform.position.y, transform.position.z);
        transform.position = currentPosition + new Vector3(1, 0, 0);

        // Refreshes the timers and counters right away and then every second for the life of the
        // component.
        InvokeRepeating("BindData", 0, 1);

        // Before the tutorial finishes, the bar stays off its resting spot until Show is called
        // from elsewhere.
        if (Global.TutorialStep >= Config.TUTORIAL_TOTAL_STEP)
        {
            Invoke("Show", 0.5f);
        }

        // When continuous shooting is already owned, its button and all its children are
        // deactivated.
        if (Global.UserData.continuousShooting)
        {
            skill_continuous_shooting.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Timers show a short time string while positive and are blank at zero or below. Counters show
    /// the count with their background, and both are cleared and hidden once the count is zero or
    /// less.
    /// </summary>
    void BindData()
    {
        if (userModel.leftWallTime > 0)
        {
            time_wall.Text = Utili.ConvertInt2ShortTime(userModel.leftWallTime);
        }
        else
        {
            time_wall.Text = string.Empty;
        }

        if (userModel.left777Time > 0)
        {
            time_777.Text = Utili.ConvertInt2ShortTime(userModel.left777Time);
        }
        else
        {
            time_777.Text = string.Empty;
        }

        if (userModel.skillSpiderTimes > 0)
        {
            num_spider.Text = userModel.skillSpiderTimes.ToString();
            bg_spider.gameObject.SetActiveRecursively(true);
        }
        else
        {
            num_spider.Text = string.Empty;
            bg_spider.gameObject.SetActiveRecursively(false);
        }

        if (userModel.skillShockTimes > 0)
        {
            num_shock.Text = userModel.skillShockTimes.ToString();
            bg_shock.gameObject.SetActiveRecursively(true);
        }
        else
        {
            num_shock.Text = string.Empty;
            bg_shock.gameObject.SetActiveRecursively(false);
        }
    }

    void OnClickSpider()
    {
        // Clicks within half a second of GUIManager.OpenUiTime do nothing, so a tap arriving just
        // after a UI opened fires no skill.
        if (Time.time - GUIManager.OpenUiTime < 0.5f)
        {
            return;
        }
        // Skills fire only in the GameStart state; id 1 is the spider skill.
        if (Global.GameState == GameState.State.GameStart)
        {
            if (useSkillDel(1))
            {
                // The effect is placed at the button's position, shifted 0.1 along -z.
                GameObject effect = UnityFactory.CreateEffect("skill_click");
                effect.transform.position = skill_spider.transform.position + new Vector3(0, 0, -0.1f);
            }
        }
    }

    void OnClickShock()
    {
        if (Time.time - GUIManager.OpenUiTime < 0.5f)
        {
            return;
        }
        if (Global.GameState == GameState.State.GameStart)
        {
            // Id 2 is the shock skill; the effect again appears only when the delegate returns
            // true.
            if (useSkillDel(2))
            {
                GameObject effect = UnityFactory.CreateEffect("skill_click");
                effect.transform.position = skill_shock.transform.position + new Vector3(0, 0, -0.1f);
            }
        }
    }

 
    void OnClick777()
    {
        if (Time.time - GUIManager.OpenUiTime < 0.5f)
        {
            return;
        }

        // In the SMS-payment branch the click buys the item instead of using it. It is ignored
        // until the player's level exceeds ActivateLevel.
        if (Yodo1Manager.isTencent)
        {
            if (Global.UserData.level <= Yodo1Manager.ActivateLevel)
            {
                return;
            }else{
            // The callback is registered before Pay so that the result reaches Item2Back.
            Valdedor4GameSmsPay.SetPayCallback(this, new Yodo1Callback.Callback(Item2Back));
            Valdedor4GameSmsPay.Pay(Yodo1Manager.product_lucky_777);
            }
        }else{
            // Otherwise the skill is used only when no 777 time remains and a game is running.
            if (userModel.left777Time == 0 && Global.GameState == GameState.State.GameStart)
            {
                useSkillDel(0);
            }
        }
    }

    void OnClickskill_continuous_shooting()
    {
        if (Time.time - GUIManager.OpenUiTime < 0.5f)
        {
            return;
        }

        if (Yodo1Manager.isTencent)
        {
            if (Global.UserData.level <= Yodo1Manager.ActivateLevel)
            {
                return;
            }
            else
            {
                Valdedor4GameSmsPay.SetPayCallback(this, new Yodo1Callback.Callback(Item1Back));
                Valdedor4GameSmsPay.Pay(Yodo1Manager.product_succession);
            }
        }
        else
        {
            // Outside the SMS branch this path checks only the GameStart state, with no
            // remaining-time check.
            if (Global.GameState == GameState.State.GameStart)
            {
                useSkillDel(0);
            }
        }
    }

    /// <summary>
    /// Handles the continuous-shooting purchase result. It passes the raw message to IsPaid, then
    /// parses it and reports id 3 only when the result code is 0; any other code does nothing.
    /// </summary>
    void Item1Back(string message)
    {
        Valdedor4GameSmsPay.IsPaid(message);
        Valdedor4GameSmsPay.PayCallbackParams result = new Valdedor4GameSmsPay.PayCallbackParams(message);
        if (result.result == 0)
        {
            RigUiBuy(3);
        }

    }
    /// <summary>
    /// Handles the 777 purchase result, reporting id 1 only when the result code is 0.
    /// </summary>
    void Item2Back(string message)
    {
        Valdedor4GameSmsPay.PayCallbackParams result = new Valdedor4GameSmsPay.PayCallbackParams(message);
        if (result.result == 0)
        {
            RigUiBuy(1);
        }

    }
    /// <summary>
    /// Handles the wall purchase result, reporting id 2 only when the result code is 0.
    /// </summary>
    void Item3Back(string message)
    {
        Valdedor4GameSmsPay.PayCallbackParams result = new Valdedor4GameSmsPay.PayCallbackParams(message);
        if (result.result == 0)
        {
            RigUiBuy(2);
        }

    }

    void OnClickWall()
    {
        if (Time.time - GUIManager.OpenUiTime < 0.5f)
        {
            return;
        }

        if (Yodo1Manager.isTencent)
        {
            if (Global.UserData.level <= Yodo1Manager.ActivateLevel)
            {
                return;
            }else{
            Valdedor4GameSmsPay.SetPayCallback(this, new Yodo1Callback.Callback(Item3Back));
            Valdedor4GameSmsPay.Pay(Yodo1Manager.product_hulan);
            }
        }else{
            // Wall is used only when no wall time remains and the game is in GameStart.
            if (userModel.leftWallTime == 0 && Global.GameState == GameState.State.GameStart)
            {
                useSkillDel(0);
            }
        }
    }


    /// <summary>
    /// Moves the bar to currentPosition over one second at linear speed.
    /// </summary>
    public void Show()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", currentPosition, "time", 1f, "easeType", iTween.EaseType.linear));
    }
}
