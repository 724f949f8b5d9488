/// <summary>
/// Gives an event a name and an untyped info object.
/// </summary>
public interface IEvent
{
    string GetEventName();          
    object GetEventInfo();          
}
