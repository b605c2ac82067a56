/*
 * The dragons (merge items), one per level, from the MergeItem_Item table. Ids equal levels, so
 * callers look a dragon up by either. Lookups past the last level give null: a merge of the
 * highest dragon finds no next level.
 */
using System;
using System.Collections.Generic;
using LocalModels.Bean;

public class MergeItemModule : DataModule
{
    public List<MergeItemData> listData = new List<MergeItemData>();

    public override string GetName()
    {
        return DataNames.MergeItemData;
    }

    protected override void Load()
    {
        foreach (MergeItem_Item item in Tables.GetMergeItem_ItemModelInstance().GetAllElements())
        {
            listData.Add(new MergeItemData(item));
        }
    }

    public MergeItemData GetDataByLevel(int level)
    {
        return listData.Find(data => data.Data.level == level);
    }

    public MergeItemData GetDataByID(int id)
    {
        return listData.Find(data => data.Data.id == id);
    }
}

/// <summary>
/// One dragon level and the values derived from its row.
/// </summary>
public class MergeItemData
{
    private readonly int giftMinLevel;
    private readonly int giftMaxLevel;
    private readonly int goldenMinLevel;
    private readonly int goldenMaxLevel;

    public MergeItemData(MergeItem_Item data)
    {
        Data = data;
        ParseLevels(data.giftLevels, out giftMinLevel, out giftMaxLevel);
        ParseLevels(data.goldenLevels, out goldenMinLevel, out goldenMaxLevel);
    }

    public MergeItem_Item Data { get; private set; }

    /// <summary>
    /// Gold a second while running: one lap's earning spread over the lap's seconds.
    /// </summary>
    public double GoldSecond
    {
        get { return Data.earning / Data.speed; }
    }

    /// <summary>
    /// Player exp a merge gives.
    /// </summary>
    public int MergetExp
    {
        get { return Data.mergeExp; }
    }

    /// <summary>
    /// Gold paid for the dragon on the bin.
    /// </summary>
    public double DeleteItemValue
    {
        get { return Data.sellGold; }
    }

    /// <summary>
    /// Lowest level a falling egg may hold while this is the highest dragon.
    /// </summary>
    public int GetGiftMinLevel
    {
        get { return giftMinLevel; }
    }

    public int GetGiftMaxLevel
    {
        get { return giftMaxLevel; }
    }

    /// <summary>
    /// Lowest level a golden egg may hold while this is the highest dragon.
    /// </summary>
    public int GetGoldenDragonDataMinLevel
    {
        get { return goldenMinLevel; }
    }

    public int GetGoldenDragonDataMaxLevel
    {
        get { return goldenMaxLevel; }
    }

    /// <summary>
    /// Reads a "min,max" pair; a table value in any other form throws.
    /// </summary>
    private static void ParseLevels(string levels, out int min, out int max)
    {
        string[] parts = levels.Split(',');
        if (parts.Length != 2)
        {
            throw new FormatException("Expected \"min,max\" levels, got: " + levels);
        }
        min = int.Parse(parts[0]);
        max = int.Parse(parts[1]);
    }
}
