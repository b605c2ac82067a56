/*
 * Chances of the levels a falling egg may hold (DownGiftConfig_Item). The table is read by
 * position in the egg's level range: row 1 is the range's lowest level, row 2 the next, and so
 * on; the caller sets the actual dragon level on the data it gets.
 */
using LocalModels.Bean;

public class DownGiftModule : DataModule
{
    public override string GetName()
    {
        return DataNames.DownGiftData;
    }

    protected override void Load()
    {
        // Loaded now, so a missing table fails when the module is registered; rows are looked up
        // when asked for.
        Tables.GetDownGiftConfig_ItemModelInstance().GetAllElements();
    }

    /// <summary>
    /// A new data for the given position in the level range, or null past the table.
    /// </summary>
    public DownGiftData GetDataByLevel(int level)
    {
        DownGiftConfig_Item item = Tables.GetDownGiftConfig_ItemModelInstance().GetElementById(level);
        if (item == null)
        {
            return null;
        }
        return new DownGiftData(item);
    }
}

public class DownGiftData
{
    public DownGiftData(DownGiftConfig_Item data)
    {
        Data = data;
    }

    public DownGiftConfig_Item Data { get; private set; }

    /// <summary>
    /// Dragon level this chance is for.
    /// </summary>
    public int Level { get; set; }
}
