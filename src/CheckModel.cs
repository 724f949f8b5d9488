/// <summary>
/// Data row pairing a check id with the description NotifyManager shows.
/// </summary>
public class CheckModel
{
    public int Id;

    public string Description;
}
