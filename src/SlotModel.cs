/// <summary>
/// Data row giving a slot entry's item id, percentage and drop list string.
/// </summary>
public class SlotModel
{
    public int Id;

    public int ItemId;

    public double Percentage;

    public string DropList;
}
