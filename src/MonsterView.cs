/*
 * Drives one monster riding the belt. Init prepares the health bar and tutorial extras, Update
 * moves the monster according to its state, and bullet or slot triggers plus the Dead path move it
 * through Idle, Dead, Clear and Destroy. When monsterToSlotDel returns true, Dead flies the
 * monster to the slot through Dead and then Clear. Otherwise the monster drifts with the belt in
 * Destroy until its death animation ends. The owner reports through the public delegates and must
 * assign them before they fire.
 */
using UnityEngine;
using System.Collections;

public class MonsterView : MonoBehaviour, IView
{
    public delegate void BulletTriggerEnterDelegate(MonsterView view, GameObject bullet);
    public delegate bool MonsterToSlot(GameObject monster);
    public delegate void OutScreenDelegate(GameObject monster);
    public delegate void SlotTriggerEnterDelegate();
    public delegate void TutorialMonsterStopDelegate();

    public enum MonsterState
    {
        Idle,
        Attacked,
        Dead,
        Clear,
        Destroy
    }

    public ArenaMonsterModel monsterModel;
    public int monsterIndex;
    public bool isTutorialMonster = false;

    public BulletTriggerEnterDelegate bulletDel;
    public OutScreenDelegate outScreenDel;
    public MonsterToSlot monsterToSlotDel;
    public SlotTriggerEnterDelegate slotDel;
    public TutorialMonsterStopDelegate tutorialStopDel;

    private bool move = false;
    private MonsterState state;
    private UISlider bloodBar;
    private Animation monsterAnim;
    private int currentIdleAnimation = 0;
    private float currentIdleWaitTime = 0;
    private GameObject lightEffect;
    private bool tutorialStop;

    public void Init()
    {
        state = MonsterState.Idle;

        // Starting the timer at 5 s instead of 0 shortens or removes the first wait before an idle
        // animation.
        currentIdleWaitTime = 5f;
        gameObject.SetActiveRecursively(true);

        // A health bar appears only for monsters with more than 1 max Hp outside the tutorial. It
        // is created once and reused when Init runs again.
        if (monsterModel.MonsterModel.Hp > 1 && !isTutorialMonster)
        {
            if (bloodBar == null)
            {
                GameObject bloodBarGo = Object.Instantiate(Resources.Load("Prefab/UI/blood_bar")) as GameObject;
                // Setting localPosition before parenting places the bar in world space at the
                // monster's x, height 4.3 and z -1. Assigning the parent afterwards keeps that
                // world position.
                bloodBarGo.transform.localPosition = new Vector3(transform.position.x, 4.3f, -1);
                bloodBarGo.transform.parent = transform;
                bloodBar = bloodBarGo.GetComponent<UISlider>();
            }
            UpdateBloodbarValue();
            Invoke("UpdateBloodbarValue", 0.2f);
        }

        if (isTutorialMonster)
        {
            // Tutorial monsters die from a single hit.
            monsterModel.currentHp = 1;
            if (monsterModel.MonsterModel.Id == 1)
            {
                lightEffect = UnityFactory.CreateEffect("tutorial_monster_light_b");
                lightEffect.transform.parent = transform;
                lightEffect.transform.localPosition = new Vector3(0, 0.37f, 0.55f);
                lightEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
            if (lightEffect != null)
            {
                lightEffect.SetActiveRecursively(false);
            }
        }
    }

    public void Destroy()
    {
        GameObject.Destroy(gameObject);
    }

    public void Freeze()
    {
        animation.Stop();
        state = MonsterState.Idle;
        gameObject.SetActiveRecursively(false);
        move = false;
    }

    public void Play()
    {
        move = true;
    }

    public void Pause()
    {
        move = false;
    }

    public void Dead()
    {
        GameObject go = UnityFactory.CreateParticleEffect("hit_dead", transform, new Vector3(0.25f, 0.25f, -1f));
        go.GetComponent<EffectView>().Show();

        // Play dead animation.
        monsterAnim.Play("m" + monsterModel.MonsterModel.Id + "_Dead", AnimationPlayMode.Stop);

        // No HPbar uses to blood board.
        if (bloodBar != null)
        {
            bloodBar.gameObject.SetActiveRecursively(false);
        }

        // monsterToSlotDel picks the death path: true sends the monster to the slot, false leaves
        // it on the belt until the dead animation finishes.
        if (monsterToSlotDel(gameObject))
        {
            state = MonsterState.Dead;
            // Nudges the body by (0.5, 0, -1) over 0.5 s, the same delay StateToDead waits before
            // the flight. The Dead state has no case in Update, so the belt no longer carries the
            // monster.
            iTween.MoveTo(gameObject, gameObject.transform.position + new Vector3(0.5f, 0, -1f), 0.5f);
            StartCoroutine(StateToDead());
        }
        else
        {
            if (monsterModel.MonsterModel.Id == 7)
            {
                GameObject smoke = UnityFactory.CreateParticleEffect("smoke", transform, new Vector3(0, -1f, 0));
                smoke.GetComponent<EffectView>().Show();
            }
            StartCoroutine(DelayDestroy());
        }
    }

    public void Hit()
    {
        if (Random.Range(0f, 1f) > 0.5f)
        {
            GameObject go = UnityFactory.CreateParticleEffect("hit", transform, new Vector3(0.25f, 0.25f, -1f));
            go.GetComponent<EffectView>().Show();
        }
        else
        {
            GameObject go = UnityFactory.CreateParticleEffect("hit_dead", transform, new Vector3(0.25f, 0.25f, -1f));
            go.GetComponent<EffectView>().Show();
        }

        if (monsterModel.MonsterModel.Id > 3)
        {
            // Play attac animation.
            monsterAnim.Play("m" + monsterModel.MonsterModel.Id + "_Hit", AnimationPlayMode.Stop);
        }

        if (bloodBar != null)
        {
            UpdateBloodbarValue();
        }
    }

    #region MonoBehaviour

    void Start()
    {
        // monsterAnim is first set here, so Hit, Dead and the idle logic need Start to have run.
        monsterAnim = GetComponent<Animation>();
    }

    void Update()
    {
        if (move)
        {
            switch (state)
            {
                case MonsterState.Idle:

                    // The first time a tutorial monster passes x 0, it is clamped to x 0 and the
                    // owner is told through tutorialStopDel. The light is then shown and the
                    // animation stopped. While tutorialStop is set, Update returns early and holds
                    // the monster still until a trigger clears the flag.
                    if (isTutorialMonster)
                    {
                        if (!tutorialStop)
                        {
                            if (transform.position.x > 0)
                            {
                                transform.position = new Vector3(0, transform.position.y, transform.position.z);
                                tutorialStopDel();
                                tutorialStop = true;
                                if (lightEffect != null && !lightEffect.active)
                                {
                                    lightEffect.SetActiveRecursively(true);
                                    animation.Stop();
                                }
                            }
                        }
                        else
                        {
                            return;
                        }
                    }

                    // Tutorial monsters never queue idle clips, although their timer still counts.
                    // For other monsters, once the timer passes Config.MONSTER_IDLE_WAIT_TIME and
                    // nothing is playing, Config.MONSTER_IDLE_TIMES clips are queued. Model 4
                    // picks between two idle clips for each entry, and model 7 spawns a love
                    // effect with each clip.
                    if (!monsterAnim.isPlaying && currentIdleWaitTime > Config.MONSTER_IDLE_WAIT_TIME && !isTutorialMonster)
                    {
                        // Play idle animation.
                        for (int i = 0; i < Config.MONSTER_IDLE_TIMES; i++)
                        {
                            if (monsterModel.MonsterModel.Id == 4 && Random.Range(0f, 1f) > 0.5f)
                            {
                                monsterAnim.Play("m" + monsterModel.MonsterModel.Id + "_Idle2", AnimationPlayMode.Queue);
                            }
                            else
                            {
                                monsterAnim.Play("m" + monsterModel.MonsterModel.Id + "_Idle", AnimationPlayMode.Queue);

                                switch (monsterModel.MonsterModel.Id)
                                {
                                    case 7:
                                        // Love effect.
                                        GameObject go = UnityFactory.CreateParticleEffect("love", transform, new Vector3(0.25f, -2, -1));
                                        go.GetComponent<EffectView>().Show();
                                        break;
                                }
                            }
                        }

                        currentIdleWaitTime = 0;
                    }
                    else
                    {
                        // Time also builds up while the queued clips play, so the wait overlaps
                        // them instead of starting after them.
                        currentIdleWaitTime += Time.deltaTime;
                    }

                    transform.Translate(Vector3.right * Config.BELT_VELOCITY * Time.deltaTime);
                    // outScreenDel fires on every frame the monster stays past x 3.615, not just
                    // once.
                    if (transform.position.x > 3.615f)
                    {
                        outScreenDel(gameObject);
                    }

                    break;

                case MonsterState.Attacked:
                    transform.Translate(Vector3.right * Config.BELT_VELOCITY * Time.deltaTime);
                    if (transform.position.x > 3.615f)
                    {
                        outScreenDel(gameObject);
                    }
                    break;

                case MonsterState.Clear:
                    // Spins around Y at 3600 degrees per second, ten turns a second, during the
                    // flight to the slot.
                    transform.Rotate(new Vector3(0, 3600, 0) * Time.deltaTime);
                    break;

                case MonsterState.Destroy:
                    transform.Translate(Vector3.right * Config.BELT_VELOCITY * Time.deltaTime);
                    break;

                default:
                    break;
            }
        }
    }

    #endregion

    #region Collider

    void OnTriggerEnter(Collider other)
    {
        switch (state)
        {
            case MonsterState.Idle:
            case MonsterState.Attacked:
                // Bullets are matched by the name Weapon gives them. A hit on a monster already at
                // 0 Hp is not reported but still hides the tutorial light.
                if (other.gameObject.name == "bullet")
                {
                    if (monsterModel.currentHp > 0)
                    {
                        bulletDel(this, other.gameObject);
                    }
                    if (lightEffect)
                    {
                        lightEffect.SetActiveRecursively(false);
                    }
                }
                break;
            case MonsterState.Clear:
                if (other.gameObject.name == "slot")
                {
                    // Switching to Destroy before notifying means the later check in StateToDead
                    // finds a state other than Clear, so it does not call slotDel a second time.
                    state = MonsterState.Destroy;
                    slotDel();
                    Destroy();
                }
                break;
            default:
                break;
        }

        // Any trigger contact, in any state, releases a tutorial monster held at x 0.
        tutorialStop = false;
    }
    #endregion

    private IEnumerator StateToDead()
    {
        yield return new WaitForSeconds(0.5f);

        Vector3 target = new Vector3(0f, 2f, -1.2f);

        state = MonsterState.Clear;

        // Tilts the monster toward the target by turning two slopes into degrees with 180/π. For a
        // monster at (1, 0, -2.2), dz/dy = -1/-2 gives about 26.57 degrees around X, and
        // -atan(1/-2) gives about 26.57 degrees around Z.
        transform.rotation = Quaternion.Euler(new Vector3(
            Mathf.Atan((transform.position.z - target.z) / (transform.position.y - target.y)) * 180 / 3.1415926f,
            0,
            -Mathf.Atan((transform.position.x - target.x) / (transform.position.y - target.y)) * 180 / 3.1415926f));

        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", new Vector3(1, 1, 1) * 0.5f,
            "time", 1f,
            "easetype", iTween.EaseType.linear
        ));
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", target,
            "time", 1,
            "easetype", iTween.EaseType.linear
        ));

        yield return new WaitForSeconds(1.1f);

        // After 1.1 s, if no slot trigger has handled it yet, the monster reports the slot itself
        // and is destroyed.
        if (state == MonsterState.Clear)
        {
            state = MonsterState.Destroy;
            slotDel();
            Destroy();
        }
    }

    private IEnumerator DelayDestroy()
    {
        // The Destroy state keeps the monster moving with the belt while this loop checks every
        // 0.1 s for the dead animation to finish.
        state = MonsterState.Destroy;
        while (monsterAnim.isPlaying)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Destroy();
    }

    private void UpdateBloodbarValue()
    {
        if (bloodBar)
        {
            // The float casts avoid integer division: 3 of 5 Hp gives 0.6 rather than 0.
            bloodBar.Value = (float)monsterModel.currentHp / (float)monsterModel.MonsterModel.Hp;
        }
    }
}
