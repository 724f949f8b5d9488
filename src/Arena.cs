/*
 * Spawns monsters onto a moving belt, reuses their game objects per monster id, and passes bullet
 * hits and belt events to the owner through delegates. Init must run first: it builds the
 * container, one pool per id in SystemConfig.MonsterList, the belt view and a fixed ring of
 * ARENA_MONSTER_NUMBER hit-point models, and starts the spawn loop once the tutorial is done. The
 * spawn coroutine waits while move is false, spawns one monster, then counts only unpaused time
 * before the next. Each new MonsterView is wired back to this class, hits lower the shared
 * ArenaMonsterModel, and DestroyMonster pools or destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Arena : MonoBehaviour, IModular
{

    /// <summary>
    /// Comma-separated ids such as "2,5"; each spawn picks one at random, and null means id 1. An
    /// id with no pool in cacheMonsters makes the pool lookup throw KeyNotFoundException.
    /// </summary>
    public string availableMonster;   /* 可用怪物id */

    /// <summary>
    /// Monsters now on the belt, which Play and Pause walk; killed and pooled ones are removed, and
    /// tutorial monsters are never added.
    /// </summary>
    public IList<GameObject> monsterList;   /* 怪物列表 */

    public BeltView beltView;
    /// <summary>
    /// bulletDel is invoked after every hit without a null check, so it must be set before the
    /// first bullet lands.
    /// </summary>
    public delegate void BulletTriggerEnterDelegate(GameObject bullet,MonsterView view);
    public BulletTriggerEnterDelegate bulletDel;

    public delegate void MonsterAttackedDelegate(GameObject monster);

    public delegate bool MonsterDeadDelegate(MonsterModel model);

    public delegate void SlotTriggerEnterDelegate();

    /// <summary>
    /// Invoked only for hits that leave the monster above zero hit points.
    /// </summary>
    public MonsterAttackedDelegate attackedDel;

    /// <summary>
    /// Receives the view's MonsterModel through MonsterDead, and its bool goes back to the view.
    /// </summary>
    public MonsterDeadDelegate monsterDeadDel;

    public SlotTriggerEnterDelegate slotDel;

    /// <summary>
    /// Parent of monsters made by the random-id CreateMonster; the positioned overload leaves its
    /// new objects unparented.
    /// </summary>
    private GameObject containerMonster;

    /* 是否开始移动 */
    private bool move;

    /* 场景中的怪物模型 关卡计算 */
    private ArenaMonsterModel[] monsterModelList;

    /* 当前怪物索引 */
    private int currentMonsterIndex;

    /// <summary>
    /// Pool keyed by monster id, holding frozen objects; DestroyMonster adds one only while a queue
    /// holds fewer than 3.
    /// </summary>
    private Dictionary<int, Queue> cacheMonsters;

    public void Init()
    {
        this.containerMonster = new GameObject("container_monster");
        this.monsterList = new List<GameObject>();

        this.cacheMonsters = new Dictionary<int, Queue>();
        foreach (MonsterModel model in SystemConfig.MonsterList)
        {
            this.cacheMonsters.Add(model.Id, new Queue());
        }

        beltView = this.transform.FindChild("belt").gameObject.AddComponent<BeltView>();

        // Ring of hit-point models indexed by slot; a slot's model can outlive its game object and
        // be reused.
        monsterModelList = new ArenaMonsterModel[Config.ARENA_MONSTER_NUMBER];
        this.currentMonsterIndex = 0;
        this.transform.localScale = new Vector3(1, 1, 1);

        // Before the tutorial ends no automatic spawning starts, and CreateTutorialMonster places
        // monsters instead.
        if (Global.TutorialStep >= Config.TUTORIAL_TOTAL_STEP)
        {
            ContinuousMonster();
        }
        
    }

    /// <summary>
    /// 开始移动
    /// </summary>
    public void Play()
    {
        // Resumes the belt and every listed monster, then sets move so the spawn coroutine spawns
        // and counts time again.
        beltView.Play();

        foreach (GameObject go in this.monsterList)
        {
            if (go != null)
            {
                go.GetComponent<MonsterView>().Play();
            }
        }
        this.move = true;
    }

    /// <summary>
    /// 暂停怪物运动
    /// </summary>
    public void Pause()
    {
        // Clearing move also freezes the spawn countdown in RepeatCreateMonster.
        beltView.Pause();

        foreach (GameObject go in this.monsterList)
        {
            if (go != null)
            {
                go.GetComponent<MonsterView>().Pause();
            }
        }
        this.move = false;
    }

    /// <summary>
    /// 暂停传送带运动
    /// </summary>
    public void BeltViewPause()
    {
        beltView.Pause();
    }

    /// <summary>
    /// Each call starts another coroutine, so calling it twice doubles the spawn rate.
    /// </summary>
    public void ContinuousMonster()
    {
        StartCoroutine(RepeatCreateMonster());
    }

    /// <summary>
    /// 创建怪物
    /// </summary>
    public void CreateMonster()
    {
        // Random.Range with ints excludes the upper bound, so "2,5" picks index 0 or 1.
        int monsterId = 0;
        if (this.availableMonster == null)
        {
            monsterId = 1;
        }
        else
        {
            string[] monsters = this.availableMonster.Split(',');
            monsterId = System.Convert.ToInt32(monsters[Random.Range(0, monsters.Length)]);
        }

        // A slot whose model still has hit points is reused, so a monster that left the screen
        // alive comes back with its damage; null (set on a kill) or zero hp gets a fresh model.
        if (monsterModelList[currentMonsterIndex] == null || monsterModelList[currentMonsterIndex].currentHp<=0)
        {
            MonsterModel monsterModel = SystemConfig.GetMonsterById(monsterId);
            monsterModelList[currentMonsterIndex] = new ArenaMonsterModel(monsterModel);
        }

        if (this.monsterList == null)
        {
            this.monsterList = new List<GameObject>();
        }

        GameObject obj = null;
        MonsterView view;

        // The pool is chosen from the slot's model id, which differs from monsterId when the slot
        // was reused.
        Queue queue = this.cacheMonsters[this.monsterModelList[currentMonsterIndex].MonsterModel.Id];
        if (queue.Count > 0)
        {
            obj = queue.Dequeue() as GameObject;
            view = obj.GetComponent<MonsterView>();
            
        }
        else
        {            
            obj = Instantiate(Resources.Load("Prefab/Monster/monster_" + monsterModelList[currentMonsterIndex].MonsterModel.Id)) as GameObject;
            obj.transform.parent = this.containerMonster.transform;
            view = obj.AddComponent<MonsterView>();

            // Callbacks are attached only on creation; pooled objects keep them, so they are not
            // added twice.
            view.bulletDel += new MonsterView.BulletTriggerEnterDelegate(OnBulletTriggerEnter);
            view.outScreenDel += new MonsterView.OutScreenDelegate(DestroyMonster);
            view.monsterToSlotDel += new MonsterView.MonsterToSlot(MonsterDead);
            view.slotDel += new MonsterView.SlotTriggerEnterDelegate(OnSlotTriggerEnter);
            view.tutorialStopDel += new MonsterView.TutorialMonsterStopDelegate(BeltViewPause);
        }

        view.monsterModel = monsterModelList[currentMonsterIndex];
        // Every spawn starts at x = -4, keeping the prefab's y and z.
        obj.transform.position = new Vector3(-4, obj.transform.position.y, obj.transform.position.z);
        view.monsterIndex = currentMonsterIndex;
        this.monsterList.Add(obj);
        view.Init();
        view.Play();
        
        // Advances the ring and wraps: with 5 slots, index 4 goes back to 0.
        currentMonsterIndex++;
        if (currentMonsterIndex > monsterModelList.Length - 1)
        {
            currentMonsterIndex = 0;
        }
    }

    /// <summary>
    /// Unlike the other overload, this always replaces the model at index with full hit points,
    /// takes x from position, and leaves currentMonsterIndex unchanged.
    /// </summary>
    public void CreateMonster(Vector3 position, int index)
    {
        int monsterId = 0;
        if (this.availableMonster == null)
        {
            monsterId = 1;
        }
        else
        {
            string[] monsters = this.availableMonster.Split(',');
            monsterId = System.Convert.ToInt32(monsters[Random.Range(0, monsters.Length)]);
        }

        MonsterModel monsterModel = SystemConfig.GetMonsterById(monsterId);
        monsterModelList[index] = new ArenaMonsterModel(monsterModel);

        if (this.monsterList == null)
        {
            this.monsterList = new List<GameObject>();
        }

        GameObject obj = null;
        MonsterView view;

        Queue queue = this.cacheMonsters[this.monsterModelList[index].MonsterModel.Id];
        if (queue.Count > 0)
        {
            obj = queue.Dequeue() as GameObject;
            view = obj.GetComponent<MonsterView>();

        }
        else
        {
            obj = Instantiate(Resources.Load("Prefab/Monster/monster_" + monsterModelList[index].MonsterModel.Id)) as GameObject;
            view = obj.AddComponent<MonsterView>();

            view.bulletDel += new MonsterView.BulletTriggerEnterDelegate(OnBulletTriggerEnter);
            view.outScreenDel += new MonsterView.OutScreenDelegate(DestroyMonster);
            view.monsterToSlotDel += new MonsterView.MonsterToSlot(MonsterDead);
            view.slotDel += new MonsterView.SlotTriggerEnterDelegate(OnSlotTriggerEnter);
            view.tutorialStopDel += new MonsterView.TutorialMonsterStopDelegate(BeltViewPause);
        }

        view.monsterModel = monsterModelList[index];

        view.monsterIndex = index;

        obj.transform.position = new Vector3(position.x, obj.transform.position.y+0, obj.transform.position.z);

        this.monsterList.Add(obj);
        view.Init();
        view.Play();

    }

    /// <summary>
    /// Index 1 gives id 4, index 2 gives id 1, any other index leaves id 0. The monster is always
    /// freshly instantiated, never pooled or listed, and starts at x = -3.5.
    /// </summary>
    public void CreateTutorialMonster(int index)
    {
        int monsterId = 0;

        if (index == 1)
        {
            monsterId = 4;
        }
        else if (index == 2)
        {
            monsterId = 1;
        }

        MonsterModel monsterModel = SystemConfig.GetMonsterById(monsterId);
        monsterModelList[index] = new ArenaMonsterModel(monsterModel);

        GameObject obj = null;
        MonsterView view;


        obj = Instantiate(Resources.Load("Prefab/Monster/monster_" + monsterModelList[index].MonsterModel.Id)) as GameObject;
        view = obj.AddComponent<MonsterView>();

        view.bulletDel += new MonsterView.BulletTriggerEnterDelegate(OnBulletTriggerEnter);
        view.outScreenDel += new MonsterView.OutScreenDelegate(DestroyMonster);
        view.monsterToSlotDel += new MonsterView.MonsterToSlot(MonsterDead);
        view.slotDel += new MonsterView.SlotTriggerEnterDelegate(OnSlotTriggerEnter);
        view.tutorialStopDel += new MonsterView.TutorialMonsterStopDelegate(BeltViewPause);

        view.isTutorialMonster = true;
        view.monsterModel = monsterModelList[index];
        view.monsterIndex = index;
        obj.transform.position = new Vector3(-3.5f, obj.transform.position.y, obj.transform.position.z);

        view.Init();
        view.Play();

    }


    /// <summary>
    /// 销毁怪物（移除怪物列表）
    /// </summary>
    /// <param name="monsterGo"></param>
    public void DestroyMonster(GameObject monsterGo)
    {
        // Tutorial monsters are destroyed outright. Others leave the list and are frozen into
        // their id's pool while it holds fewer than 3, so a fourth is destroyed.
        if (monsterGo != null)
        {
            MonsterView view = monsterGo.GetComponent<MonsterView>();

            if(monsterGo.GetComponent<MonsterView>().isTutorialMonster == true)
            {
                view.Destroy();
            }
            else
            {
                if (this.monsterList != null)
                {
                    this.monsterList.Remove(monsterGo);
                    Queue queue = this.cacheMonsters[view.monsterModel.MonsterModel.Id];
                    if (queue.Count < 3)
                    {
                        view.Freeze();
                        queue.Enqueue(monsterGo);
                    }
                    else
                    {
                        view.Destroy();
                    }
                }
            }
        }

    }


    /// <summary>
    /// Polls every 0.1 s and counts only while move is true: with ARENA_MONSTER_CREATE_VELOCITY of
    /// 2, twenty unpaused ticks pass between spawns.
    /// </summary>
    private IEnumerator RepeatCreateMonster()
    {
        while (true)
        {
            float addTime = 0;
            while (!this.move)
            {
                yield return new WaitForSeconds(0.1f);
            }

            CreateMonster();
            addTime = 0;
            while (addTime < Config.ARENA_MONSTER_CREATE_VELOCITY)
            {
                yield return new WaitForSeconds(0.1f);

                if (this.move)
                {
                    addTime += 0.1f;
                }
            }
        }
    }

    /// <summary>
    /// 子弹碰触到怪物回调
    /// </summary>
    /// <param name="view"></param>
    /// <param name="bullet"></param>
    void OnBulletTriggerEnter(MonsterView view, GameObject bullet)
    {
        
        // One hit costs one hit point. At zero the ring slot is cleared so the next spawn there
        // gets a fresh model; bulletDel fires on both outcomes, after Dead or Hit.
        view.monsterModel.currentHp--;
        if (view.monsterModel.currentHp <= 0)
        {
            this.monsterModelList[view.monsterIndex] = null;
            this.monsterList.Remove(view.gameObject);
            view.Dead();
        }
        else
        {
            this.attackedDel(view.gameObject);
            view.Hit();

        }
        this.bulletDel(bullet,view);
        
        
    }

    /// <summary>
    /// Forwards the monster's MonsterModel to monsterDeadDel.
    /// </summary>
    private bool MonsterDead(GameObject monster)
    {
        return this.monsterDeadDel(monster.GetComponent<MonsterView>().monsterModel.MonsterModel);
    }

    /// <summary>
    /// Invoke throws if slotDel was never assigned.
    /// </summary>
    private void OnSlotTriggerEnter()
    {
        slotDel.Invoke();
    }

    

    /// <summary>
    /// Acts only when the monster's x is below 1.5; after one second it respawns in the same slot,
    /// shifted right by BELT_VELOCITY.
    /// </summary>
    private IEnumerator CreateMonsterAfterDead(GameObject monster)
    {
        Vector3 position = monster.transform.position;
        if (position.x < 1.5)
        {
            MonsterView view = monster.GetComponent<MonsterView>();
            int index = view.monsterIndex;
            yield return new WaitForSeconds(1);
            position = new Vector3(position.x + Config.BELT_VELOCITY, position.y, position.z);
            this.CreateMonster(position, index);
        }
    }
}
