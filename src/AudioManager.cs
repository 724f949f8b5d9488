/*
 * Plays game sound effects and background music in response to named events from EventManager.
 * Start registers for every event name, creates a container object, loads the on/off flags and
 * loads the two background tracks. After that, HandleEvent maps each event to a clip name, and
 * AddSound plays it from a child AudioSource of the container named after that clip. Background
 * music uses a separate looping child named "main", which OpenMainMusic starts and CloseMainMusic
 * destroys. The mainMusic and effectMusic flags gate both paths, and the set_music and set_sound
 * events change them.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour, IEventListener
{

    /// <summary>
    /// Whether background music is on. The game_start and user_level_up events read it, and Start
    /// assigns it directly without starting playback.
    /// </summary>
    public bool mainMusic;
    /// <summary>
    /// Whether one-shot effects may play; AddSound drops every non-looping clip while it is false.
    /// </summary>
    bool effectMusic;
    AudioClip[] mainMusicList;
    /// <summary>
    /// Parent of every AudioSource this component creates. Children are looked up by name to reuse
    /// effect sources and to find the "main" music object.
    /// </summary>
    GameObject audioContainer;
    /// <summary>
    /// While false, AddSound reuses an existing child with the clip's name instead of creating
    /// another one.
    /// </summary>
    bool isRepeat;


    /// <summary>
    /// Dispatches one event to its sound. The return value is false for every event name, including
    /// unknown ones that fall to the default case.
    /// </summary>
    bool IEventListener.HandleEvent(IEvent evt)
    {
        switch (evt.GetEventName())
        {
            case "set_music":
                // Goes through the MainMusic setter, so music starts or stops at once. The event
                // info must be a boxed bool, since unboxing anything else throws.
                MainMusic = (bool)evt.GetEventInfo();
                break;

            case "set_sound":
                // Only the flag changes. Sounds already playing keep going, and later non-looping
                // calls are then skipped or allowed.
                effectMusic = (bool)evt.GetEventInfo();
                break;

            case "game_start":
                if (mainMusic)
                {
                    // Music starts three seconds after game start, and only if it is switched on
                    // at that moment.
                    Invoke("OpenMainMusic", 3f);
                }
                break;
            //点击按钮
            case "gui_click":
                AddSound("1_Click");
                break;
            //关闭
            case "gui_close":
                AddSound("2_close");
                break;
            //得到金币
            case "got_coin":
                AddSound("3_coin_collect");
                break;
            //角子老虎机开始转动
            case "slot_start":
                // Passes 1 as the delay to the SoundView of a newly created source; a reused
                // source is replayed without it.
                AddSound("4_slot_spinning", 1);
                
                break;
            //停止
            case "slot_stop":
                AddSound("5_slot_stop");
                
                break;
            //角子老虎拉杆子成功奖励金币
            case "slot_awards":
   
                AddSound("17_extra bonus");
                
                break;
            //角子老虎爆金币
            case "slot_coins":
                string clipName = string.Empty;
                // Event info is the coin count as a boxed int. Counts 5, 10 and 25 have their own
                // clips; any other count, say 7, uses the generic many-coins clip.
                int count = (int)evt.GetEventInfo();
                switch (count)
                {
                    case 5: clipName = "26_5-coins"; break;
                    case 10: clipName = "27_10-coins"; break;
                    case 25: clipName = "28_25-coins"; break;
                    default: clipName = "6_coin_collect_many"; break;
                }
                AddSound(clipName);
                
                break;
            //角子老虎拉杆子成功奖励物品
            case "slot_item":
               
                AddSound("7_item_win");
                break;
            //角子老虎777
            case "slot_777":
                
                AddSound("8_777_bigwin");
                break;
            //弹上一个金币
            case "wall_up":
                AddSound("9_wallup");
                break;
            //发射
            case "shot":
               
                AddSound("10_Shoot_1");
                break;
            //撞击怪物
            case "hit":
               
                AddSound("11_hit");
                break;
            //金币掉下来
            case "fall_coin":
               
                AddSound("12_coin_reward");
                
                break;
            //升级啦
            case "user_level_up":
                // Both the level-up clip and a music restart depend on the music flag.
                // OpenMainMusic then picks a random track and plays it from the start.
                if (mainMusic)
                {
                    AddSound("13_levelup");
                    OpenMainMusic();
                }
                break;
            //负金币发出声音
            case "lost_coin":
                AddSound("14_coin_lost");
                break;
            //怪物受击
            case "monster_attacked":
                AddSound("15_monster_hit");
                break;
            //怪物死亡
            case "monster_dead":
                string monsterAudioName = string.Empty;
                // Event info is the monster id as a boxed int. Ids 1 to 3 share a clip, 4 and 5
                // share one, and 6 to 9 each have their own. Anything else, such as 0 or 10, uses
                // the generic death clip.
                int monsterId = (int)evt.GetEventInfo();
                switch (monsterId)
                {
                    case 1:
                    case 2:
                    case 3:
                        monsterAudioName = "29_monster1-2-3";
                        break;
                    case 4:
                    case 5:
                        monsterAudioName = "30_monster4-5";
                        break;
                    case 6:
                        monsterAudioName = "31_monster6";
                        break;
                    case 7:
                        monsterAudioName = "32_monster7";
                        break;
                    case 8:
                        monsterAudioName = "33_monster8";
                        break;
                    case 9:
                        monsterAudioName = "34_monster9";
                        break;
                    default:
                        monsterAudioName = "16_monster_death";
                        break;
                }
				AddSound(monsterAudioName);
                
                break;
            case "slot_eat_monster":
                AddSound("18_slot_monster_eat");
                break;

                //获得道具音效/得到物品
            case "got_item":
                AddSound("19_item front");
                break;

            //丢弃道具音效 		
			case"lose_item":
			case"start_game":
				AddSound("20_item side");		
				break;

             //角子老虎大奖 	
			case"jackpot_start":
				AddSound("21_demon roar");		
				break;

            //角子老虎中奖 
            case "jackpot_spin":
                AddSound("25_Jackpot spin");
                break;

			//弹出框 	
			case"ui_open":
				AddSound("22_open");		
				break;

            //全屏提示 	
            case "full_point":
                AddSound("24_full point");
                break;
            default:
                break;
        }
        return false;
    }



    /// <summary>
    /// Write-only switch for background music: true starts the "main" source, or restarts it with a
    /// random track, and false destroys it.
    /// </summary>
    public bool MainMusic
    {
        set
        {
            mainMusic = value;

            if (value)
                OpenMainMusic();
            else
                CloseMainMusic();
        }
    }


    // Use this for initialization
    void Start()
    {
        RegisterEvents();

        // Scene audio is heard through an AudioListener added to this object.
        this.gameObject.AddComponent<AudioListener>();
        // Created once here. AddSound, OpenMainMusic and CloseMainMusic all read it, so none of
        // them can work before Start has run.
        audioContainer = new GameObject("container_audio");

        //移动端
        if (Yodo1Manager.isCmcc_Valdedor)
        {
            // On the Valdedor platform, both music and effects follow IsMusicAvailable. Elsewhere
            // they come from the player's saved settings.
            if (WelneTo.Valdedor4GameBasic.IsMusicAvailable())
            {
                mainMusic = true;
                effectMusic = true;
            }
            else
            {
                mainMusic = false;
                effectMusic = false;
            }
        }
        else
        {
            // Otherwise both flags come from the saved user data that LoadData fills.
            mainMusic = Global.UserData.openMainMusic;
            effectMusic = Global.UserData.openSoundEffect;
        }



        // Exactly two tracks. OpenMainMusic picks one with Random.Range(0, 2), which returns 0 or
        // 1 because the integer upper bound is exclusive. A missing asset leaves a null entry.
        mainMusicList = new AudioClip[2];
        mainMusicList[0] = Resources.Load("Audio/0726-BGM_music_01") as AudioClip;
        mainMusicList[1] = Resources.Load("Audio/0726-BGM_music_02") as AudioClip;

    }

    //添加声音播放脚本
    void AddSound(string source)
    {
        AddSound(source, false, true, 0);
    }

    //添加声音播放脚本
    void AddSound(string source, float delayTime)
    {
        AddSound(source, false, true, delayTime);
    }


    /// <summary>
    /// Plays the clip at Resources/Audio/clipName and returns the object holding its source, or
    /// null when the clip is skipped or cannot be loaded. The first call for a clip builds a child
    /// with an AudioSource and a SoundView configured from the arguments. Later calls with the same
    /// name reuse that child and call RePlay, so their delay and playOnStart are not applied.
    /// </summary>
    GameObject AddSound(string clipName, bool isLoop, bool playOnStart, float delayTime)
    {
        // Looping clips bypass the effects switch; one-shot clips are dropped while effects are
        // off.
        if (!isLoop && !effectMusic)
            return null;

        // An unknown clip name makes the whole call a no-op that returns null.
        if (Resources.Load("Audio/" + clipName) != null)
        {
            
            GameObject go = null;
            if(!isRepeat && audioContainer.transform.FindChild(clipName))
            {
                go = audioContainer.transform.FindChild(clipName).gameObject;
            }

            if (go == null)
            {
                go = new GameObject();
                go.transform.parent = audioContainer.transform;
                go.name = clipName;
                AudioSource source = go.AddComponent<AudioSource>();
                SoundView audioView = go.AddComponent<SoundView>();
                audioView.playOnStart = playOnStart;
                audioView.delayTime = delayTime;
                source.loop = isLoop;
                source.rolloffMode = AudioRolloffMode.Linear;
                // Effects and music both play at 0.8 volume with linear rolloff.
                source.volume = 0.8f;
                source.clip = Resources.Load("Audio/" + clipName) as AudioClip;
            }
            else
            {
                go.GetComponent<SoundView>().RePlay();
            }



            return go;
        }

        return null;
    }

    //开启MainMusic
    private void OpenMainMusic()
    {
        AudioSource source;

        // Reuses the existing "main" child if present, so only one music source exists; otherwise
        // a looping one is created.
        Transform main = audioContainer.transform.FindChild("main");
        if (main == null)
        {
            GameObject goM = new GameObject();
            goM.name = "main";
            goM.transform.parent = audioContainer.transform;
            source = goM.AddComponent<AudioSource>();
            source.loop = true;
            source.rolloffMode = AudioRolloffMode.Linear;
            source.volume = 0.8f;
        }
        else
        {
            GameObject goM = main.gameObject;
            source = goM.GetComponent<AudioSource>();
        }
        // Each call switches to a randomly chosen track and restarts playback, even if music is
        // already playing.
        source.clip = mainMusicList[Random.Range(0, mainMusicList.Length)];
        source.Play();

    }


    //关闭MainMusic
    private void CloseMainMusic()
    {
        Transform main = audioContainer.transform.FindChild("main");
        if (main != null)
        {
            // Destroying the object rather than pausing means the next OpenMainMusic builds a
            // fresh source.
            Destroy(main.gameObject);
        }
    }




    private void RegisterEvents()
    {
        // Every event name handled in HandleEvent is registered here and no other; a new case is
        // only reached once a matching AddListener call is added.
        EventManager.Instance.AddListener(this, "set_music");
        EventManager.Instance.AddListener(this, "set_sound");


        EventManager.Instance.AddListener(this, "game_start");
        EventManager.Instance.AddListener(this, "gui_click");
        EventManager.Instance.AddListener(this, "gui_close");

        EventManager.Instance.AddListener(this, "got_coin");

        EventManager.Instance.AddListener(this, "slot_start");
        EventManager.Instance.AddListener(this, "slot_stop");
        EventManager.Instance.AddListener(this, "slot_coins");
        EventManager.Instance.AddListener(this, "slot_item");
        EventManager.Instance.AddListener(this, "slot_777");
        
        EventManager.Instance.AddListener(this, "wall_up");
        
        EventManager.Instance.AddListener(this, "shot");

        EventManager.Instance.AddListener(this, "hit");

        EventManager.Instance.AddListener(this, "fall_coin");
        
        EventManager.Instance.AddListener(this, "user_level_up");
        
        EventManager.Instance.AddListener(this, "lost_coin");
		
		EventManager.Instance.AddListener(this, "monster_attacked");
		EventManager.Instance.AddListener(this, "monster_dead");

        EventManager.Instance.AddListener(this, "slot_awards");
        EventManager.Instance.AddListener(this, "slot_eat_monster");
		EventManager.Instance.AddListener(this, "got_item");
		EventManager.Instance.AddListener(this, "lose_item");
		EventManager.Instance.AddListener(this, "start_game");
        EventManager.Instance.AddListener(this, "jackpot_start");
        
		EventManager.Instance.AddListener(this, "ui_open");
        EventManager.Instance.AddListener(this, "full_point");
        EventManager.Instance.AddListener(this, "jackpot_spin");

    }
}
