/*
 * The treasure chest's tables: the chances of a golden egg's levels (GoldenDragonEggGiftConfig_Item,
 * read by position in the egg's level range like the falling eggs) and the chances of the chest's
 * two rewards by the number of empty cells (TreasureGiftConfig_Item, whose id is the fewest empty
 * cells a row applies to).
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class TreasureGiftModule : DataModule
{
    private readonly List<TreasureGiftData> listTreasureData = new List<TreasureGiftData>();

    public override string GetName()
    {
        return DataNames.TreasureGiftData;
    }

    protected override void Load()
    {
        foreach (TreasureGiftConfig_Item item in Tables.GetTreasureGiftConfig_ItemModelInstance().GetAllElements())
        {
            listTreasureData.Add(new TreasureGiftData(item));
        }
        listTreasureData.Sort((x, y) => x.Data.id.CompareTo(y.Data.id));
    }

    /// <summary>
    /// A new data for the given position in the golden egg's level range, or null past the table.
    /// </summary>
    public GoldenDragonEggGiftData GetGoldenDragonDataByLevel(int level)
    {
        GoldenDragonEggGiftConfig_Item item = Tables.GetGoldenDragonEggGiftConfig_ItemModelInstance().GetElementById(level);
        if (item == null)
        {
            return null;
        }
        return new GoldenDragonEggGiftData(item);
    }

    /// <summary>
    /// The row with the highest id not above emptyCells; the first row when all lie above it.
    /// </summary>
    public TreasureGiftData GetTreasureGiftDataByCellCount(int emptyCells)
    {
        TreasureGiftData result = listTreasureData[0];
        foreach (TreasureGiftData data in listTreasureData)
        {
            if (data.Data.id <= emptyCells)
            {
                result = data;
            }
        }
        return result;
    }
}

public class GoldenDragonEggGiftData
{
    public GoldenDragonEggGiftData(GoldenDragonEggGiftConfig_Item data)
    {
        Data = data;
    }

    public GoldenDragonEggGiftConfig_Item Data { get; private set; }

    /// <summary>
    /// Dragon level this chance is for.
    /// </summary>
    public int Level { get; set; }
}

public class TreasureGiftData
{
    public TreasureGiftData(TreasureGiftConfig_Item data)
    {
        Data = data;
    }

    public TreasureGiftConfig_Item Data { get; private set; }
}
