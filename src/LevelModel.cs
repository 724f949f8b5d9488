/// <summary>
/// Data row pairing a level id with a count.
/// </summary>
public class LevelModel
{
    public int Id;

    public int Count;
}
