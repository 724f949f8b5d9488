/*
 * Shows the loaded bullets as up to four toggle buttons, hiding any button whose number exceeds
 * Config.MAX_BULLET_NUMBER; a maximum of 2 hides btn3 and btn4.
 */
using UnityEngine;

public class ReloadView : MonoBehaviour {
    UIStateToggleBtn btn1;
    UIStateToggleBtn btn2;
    UIStateToggleBtn btn3;
    UIStateToggleBtn btn4;

    void Awake () {
        btn1 = transform.FindChild("btn1").GetComponent<UIStateToggleBtn>();
        btn2 = transform.FindChild("btn2").GetComponent<UIStateToggleBtn>();
        btn3 = transform.FindChild("btn3").GetComponent<UIStateToggleBtn>();
        btn4 = transform.FindChild("btn4").GetComponent<UIStateToggleBtn>();

        for (int i = 1; i <= 4; i++) {
            if (Config.MAX_BULLET_NUMBER < i) {
                transform.FindChild("btn" + i).gameObject.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Button i is on when number is at least i. For 2, btn1 and btn2 turn on while btn3 and btn4
    /// turn off; zero or less turns all off, and above 4 turns all on.
    /// </summary>
    public void SetValue (int number) {
        if (number > 3) {
            btn4.SetState(1);
         } else {
            btn4.SetState(0);
        }
        if (number > 2) {
            btn3.SetState(1);
        } else {
            btn3.SetState(0);
        }
        if (number > 1) {
            btn2.SetState(1);
        } else {
            btn2.SetState(0);
        }
        if (number > 0) {
            btn1.SetState(1);
        } else {
            btn1.SetState(0);
        }
    }
}
