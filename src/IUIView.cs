/// <summary>
/// Contract for UI views that respond to a close click.
/// </summary>
public interface IUIView
{
    void OnClickClose();
}
