/*
 * Builds a one-entry scroll list that shows play statistics from Global.UserData followed by every
 * line in Logger.Info. It closes its popup while Escape is held.
 */
using UnityEngine;
using System;

public class LogView : MonoBehaviour
{
    private UIScrollList list;

    void Start()
    {
        Init();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            OnClickClose();
        }
    }

    private void Init()
    {
        list = transform.FindChild("content").GetComponent<UIScrollList>();
        // All text goes into a single instantiated log_child entry, which is added to the list
        // only after it is filled.
        GameObject go = GameObject.Instantiate(Resources.Load("Prefab/Log/log_child")) as GameObject;
        SpriteText content = go.transform.FindChild("info").GetComponent<SpriteText>();
        content.Text += "-- Information --\n";
        content.Text += "Total Bullets : " + Global.UserData.totalBullet + "\n";
        content.Text += "Total Miss Bullets : " + Global.UserData.totalMissBullet + "\n";
        content.Text += "Win Coins : " + Global.UserData.earnCoins + "\n";
        content.Text += "Lost Coins : " + Global.UserData.loseCoins + "\n";
        content.Text += "Win Items : " + Global.UserData.earnItems + "\n";
        content.Text += "Lost Items : " + Global.UserData.loseItems + "\n";
        content.Text += "Jackpot TImes : " + Global.UserData.completeJackpot + "\n";
        content.Text += "MiniGame TImes : " + Global.UserData.completePrize + "\n";
        // Time.time counts seconds since the game started and is cut to whole seconds here. The
        // total adds it to the stored lastTotalOnlineTime.
        content.Text += "Play Time : " + Utili.ConvertInt2ShortTime(Convert.ToInt32(Time.time)) + "\n";
        content.Text += "Total Play TIme : " + Utili.ConvertInt2ShortTime(Convert.ToInt32(Global.UserData.lastTotalOnlineTime + Time.time)) + "\n\n";
       
        content.Text += "-- Log --\n";

        // Entries are appended with no separator, so each Logger.Info string must carry its own
        // line break to show on its own line.
        foreach (string text in Logger.Info)
        {
            content.Text += text;
        }
        list.AddItem(go);
    }

    public void OnClickClose()
    {
        gameObject.GetComponent<UIPopView>().Destroy();
    }
}
