/*
 * Holds one item's data row, including store fields and a Cost whose CostType names one of four
 * kinds.
 */
using System;
public class ItemModel
{
    public int Id;

    public int ItemId;

    public string Name;

    public string Type;

    public string Description;

    public string Bool2d;

    public string Bool3d;

    public float Cost;

    /// <summary>
    /// CAdd | CReduce | WAdd | WReduce
    /// </summary>
    public string CostType;

    public string Instore;

    public string ProductId;
}
