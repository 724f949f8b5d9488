//游戏事件
public class GameEvent : IEvent
{
    /// <summary>
    /// The name EventManager uses to find the event's listeners.
    /// </summary>
    private string eventName;
    /// <summary>
    /// The payload, which handlers cast to the type they expect: int, string, Hashtable or a model.
    /// </summary>
    private object eventInfo;

    public GameEvent(string eventName) : this(eventName, null)
    {
    }

    public GameEvent(string eventName, object eventInfo)
    {
        this.eventName = eventName;
        this.eventInfo = eventInfo;
    }

    public string GetEventName()
    {
        return eventName;
    }

    public object GetEventInfo()
    {
        return eventInfo;
    }
}
