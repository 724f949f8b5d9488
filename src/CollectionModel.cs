/// <summary>
/// Data row giving a collection id and four item fields, Item1 to Item4.
/// </summary>
public class CollectionModel
{
    public int Id;

    public int Item1;

    public int Item2;

    public int Item3;

    public int Item4;
}
