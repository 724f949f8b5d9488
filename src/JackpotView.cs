/*
 * Drives a spinning reward wheel. Open resets the spin flags, binds the spin button to Spin and
 * scales the view in while the main camera is off. After a click, Update free-spins the wheel for
 * 3 seconds. OnSpin then picks a weighted slot and tweens the wheel to it. It either shows
 * JackpotOverView and later reports the reward through closeDel, or slides the content away and
 * calls miniDel. Close returns the view to the cache and turns the main camera back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JackpotView : MyBehaviour {

  	public delegate void CloseJackpotDelegate(int reward);
	public CloseJackpotDelegate closeDel;

    public delegate void MiniGameDelegate();
    public MiniGameDelegate miniDel;

    UIStateToggleBtn spin_button;
    int reward;
    Transform main;
    bool clicked;
    bool resultRotate;

    Transform jackpotMain;

    public JackpotOverView overView;

    void Awake () {
        init();

        jackpotMain = myTransform.FindChild("content");
        spin_button = jackpotMain.FindChild("spin_button").GetComponent<UIStateToggleBtn>();
        main = jackpotMain.FindChild("main");
    }

    /// <summary>
    /// While clicked and before the result is chosen, the wheel turns at 1080 degrees per second.
    /// </summary>
    void Update () {
        if (isUse) {
            if (clicked && !resultRotate) {
                main.Rotate(new Vector3(0f, 0f, -360f * Time.deltaTime * 3));
            }

            if (clicked && spin_button.StateNum == 0) {
                spin_button.SetState(1);
            }
        }
    }

    void Spin() {
        // Unbinding the button means further presses do nothing until Open binds it again.
        spin_button.scriptWithMethodToInvoke = null;
        spin_button.methodToInvoke = string.Empty;
        StartCoroutine(OnSpin());
        EventManager.Instance.SendEvent(new GameEvent("jackpot_spin"));
    }

    IEnumerator OnSpin () {
        if (!clicked) {
            clicked = true;

            yield return new WaitForSeconds(3);

            resultRotate = true;
            main.rotation = Quaternion.Euler(Vector3.zero);

            // Cumulative pick: with rates 0.5, 0.3 and 0.2 and a roll of 0.6, the totals run 0.5
            // then 0.8, so index 1 is chosen. If the rates together never exceed the roll, index
            // stays 0.
            float roll = Random.Range(0f, 1f);
            double total = 0f;
            int index = 0;
            for (int i = 0; i < SystemConfig.JackpotList.Count; i++) {
                total += SystemConfig.JackpotList[i].Rate;
                if (total > roll) {
                    index = i;
                    break;
                }
            }

            //first spin pound
            if (Global.TutorialStep == 6) {
                index = 0;
            }

            // The target is five full turns plus (8 - index) slots of 45 degrees. For index 2 that
            // is -2070 degrees, which reads back as 90 degrees and slot 2 in StopSpin.
            iTween.RotateTo(main.gameObject, iTween.Hash("rotation", -new Vector3(0, 0, 360) * 5 - new Vector3(0, 0, (8 - index) * 45), "time", 5f));

            yield return new WaitForSeconds(5f);
            // Slot 4, or the isSlotDebug flag, leads to the mini game branch instead of the reward
            // overlay.
            if (index != 4 && !Yodo1Manager.isSlotDebug) {
                overView = Global.loader.Get("ui_jackpot_over").AddComponent<JackpotOverView>();
                overView.Open();
                yield return new WaitForSeconds(1.2f);
                EventManager.Instance.SendEvent(new GameEvent("slot_awards"));
                yield return new WaitForSeconds(3.8f);
                Stop();
            } else {
                RemoveJackpotMain();
                miniDel();
            }
        }
    }

    IEnumerator StopSpin () {
        // Rounds the final angle to the nearest 45-degree slot: 95 degrees gives (95 + 22.5) / 45
        // = 2, and an angle just under 360 gives slot 0.
        reward = System.Convert.ToInt32(main.localRotation.eulerAngles.z + 22.5f) / 45 % 8;
        yield return new WaitForSeconds(1f);
        closeDel(reward);
    }

    public void Open () {
        PullFromCache();

        clicked = false;
        resultRotate = false;
        myTransform.localScale = Vector3.zero;
        spin_button.scriptWithMethodToInvoke = this;
        spin_button.methodToInvoke = "Spin";
        iTween.ScaleTo(myGameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3f, "easeType", iTween.EaseType.linear));
        Global.MainCamera.enabled = false;

        jackpotMain.position = Vector3.zero;
    }

    public void Close () {
        PushToCache();
        main.rotation = Quaternion.Euler(Vector3.zero);
        Global.MainCamera.enabled = true;
    }

    public void Stop () {
        StartCoroutine(StopSpin());
    }

    public void RemoveJackpotMain () {
        iTween.MoveTo(jackpotMain.gameObject, iTween.Hash("position", jackpotMain.position + new Vector3(0f, 7f, 0f), "time", 1f));
    }
}
