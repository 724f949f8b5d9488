/*
 * Holds a daily bonus row whose reward string is parsed into user items on each read.
 */
using System;
using System.Collections.Generic;

public class BonusModel
{
    public int Id;

    public int ItemId;

    public int day;

    public string reward;

    /// <summary>
    /// Splits reward on '|' and each part on ',': "3,2|7,1" yields UserItemModel(3,2) and
    /// UserItemModel(7,1). A null reward or a part without a comma or integer throws.
    /// </summary>
    public IList<UserItemModel> Reward
    {
        get {
            string[] items = reward.Split('|');
            IList<UserItemModel> rewardItems = new List<UserItemModel>();
            foreach(string item in items) {
                rewardItems.Add(new UserItemModel(int.Parse(item.Split(',')[0]),int.Parse(item.Split(',')[1])));
            }
            return rewardItems;
        }
    }
}
