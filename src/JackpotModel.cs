/// <summary>
/// Data row giving a jackpot entry's id, name and double-precision rate.
/// </summary>
public class JackpotModel
{
    public int Id;

    public string Name;

    public double Rate;
}
