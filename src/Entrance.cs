/*
 * Boots the game when its object starts. It links the UI manager to this object's camera, shows a
 * cover screen with a progress bar and a random tip, loads resources and cached objects, and then
 * runs a version check. When the device has no network, the check is skipped and its completion
 * handler runs at once with null. Either way, that handler fills the bar, adds the event, server
 * and game components, and loads configs and saved user data, in that order.
 */
using UnityEngine;

public class Entrance : MonoBehaviour
{
    private UISlider progressBar;

    void Start()
    {
        //初始化UIManager
        InitUIManager();

        //初始化界面
        Init();
    }

    private void InitUIManager()
    {
        // Expects a child named UI Manager that holds a UIManager, and a Camera on this same
        // object; the first UI camera slot is pointed at that camera.
        Global.UIManager = transform.FindChild("UI Manager").gameObject.GetComponent<UIManager>();

        //关联uimanager 对象Uicamera
        var uiCamera = gameObject.GetComponent<Camera>();
        Global.UIManager.rayCamera = uiCamera;
        Global.UIManager.uiCameras[0].camera = uiCamera;
    }

    private void Init()
    {
        //加载封面界面
        if(Yodo1Manager.isCmcc_Valdedor || Yodo1Manager.isCmcc_Baidu)
        {
            Global.ui_Cover = UnityEngine.Object.Instantiate(Resources.Load("Prefab/UI/ui_cover_cmcc")) as GameObject;
        }
        else if(Yodo1Manager.isTencent)
        {
            Global.ui_Cover = UnityEngine.Object.Instantiate(Resources.Load("Prefab/UI/ui_cover_tencent")) as GameObject;
        }
        else if(Yodo1Manager.isUnicom)
        {
            Global.ui_Cover = UnityEngine.Object.Instantiate(Resources.Load("Prefab/UI/ui_cover_cmcc")) as GameObject;
        }
        else
        {
            Global.ui_Cover = UnityEngine.Object.Instantiate(Resources.Load("Prefab/UI/ui_cover")) as GameObject;
        }

        // The cover prefab must have children named bar and tips. Random.Range with integers
        // excludes the upper bound, so the tip index runs from 0 to 4.
        progressBar = Global.ui_Cover.transform.FindChild("bar").GetComponent<UISlider>();
        Global.tips = new string[] { Config.L_TIP1, Config.L_TIP2, Config.L_TIP3, Config.L_TIP4, Config.L_TIP5 };
        Global.ui_Cover.transform.FindChild("tips").GetComponent<SpriteText>().Text = Config.L_TIPS + Global.tips[Random.Range(0, Global.tips.Length)];

        //加载资源
        Global.resource = GameObject.Find("Resource");
        Global.loader = Global.resource.GetComponent<ResourceLoader>();

        //加载缓存对象
        UnityFactory.Loading();

        //游戏版本检测
        Global.version = gameObject.AddComponent<Version>();
        // The progress handler is attached before the check starts so that every progress report
        // moves the bar.
        Global.version.updateProgressDel += UpdateLoadingProgress;
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Global.version.VersionCheck(VersionCheck_Complete);
        }
        else
        {
            VersionCheck_Complete(null);
        }
    }

    /// <summary>
    /// api is not read here, so the offline path's null and an online result lead to the same
    /// setup.
    /// </summary>
    private void VersionCheck_Complete(APIInfo api)
    {
        progressBar.Value = 1;

        //------------------------------------初始化公共组件--------------------------------//

        //初始化和加载，事件管理器
        gameObject.AddComponent<EventManager>();

        //添加API Helper
        gameObject.AddComponent<CAPI>();

        //加载系统数据
        SystemConfig.LoadingConfigs();

        //加载数据
        LoadData();

        //加载主要预设体
        LoadGame();


        // True only when running in the Windows editor.
        Global.debuger = (Application.platform == RuntimePlatform.WindowsEditor) ? true : false;
        Global.isNotReturn = false;
        Global.isMonsterIntroduce = false;
    }

    //加载数据
    private void LoadData()
    {
        //加载游戏数据
        UnityFactory.LoadData();

        //启动或者激活次数增加
        Global.UserData.loginTimes++;

        //刷新记录的客户端游戏时长
        Global.UserData.lastTotalOnlineTime = Global.UserData.totalOnlineTime;

        //游戏初始化引导领取时间
        Global.TutorialStep = Global.UserData.tutorialCompleteStep;

        //关闭新手引导射箭
        Global.TutorialShoot = false;
    }

    private void LoadData_CallBack(APIInfo info)
    {
    }

    //加载游戏对象
    private void LoadGame()
    {
        gameObject.AddComponent<GameManager>();
        
    }

    //Loading updata callBack
    private void UpdateLoadingProgress()
    {
        progressBar.Value = Global.version.checkingProgress;
    }
}
