/// <summary>
/// Data row pairing an item id with three float rates, Rate1 to Rate3.
/// </summary>
public class SpecialCoinModel
{
    public int Id;

    public int ItemId;

    public float Rate1;

    public float Rate2;

    public float Rate3;
}
