/*
 * Plays the jackpot win overlay. Open scales the text in, drifts the coin group upward and starts
 * a coroutine that streams pooled coins, each animated by JackpotOverCoinView. Close stops that
 * stream and restores the coin group's starting position, so the next Open begins from the same
 * place.
 */
using UnityEngine;
using System.Collections;

public class JackpotOverView : MyBehaviour {
    Transform txt;
    Transform coins;
    Vector3 initCoinsPosition;

    void Awake() {
        init ();
        txt = myTransform.FindChild("txt");
        coins = myTransform.FindChild("coins");

        initCoinsPosition = coins.localPosition;
    }

    IEnumerator CreateCoins(){
        yield return new WaitForSeconds(1f);

        // After a 1 second wait, 50 coins are spawned 0.05 seconds apart, so the stream lasts
        // about 2.5 seconds.
        for(int i = 0; i < 50; i++){
            CreateCoin();
            yield return new WaitForSeconds(0.05f);
        }
    }

    void CreateCoin() {
        GameObject coin = Global.loader.Get("coin");

        coin.transform.parent = this.transform;
        coin.transform.localScale *= 1.5f;
        coin.layer = myGameObject.layer;
        coin.AddComponent<JackpotOverCoinView>().Move();
    }

    public void Open(){
        PullFromCache();
        iTween.ScaleFrom(txt.gameObject, new Vector3(0f, 0f, 0f), 0.5f);
        iTween.MoveTo(coins.gameObject, iTween.Hash("position", coins.position + new Vector3(0f, 5f, 0f), "time", 3f, "easeType", iTween.EaseType.linear));
        // Started by name so that the StopCoroutine(string) call in Close can stop it.
        StartCoroutine("CreateCoins");
    }

    public void Close(){
        StopCoroutine("CreateCoins");
        coins.localPosition = initCoinsPosition;
        PushToCache();
    }
}
