/// <summary>
/// Lets an object handle an IEvent and report a true or false result.
/// </summary>
public interface IEventListener
{
    bool HandleEvent(IEvent evt);
}
