using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通知管理类
/// </summary>
public class NotifyManager : MonoBehaviour, IEventListener
{
    /// <summary>
    /// Achievement and check texts. Show drains this queue before notifyMonsterQueue.
    /// </summary>
    private Queue notifyQueue;   /* 成就通知队列 */
    /// <summary>
    /// Monster unlock texts. Shown only while notifyQueue is empty.
    /// </summary>
    private Queue notifyMonsterQueue;    /* 解锁怪物通知队列 */
    private GameObject currentNotice;

    public enum NotifyState
    {
        Normal,     /* 成就通知 */
        Check,
        Monster,    /* 怪物解锁通知 */
    }

    /**********************************************
    * 类型: IEventListener
    * Function: HandleEvent
    * Description: 处理事件的回调方法
    * Input: evt:    事件对象
    * OutPut: 无
    **********************************************/
    bool IEventListener.HandleEvent(IEvent evt)
    {
        // Every event is routed to a queue and nothing is shown here. Names other than the three
        // registered ones are ignored.
        switch (evt.GetEventName())
        {
            case "notify_normal":
                Insert(evt.GetEventInfo().ToString(), NotifyState.Normal);
                break;
            case "notify_check":
                Insert(evt.GetEventInfo().ToString(), NotifyState.Check);
                break;
            case "notify_monster":
                Insert(evt.GetEventInfo().ToString(), NotifyState.Monster);
                break;
            default:
                break;
        }
        // Always returns false, whichever event arrives.
        return false;
    }

    /**********************************************
    * 类型: 内置函数
    * Function: Awake
    * Description: 初始化通知队列并注册侦听事件
    * Input: 无
    * OutPut: 无
    * 
    * Ps.在enable之前调用
    **********************************************/
    void Awake()
    {
        // The queues are created before the listeners are registered, so an event sent before
        // Start is queued too.
        this.notifyQueue = new Queue();
        this.notifyMonsterQueue = new Queue();
        RegisterEvents();
    }

    /**********************************************
    * 类型: 内置函数
    * Function: Start
    * Description: 定时显示通知
    * 时机: 第一次调度Update()之前
    * Input: 无
    * OutPut: 无
    * 
    * Ps.仅在第一次接启动时调用
    **********************************************/
    void Start()
    {
        // Show runs 1 second after Start and then every second, so at most one new notice starts
        // per second. The string must match the method name.
        InvokeRepeating("Show", 1, 1);
    }

    public void Insert(string param, NotifyState state)
    {
        switch (state)
        {
            case NotifyState.Normal:
                notifyQueue.Enqueue(param);
                break;
            case NotifyState.Check:
                // param must be a numeric check id. int.Parse throws on anything else.
                CheckModel checkModel = SystemConfig.GetCheckById(int.Parse(param));
                notifyQueue.Enqueue(checkModel.Description);
                break;
            case NotifyState.Monster:
                notifyMonsterQueue.Enqueue(param);
                break;
        }
    }

    public void Show()
    {
        // Only one notice is on screen at a time. currentNotice compares equal to null again once
        // Unity destroys the notice object.
        if (Global.GameState == GameState.State.GameStart
            && currentNotice == null)
        {
            if (notifyQueue.Count > 0)
            {
                currentNotice = UnityFactory.Notify(notifyQueue.Dequeue().ToString());
            }
            else if (notifyMonsterQueue.Count > 0)
            {
                currentNotice = UnityFactory.Notify_UnlockMonster(notifyMonsterQueue.Dequeue().ToString());
            }
        }
    }

    /// <summary>
    /// 注册侦听事件
    /// </summary>
    private void RegisterEvents()
    {
        EventManager.Instance.AddListener(this, "notify_normal");
        EventManager.Instance.AddListener(this, "notify_check");
        EventManager.Instance.AddListener(this, "notify_monster");
    }
}
