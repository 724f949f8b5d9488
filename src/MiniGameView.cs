/*
 * Runs a tilt-controlled catching mini game. Awake starts CreateCoins, which shows the tip for 3
 * seconds, waits 1 more, starts the countdown, then spawns a coin every 0.15 seconds while
 * coinTime is above zero. Update moves the monster from the accelerometer and counts coinTime
 * down. Each caught coin adds to gotCoinNumber and is forwarded through gotCoinDel. A second after
 * time runs out, the total goes to completeMiniGameDel.
 */
using UnityEngine;
using System.Collections;

public class MiniGameView : MonoBehaviour {
    public delegate void CompleteMiniGameDelegate(int coins);
    public CompleteMiniGameDelegate completeMiniGameDel;

    public delegate void MiniGameGotCoinDelegate(int coins);
    public MiniGameGotCoinDelegate gotCoinDel;

    /// <summary>
    /// Seconds of play. It must be set before the spawn loop checks it 4 seconds after Awake; at
    /// zero no coins fall and the game completes with 0.
    /// </summary>
    public float coinTime;
    Transform backCover;
    Transform monster;
    Transform coinLight;
    SpriteText txtGot;
    SpriteText txtTime;

    int gotCoinNumber;
    int lostCoinNumber;

    GameObject topUI;
    GameObject tip;
    int totalCoins; //for debug

    bool startMiniGame;

    void Awake() {
        startMiniGame = false;

        backCover = transform.FindChild("backcover");
        topUI = transform.FindChild("top").gameObject;
        txtGot = transform.FindChild("top/txt_got_number").GetComponent<SpriteText>();
        txtTime = transform.FindChild("top/txt_time_number").GetComponent<SpriteText>();
        monster = transform.FindChild("monster");
        coinLight = monster.transform.FindChild("light");
        tip = transform.FindChild("tip").gameObject;

        coinLight.gameObject.SetActiveRecursively(false);

        StartCoroutine(CreateCoins());

        iTween.FadeTo(backCover.gameObject, 0.8f, 0f);
        iTween.MoveFrom(topUI, iTween.Hash("position", topUI.transform.position + new Vector3(0, 1f, 0f), "time", 1f, "easeType", iTween.EaseType.linear));
    }

    void Update() {
        Vector3 acceleration = Input.acceleration;

        // On Android the acceleration's y axis, negated, drives horizontal motion; elsewhere the x
        // axis does.
        if (Application.platform == RuntimePlatform.Android) {
            monster.Translate(-new Vector3(acceleration.y, 0f, 0f) * Time.deltaTime * Config.MINI_GAME_MONSTER_SPEED);
        } else {
            monster.Translate(new Vector3(acceleration.x, 0f, 0f) * Time.deltaTime * Config.MINI_GAME_MONSTER_SPEED);
        }

        // Keeps the monster within x -2.9 to 2.9, slightly wider than the coin spawn range of -2.6
        // to 2.6.
        if (monster.localPosition.x > 2.9f) {
            monster.localPosition = new Vector3(2.9f, monster.transform.localPosition.y, monster.transform.localPosition.z);
        }

        if (monster.localPosition.x < -2.9f) {
            monster.localPosition = new Vector3(-2.9f, monster.transform.localPosition.y, monster.transform.localPosition.z);
        }

        if (coinTime > 0 && startMiniGame) {
            coinTime -= Time.deltaTime;
            // Clamped at zero so the display stops at 0.
            coinTime = coinTime < 0 ? 0 : coinTime;
        }
        
        // The cast drops fractions, so 4.9 remaining seconds show as 4.
        txtTime.Text = Utili.ConvertInt2TimeSpan((int) coinTime).ToString();
    }

    IEnumerator CreateCoins() {
        yield return new WaitForSeconds(3f);
        GameObject.Destroy(tip);
        yield return new WaitForSeconds(1f);

        startMiniGame = true;

        while (coinTime > 0) {
            CreateCoin();
            yield return new WaitForSeconds(0.15f);
        }

        yield return new WaitForSeconds(1f);
        completeMiniGameDel(gotCoinNumber);

        Debug.Log("Total:" + totalCoins);
    }

    void CreateCoin() {
        int coins = 0;

        float rand = Random.Range(0f, 1f);
        string coinPrefabName = string.Empty;

        // Each of the three rarer coins (50, 20 and 10 coins) has a 5 percent chance and the 1
        // coin piece has 85 percent, so a spawn is worth 4.85 coins on average.
        if (rand > 0.95f) {
            coinPrefabName = "mini_coin_4";
            coins = 50;
        } else if (rand > 0.90f) {
            coinPrefabName = "mini_coin_3";
            coins = 20;
        } else if (rand > 0.85f) {
            coinPrefabName = "mini_coin_2";
            coins = 10;
        } else {
            coinPrefabName = "mini_coin_1";
            coins = 1;
        }

        GameObject go = Instantiate(Resources.Load("Prefab/MiniGame/" + coinPrefabName)) as GameObject;

        MiniGameCoinView view = go.AddComponent<MiniGameCoinView>();
        view.coins = coins;
        view.gotCoinDel += GotCoin;
        view.lostCoinDel += LostCoin;
        go.transform.parent = transform;
        // Spawned at local y 5.5 at a random x; MiniGameCoinView destroys it once it falls below y
        // -6.
        go.transform.localPosition = new Vector3(Random.Range(-2.6f, 2.6f), 5.5f, 0f);
        totalCoins += coins;
    }

    void GotCoin(int coins) {
        gotCoinNumber += coins;

        // The light flash only restarts once the previous one has hidden the light again.
        if (!coinLight.gameObject.active) {
            StartCoroutine(Light());
        }

        txtGot.Text = gotCoinNumber.ToString();
        gotCoinDel(coins);

        // Only coins worth more than 1 get a text effect: 50 shows awesone, the others nice.
        if (coins > 1) {
            CreateEffect(coins);
        }
    }

    void LostCoin(int coins) {
        lostCoinNumber += coins;
    }

    IEnumerator Light() {
        coinLight.gameObject.SetActiveRecursively(true);
        // The light fades in over 0.15 seconds and is hidden again at 0.2 seconds.
        iTween.FadeFrom(coinLight.gameObject, 0f, 0.15f);
        yield return new WaitForSeconds(0.2f);
        coinLight.gameObject.SetActiveRecursively(false);
    }

    void CreateEffect(int coins) {
        string imageName = string.Empty;
        switch (coins) {
            case 50: {
                imageName = "awesone";
                break;
            }
            default: {
                imageName = "nice";
                break;
            }
        }

        GameObject go = UnityFactory.CreateEffect(imageName);
        go.transform.position = monster.position + new Vector3(0.5f, 1f, 0f);
        Debug.Log(go);
        // The effect rises 1 unit over 1 second and is destroyed when the rise ends.
        iTween.MoveTo(go, go.transform.position + new Vector3(0, 1f, 0f), 1f);
        GameObject.Destroy(go, 1f);
    }

    public void Destroy() {
        GameObject.Destroy(gameObject);
    }
}
