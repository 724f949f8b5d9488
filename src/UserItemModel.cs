/// <summary>
/// Pairs an item id with a count, set to one when only the id is given, and looks up its item
/// definition from SystemConfig when asked.
/// </summary>
public class UserItemModel
{
    public int itemId;
    public int count;
    public UserItemModel() { }
    public UserItemModel(int id)
    {
        itemId = id;
        count = 1;
    }
    public UserItemModel(int id, int count)
    {
        itemId = id;
        this.count = count;
    }

    public ItemModel GetItemModel()
    {
        return SystemConfig.GetItemById(itemId);
    }
}
