/*
 * The lucky upgrade of a shop buy (BuyUpLevelConfig_Item), by how many levels the bought dragon
 * lies below the player's highest: how much a buy without upgrade raises the upgrade chance, and
 * what the upgrade costs in diamonds.
 */
using LocalModels.Bean;

public class BuyLevelUpModule : DataModule
{
    public override string GetName()
    {
        return DataNames.BuyLevelUpData;
    }

    protected override void Load()
    {
        // Loaded now, so a missing table fails when the module is registered; rows are looked up
        // when asked for.
        Tables.GetBuyUpLevelConfig_ItemModelInstance().GetAllElements();
    }

    /// <summary>
    /// The row for this level difference, or null past the table (no chance is added then).
    /// </summary>
    public BuyLevelUpData GetDataByLevelDifference(int levelDifference)
    {
        BuyUpLevelConfig_Item item = Tables.GetBuyUpLevelConfig_ItemModelInstance().GetElementById(levelDifference);
        if (item == null)
        {
            return null;
        }
        return new BuyLevelUpData(item);
    }
}

public class BuyLevelUpData
{
    public BuyLevelUpData(BuyUpLevelConfig_Item data)
    {
        Data = data;
    }

    public BuyUpLevelConfig_Item Data { get; private set; }
}
