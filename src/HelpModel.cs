/// <summary>
/// Data row pairing a help id with its info text.
/// </summary>
public class HelpModel
{
    public int Id;

    public string Info;
}
