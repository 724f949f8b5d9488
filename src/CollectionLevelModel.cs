/// <summary>
/// Data row for a collection level: its set, coin reward and reward list.
/// </summary>
public class CollectionLevelModel
{
    public int Id;

    public int CollectionId;

    public int Set;

    public int RewardCoins;

    public string RewardList;
}
