/*
 * Routes named events to the listeners registered under each name. The instance that runs Awake
 * last becomes the static Instance every caller uses, so it has to be awake before any AddListener
 * call. A listener added twice under a name is called twice.
 */
using System.Collections.Generic;
using UnityEngine;

//事件管理器
public class EventManager : MonoBehaviour
{
    public static EventManager Instance;

    private Dictionary<string, List<IEventListener>> listeners = new Dictionary<string, List<IEventListener>>();

    void Awake()
    {
        Instance = this;
    }

    public void AddListener(IEventListener listener, string eventName)
    {
        if (!listeners.ContainsKey(eventName))
        {
            listeners[eventName] = new List<IEventListener>();
        }
        listeners[eventName].Add(listener);
    }

    //按添加的顺序通知，第一个返回true的监听者结束这个事件
    public bool SendEvent(IEvent evt)
    {
        List<IEventListener> list;
        if (!listeners.TryGetValue(evt.GetEventName(), out list))
        {
            return false;
        }
        // The list is copied, so listeners added while an event is handled don't disturb the loop
        // and hear only later events.
        foreach (IEventListener listener in list.ToArray())
        {
            if (listener.HandleEvent(evt))
            {
                return true;
            }
        }
        return false;
    }
}
