/// <summary>
/// Data row linking a bullet id to an item id and damage.
/// </summary>
public class BulletModel
{
    public int Id;

    public int ItemId;

    public int Damage;
}
