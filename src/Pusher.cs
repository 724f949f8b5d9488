/*
 * Runs a coin-pusher board: it spawns physics coins and item cards under two container objects,
 * tracks ordinary coins and items in the coins and items lists, and reports each piece that falls
 * through delegates the owner assigns. Init must run first, because it builds the containers,
 * attaches PusherView and WallView, and rebuilds saved coins, items and wall time. Play and Pause
 * toggle the shared move flag, and every spawning coroutine waits on it before creating anything.
 * The counters coinsWaitforCreate, jackpotCoins and rewardCoinNumber hold coins that coroutines
 * release in batches or one at a time. Wall, shock and spider events are passed outward through
 * the wall and skill delegates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pusher : MyBehaviour, IModular {

    // 代理
    // 投币代理
    public delegate void CoinFallDelegate(bool win, CoinView.CoinType type, int value);
    /// <summary>
    /// CoinFall invokes this with no null check, so the owner must assign it before any coin can
    /// fall.
    /// </summary>
    public CoinFallDelegate CoinFallDel;
    // 卡片代理
    public delegate void ItemFallDelegate(int itemId, bool win);
    /// <summary>
    /// Receives the item id and true for a won item, or 0 and false for a lost one.
    /// </summary>
    public ItemFallDelegate itemFallDel;
    // 墙壁升降代理
    public delegate void SetWallTimeDelegate(float wallTime);
    public SetWallTimeDelegate wallDel;
    public delegate void WallUpDelegate();
    public WallUpDelegate wallUpDel;
    // 技能使用完毕代理
    public delegate void SkillOverDelegate(int id);
    /// <summary>
    /// Receives 2 when a shock finishes, and whatever id the spider view passes when its skill
    /// ends.
    /// </summary>
    public SkillOverDelegate skillOverDel;

    // 挂点
    private GameObject containerCoin;
    private GameObject containerItem;
    private GameObject coinWaker;
    private GameObject box;
    private GameObject spiderGo;
    private SkillSpiderView spider;
    /// <summary>
    /// True between Play and Pause; the spawning coroutines poll it, so queued coins and items wait
    /// while the board is paused.
    /// </summary>
    private bool move;

    // 物理组件
    public PusherView pusherView;
    public WallView wallView;

    // 特效
    private CoinFlashView coinFlashView;
    private CoinFlashView coinFlashLeftView;
    private CoinFlashView coinFlashRightView;

    // 视图组件
    public IList<CoinView> coins;
    /// <summary>
    /// Read only in Init to restore a saved board, and iterated without a null check, so it must be
    /// set before Init.
    /// </summary>
    public List<PusherCoinModel> initCoins;
    public IList<ItemView> items;
    public List<PusherItemModel> initItems;
    /// <summary>
    /// Only a positive value is applied in Init; zero or less leaves the wall timer untouched.
    /// </summary>
    public float initWallTime = 0f;

    // Use this for initialization
    public void Init() {
        containerCoin = new GameObject("container_coin");
        containerItem = new GameObject("container_item");

        box = transform.FindChild("box").gameObject;
        // 推盘子
        pusherView = transform.FindChild("pusher").gameObject.AddComponent<PusherView>();
        // Each full push of the pusher plate queues 30 reward coins through RewardCoins.
        pusherView.fullPushOverDel += RewardCoins;

        // 升降墙壁
        wallView = transform.FindChild("wall").gameObject.AddComponent<WallView>();
        wallView.Init();
        wallView.wallDel += SetWallTime;
        wallView.wallUpDel += WallUp;

        // 创建硬币
        coins = new List<CoinView>();
        items = new List<ItemView>();
        // Restored coins keep their saved position and rotation but get no force.
        foreach (PusherCoinModel c in initCoins) {
            CreateCoin(new Vector3(c.p_x, c.p_y, c.p_z), new Vector3(c.r_x, c.r_y, c.r_z));
        }
        foreach (PusherItemModel i in initItems) {
            CreateItem(i.id, new Vector3(i.p_x, i.p_y, i.p_z), new Vector3(i.r_x, i.r_y, i.r_z));
        }
        // 墙壁时间
        if (initWallTime > 0) {
            AddWallTime(initWallTime);
        }
        // 金币框提示
        GameObject coinFlash = Global.loader.Get("coin_flash");
        coinFlashView = coinFlash.GetComponent<CoinFlashView>();
        GameObject coinFlashLeft = Global.loader.Get("coin_flash_left");
        coinFlashLeftView = coinFlashLeft.GetComponent<CoinFlashView>();
        GameObject coinFlashRight = Global.loader.Get("coin_flash_right");
        coinFlashRightView = coinFlashRight.GetComponent<CoinFlashView>();
        coinWaker = transform.FindChild("box/coin_waker").gameObject;
        // The coin waker stays hidden except while a shock is running.
        coinWaker.SetActiveRecursively(false);
        spiderGo = Global.loader.Get("spider");
        spider = spiderGo.GetComponent<SkillSpiderView>();
        // The callback is assigned before spider.Init so the spider can report its end from the
        // start.
        spider.skillOverDel = SkillOver;
        spider.Init();
    }

    public void Play() {
        pusherView.Play();
        wallView.Play();
        move = true;
        // Started by name so that Pause can stop it with the same string.
        StartCoroutine("CreateCoins");
    }

    public void Pause() {
        pusherView.Pause();
        wallView.Pause();
        move = false;
        // Stopping the loop leaves coinsWaitforCreate untouched, so queued coins resume after the
        // next Play.
        StopCoroutine("CreateCoins");
    }

    public void CreateCoin() {
        CreateCoin(new Vector3(Random.Range(-0.1f, 0.1f), 4.4f, -1.25f));
    }
    public void CreateCoin(int count) {
        // Only queues the count; CCoin releases them at most 15 per second while the board moves.
        coinsWaitforCreate += count;
    }

    // 免费银币
    public void CreateSliverCoin(int count) {
        if (coins == null) {
            coins = new List<CoinView>();
        }
        for (int i = 0; i < count; i++) {
            float x = 0f;
            float z = -1.25f - 0.6f * (i / 5);
            float y = 4.4f + Random.Range(-1.5f, 1.5f);
            switch (i % 5) {
                case 1: x = -0.6f; break;
                case 2: x = 0.6f; break;
                case 3: x = -1.2f; break;
                case 4: x = 1.2f; break;
            }
            Vector3 position = new Vector3(x, y, z);
            GameObject coinGo = Global.loader.Get("coin_sliver");
            Rigidbody rigid = coinGo.AddComponent<Rigidbody>();
            // A coin is positioned, tagged, configured and tracked only when a Rigidbody was
            // obtained; otherwise the fetched object is left as it is.
            if (rigid != null) {
                coinGo.transform.parent = containerCoin.transform;
                coinGo.transform.position = position;
                coinGo.tag = "coin";
                rigid.mass = Config.COIN_MASS;
                rigid.drag = Config.COIN_DRAG;
                rigid.angularDrag = Config.COIN_ANGULARDRAG;
                CoinView coin = coinGo.AddComponent<CoinView>();
                coin.coinFallDel += CoinFall;
                coin.value = 1;
                coin.coinType = CoinView.CoinType.Coin;
                coins.Add(coin);
            }
        }
    }

    public void CreateCoin(Vector3 position) {
        CreateCoin(position, Vector3.zero, Vector3.zero);
    }

    public void CreateCoin(Vector3 position, Vector3 rotation) {
        CreateCoin(position, rotation, Vector3.zero);
    }
    /// <summary>
    /// Both shorter overloads pass a zero force, and the force is applied only after mass and drag
    /// are set.
    /// </summary>
    public void CreateCoin(Vector3 position, Vector3 rotation, Vector3 force) {
        if (coins == null) {
            coins = new List<CoinView>();
        }

        GameObject coinGo = Global.loader.Get("coin");
        Rigidbody rigid = coinGo.AddComponent<Rigidbody>();
        if (rigid != null) {
            coinGo.transform.parent = containerCoin.transform;
            coinGo.transform.position = position;
            coinGo.transform.rotation = Quaternion.Euler(rotation.x, rotation.y, rotation.z);
            coinGo.tag = "coin";
            rigid.mass = Config.COIN_MASS;
            rigid.drag = Config.COIN_DRAG;
            rigid.angularDrag = Config.COIN_ANGULARDRAG;
            CoinView coin = coinGo.AddComponent<CoinView>();
            coin.coinFallDel += CoinFall;
            coin.value = 1;
            coin.coinType = CoinView.CoinType.Coin;
            coinGo.GetComponent<Rigidbody>().AddForce(force);
            coins.Add(coin);
        }
    }

    /// <summary>
    /// Picks a random tracked coin and may swap it for a special coin at the same spot. An empty
    /// list gives Random.Range(0, 0) = 0, which takes the early return.
    /// </summary>
    public void RandomCreateSpecialCoin(int type) {
        int count = coins.Count;
        int index = Random.Range(0, count);
        // 第一个金币是带路金币
        if (index == 0) {
            return;
        }
        CoinView coin = coins[index];
        float r = Random.Range(0f, 1f);
        Vector3 pos = coin.transform.position;
        int itemId = 0;
        IList<SpecialCoinModel> list = SystemConfig.GetSpecialCoinListByType(type);
        // Each entry's three rates form one slice, and r is walked down through the slices. With
        // totals 0.2 and 0.3 and r = 0.35, the first check fails, leaving r = 0.15, which matches
        // the second entry. If r passes every slice, itemId stays 0 and the coin is kept.
        foreach (SpecialCoinModel scm in list) {
            float total = scm.Rate1 + scm.Rate2 + scm.Rate3;
            if (r <= total) {
                itemId = scm.ItemId;
                break;
            } else {
                r -= total;
            }
        }
        if (itemId > 0) {
            coins.Remove(coin);
            coin.Destroy();
            CreateSpecialCoin(itemId, pos);
        }
    }

    /// <summary>
    /// Each coin gets its own coroutine, so all of them wait for move independently.
    /// </summary>
    public void CreateSpecialCoin(int itemId, int count) {
        for (int i = 0; i < count; i++) {
            StartCoroutine(CreateSpecialCoin(itemId));
        }
    }
    public IEnumerator CreateSpecialCoin(int itemId) {
        while (!move) {
            yield return new WaitForSeconds(0.1f);
        }
        CreateSpecialCoin(itemId, new Vector3(Random.Range(-1f, 1f), Random.Range(2.5f, 4.5f), -3f));
    }
    private void CreateSpecialCoin(int itemId, Vector3 position) {
		// Special coins are not added to the coins list, so RandomCreateSpecialCoin never picks
		// them, and CoinFall's Remove finds nothing for them.
		GameObject coinGo = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Coin/coin_" + itemId.ToString())) as GameObject;
        coinGo.transform.parent = containerCoin.transform;
        coinGo.transform.position = position;
        coinGo.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        coinGo.tag = "coin";
        // 特效
        GameObject go = UnityFactory.CreateEffect("coin_effect");
        go.transform.parent = coinGo.transform;
        go.transform.localPosition = Vector3.zero;

        Rigidbody rigid = coinGo.AddComponent<Rigidbody>();
        rigid.mass = Config.COIN_MASS;
        rigid.drag = Config.COIN_DRAG;
        rigid.angularDrag = Config.COIN_ANGULARDRAG;
        CoinView coin = coinGo.AddComponent<CoinView>();
        coin.coinFallDel += CoinFall;
        // Any other itemId leaves value and coinType as CoinView initialises them.
        switch (itemId) {
            // 金币
            case 7000:
                coin.value = 2;
                coin.coinType = CoinView.CoinType.Coin;
                break;
            case 7001:
                coin.value = 5;
                coin.coinType = CoinView.CoinType.Coin;
                break;
            case 7002:
                coin.value = 10;
                coin.coinType = CoinView.CoinType.Coin;
                break;
            // 经验
            case 7003:
                coin.value = 5;
                coin.coinType = CoinView.CoinType.XP;
                break;
            case 7004:
                coin.value = 10;
                coin.coinType = CoinView.CoinType.XP;
                break;
            case 7005:
                coin.value = 30;
                coin.coinType = CoinView.CoinType.XP;
                break;
            // 全满
            case 7006:
                coin.value = 3;
                coin.coinType = CoinView.CoinType.Full;
                break;
            case 7007:
                coin.value = 5;
                coin.coinType = CoinView.CoinType.Full;
                break;
            case 7008:
                coin.value = 10;
                coin.coinType = CoinView.CoinType.Full;
                break;
            // 银币
            case 7009:
                coin.value = 10;
                coin.coinType = CoinView.CoinType.Coin;
                break;
            // 技能卡
            case 8000:
            // Skill cards carry their own itemId as value, so the fall handler can tell the two
            // skills apart.
            case 8001:
                coin.value = itemId;
                coin.coinType = CoinView.CoinType.Skill;
                break;
            default:
                break;
        }
    }

    public void CoinFall(CoinView coin) {
        // A coin below PUSHER_GET_RANGE on z counts as won and lights the centre flash. Otherwise
        // it is lost and lights the left or right flash by the sign of x, with x = 0 going right.
        // Each flash opens only if it is not already in use.
        if (coin.myTransform.position.z < Config.PUSHER_GET_RANGE) {
            // 胜利
            CoinFallDel(true, coin.coinType, coin.value);
            if (!coinFlashView.isUse) {
                coinFlashView.Open();
            }
        } else {
            CoinFallDel(false, coin.coinType, coin.value);
            if (coin.transform.position.x < 0f) {
                if (!coinFlashLeftView.isUse) {
                    coinFlashLeftView.Open();
                }
            } else {
                if (!coinFlashRightView.isUse) {
                    coinFlashRightView.Open();
                }
            }
        }
        // The coin is reported before it leaves tracking and is destroyed.
        coins.Remove(coin);
        coin.Destroy();
    }

    public void CreateItem(int id) {
        // Drops at a random point with x from -1 to 1, y from 2 to 5 and z from -4 to -2.
        CreateItem(id, new Vector3(Random.Range(-1f, 1f), Random.Range(2f, 5f), Random.Range(-4f, -2f)));
    }
    public void CreateItem(int id, int count) {
        for (int i = 0; i < count; i++) {
            CreateItem(id);
        }
    }
    public void CreateItem(int id, Vector3 position) {
        CreateItem(id, position, new Vector3(0f, 180f, 270f), Vector3.zero);
    }
    public void CreateItem(int id, Vector3 position, Vector3 rotation) {
        CreateItem(id, position, rotation, Vector3.zero);
    }
    public void CreateItem(int id, Vector3 position, Vector3 rotation, Vector3 force) {
        // Creation runs in a coroutine so that items requested while paused appear only once move
        // is true.
        StartCoroutine(CItem(id, position, rotation, force));
    }
    private IEnumerator CItem(int id, Vector3 position, Vector3 rotation, Vector3 force) {
        while (!move) {
            yield return new WaitForSeconds(0.1f);
        }
        if (items == null) {
            items = new List<ItemView>();
        }

        GameObject itemGo = UnityFactory.CreateItem(id, true, true);
        itemGo.transform.parent = containerItem.transform;
        itemGo.transform.position = position;
        itemGo.transform.rotation = Quaternion.Euler(rotation.x, rotation.y, rotation.z);
        ItemView item = itemGo.AddComponent<ItemView>();
        item.itemFallDel += ItemFall;
        // Uses GetComponent rather than AddComponent, so it depends on UnityFactory.CreateItem
        // having already given the item a Rigidbody.
        Rigidbody rigid = itemGo.GetComponent<Rigidbody>();
        rigid.AddForce(force);
        rigid.mass = Config.COLLECTION_MASS;
        rigid.drag = Config.COLLECTION_DRAG;
        rigid.angularDrag = Config.COLLECTION_ANGULARDRAG;
        item.itemId = id;
        items.Add(item);
    }

    public void ItemFall(ItemView item) {
        if (item.transform.position.z < Config.PUSHER_GET_RANGE) {
            itemFallDel(item.itemId, true);
        } else {
            itemFallDel(0, false);
        }
        items.Remove(item);
        item.Destroy();
    }

    public void FullPush() {
        pusherView.FullPush();
    }

    public void AddWallTime() {
        AddWallTime(Config.WALL_TIME);
    }
    public void AddWallTime(float time) {
        wallView.AddWallTime(time);
    }

    /*
     * ********************
     * 铁柱模式
     * 1. 金币平均掉下
     * ********************
     */
    private bool isCreatingCoins;
    private int coinsWaitforCreate;
    /// <summary>
    /// Ticks once per second and spawns only while move is true.
    /// </summary>
    private IEnumerator CreateCoins() {
        while (true) {
            if (move) {
                CCoin();
            }
            yield return new WaitForSeconds(1f);
        }
    }
    private void CCoin() {
        if (coinsWaitforCreate > 0) {
            // Capped at 15 per tick, which is three rows of five. For example, 40 queued coins
            // come out as 15, 15 and 10 over three ticks.
            int c = coinsWaitforCreate > 15 ? 15 : coinsWaitforCreate;
            coinsWaitforCreate -= c;
            for (int i = 0; i < c; i++) {
                float x = 0f;
                float z = -1.25f - 0.6f * (i / 5);
                float y = 4.4f + Random.Range(-1.5f, 1.5f);
                switch (i % 5) {
                    case 1: x = -0.6f; break;
                    case 2: x = 0.6f; break;
                    case 3: x = -1.2f; break;
                    case 4: x = 1.2f; break;
                }
                CreateCoin(new Vector3(x, y, z));
            }
        }
    }

    /*
     * ********************
     * 时空模式
     * 1. 自动缓慢下金币
     * ********************
     */
    private bool isJackpotCoinMode;
    private int jackpotCoins;
    /// <summary>
    /// The flag keeps a single JackpotCoinMode running; counts added while it runs are drained by
    /// that same loop.
    /// </summary>
    public void JackpotCoin(int count) {
        jackpotCoins += count;
        if (!isJackpotCoinMode) {
            StartCoroutine("JackpotCoinMode");
        }
    }
    private IEnumerator JackpotCoinMode() {
        isJackpotCoinMode = true;
        int times = 0;
        while (jackpotCoins > 0) {
            if (move) {
                JackpotCoin();
                times++;
                // Batches drop every 2 seconds while moving, and the count is polled every second
                // while paused.
                yield return new WaitForSeconds(2f);
            } else {
                yield return new WaitForSeconds(1f);
            }
        }
        isJackpotCoinMode = false;
    }
    private void JackpotCoin() {
        if (jackpotCoins > 0) {
            // Up to 25 coins, five rows, drop at a fixed height of 4.4, and every coin in a batch
            // shares one random rotation.
            int c = jackpotCoins > 25 ? 25 : jackpotCoins;
            jackpotCoins -= c;
            Vector3 rotation = new Vector3(Random.Range(0f, 360f), 0f, Random.Range(0f, 360f));
            for (int i = 0; i < c; i++) {
                float x = 0f;
                float z = -1.25f - 0.6f * (i / 5);
                float y = 4.4f;
                switch (i % 5) {
                    case 1: x = -0.6f; break;
                    case 2: x = 0.6f; break;
                    case 3: x = -1.2f; break;
                    case 4: x = 1.2f; break;
                }
                CreateCoin(new Vector3(x, y, z), rotation);
            }
        }
    }


    /// <summary>
    /// Lays 25 coins in a 5×5 grid at y = 1.1, starting at z = -2.5, immediately and whether or not
    /// the board is moving.
    /// </summary>
    public void InitGameCoins() {
        for (int i = 0; i < 25; i++) {
            float x = 0f;
            float z = -2.5f - 0.6f * (i / 5);
            float y = 1.1f;
            switch (i % 5) {
                case 1: x = -0.6f; break;
                case 2: x = 0.6f; break;
                case 3: x = -1.2f; break;
                case 4: x = 1.2f; break;
            }
            CreateCoin(new Vector3(x, y, z));
        }
    }

    public void RewardCoins() {
        RewardCoin(30);
    }

    //奖币
    private bool rewardCoinMode;
    private int rewardCoinNumber;
    /// <summary>
    /// Same single-coroutine pattern as JackpotCoin. Coins drop one every 0.1 seconds at random
    /// points with random rotations until the count is used up.
    /// </summary>
    public void RewardCoin(int count) {
        rewardCoinNumber += count;
        if (!rewardCoinMode) {
            StartCoroutine(RewardCoinsMiddle());
        }

    }
    private IEnumerator RewardCoinsMiddle() {
        rewardCoinMode = true;
        while (rewardCoinNumber > 0) {
            while (!move) {
                yield return new WaitForSeconds(1f);
            }
            Vector3 position = new Vector3(Random.Range(-0.5f, 0.5f), 4f, Random.Range(-3.7f, -2.7f));
            Vector3 rotation = new Vector3(Random.Range(0f, 360f), 0f, Random.Range(0f, 360f));
            CreateCoin(position, rotation);
            rewardCoinNumber--;
            yield return new WaitForSeconds(0.1f);
        }
        rewardCoinMode = false;
    }
    public void RewardItem(int count) {
        StartCoroutine(RewardItemMiddle(count));
    }
    /// <summary>
    /// Each call runs its own loop. The integer Random.Range excludes its upper bound, so ids range
    /// from 3001 to 3019.
    /// </summary>
    private IEnumerator RewardItemMiddle(int count) {
        while (count > 0) {
            while (!move) {
                yield return new WaitForSeconds(1f);
            }
            int randomItemId = Random.Range(3001, 3020);
            CreateItem(randomItemId);
            count--;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /***特殊卡牌***/
    // 震动地面
    public bool Shock() {
        // Stops any running shake and levels the box, so a repeated shock restarts from a flat
        // box. The method always reports success.
        StopCoroutine("StartShock");
        box.transform.rotation = Quaternion.Euler(Vector3.zero);
        StartCoroutine("StartShock");
        return true;
    }
    private IEnumerator StartShock() {
        coinWaker.SetActiveRecursively(true);
        iTween.ShakeRotation(box, iTween.Hash("amount", new Vector3(Config.PUSHER_SHOCK_ANGLE, 0, Config.PUSHER_SHOCK_ANGLE), "time", Config.PUSHER_SKOCK_TIME, "easeType", iTween.EaseType.spring));
        yield return new WaitForSeconds(Config.PUSHER_SKOCK_TIME);
        coinWaker.SetActiveRecursively(false);
        box.transform.rotation = Quaternion.Euler(Vector3.zero);
        // Skill id 2 is reported only after the shake time has passed and the box has been
        // levelled again.
        SkillOver(2);
    }
    // 蜘蛛网
    public bool Spider() {
        // Starts the web only when the spider is not already in use, and returns whether it
        // started.
        if (!spider.isUse) {
            spider.PullFromCache();
            spider.StartSpider();
            return true;
        }
        return false;
    }

    private void WallUp() {
        // Forwarded without a null check, so wallUpDel and wallDel must be assigned before the
        // wall raises these events.
        wallUpDel();
    }

    private void SetWallTime(float wallTime) {
        wallDel(wallTime);
    }

    /***技能控制***/
    private void SkillOver(int skillId) {
        skillOverDel(skillId);
    }
}
