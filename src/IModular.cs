/// <summary>
/// Contract for modules with separate Init, Pause and Play steps.
/// </summary>
public interface IModular
{
    void Init();
    void Pause();
    void Play();
}
