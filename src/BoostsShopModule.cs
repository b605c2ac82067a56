/*
 * The boosts: gold worth some hours of the best dragon's earnings, sold for diamonds
 * (BoostsShop_Item). The turntable's gold rewards give the same amounts as boosts 1 and 2.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public enum BoostID
{
    ClickTimesTwo = 1,
    ClickTimesThree = 2,
}

public class BoostsShopModule : DataModule
{
    public List<BoostsShopData> listData = new List<BoostsShopData>();

    public override string GetName()
    {
        return DataNames.BoostsShopData;
    }

    protected override void Load()
    {
        foreach (BoostsShop_Item item in Tables.GetBoostsShop_ItemModelInstance().GetAllElements())
        {
            listData.Add(new BoostsShopData(item));
        }
    }

    public BoostsShopData GetDataByID(int id)
    {
        return listData.Find(data => data.Data.id == id);
    }
}

public class BoostsShopData
{
    public BoostsShopData(BoostsShop_Item data)
    {
        Data = data;
    }

    public BoostsShop_Item Data { get; private set; }

    /// <summary>
    /// Seconds of earnings the boost is worth; its gold is a dragon's GoldSecond times this.
    /// </summary>
    public int Multiple
    {
        get { return Data.hours * 3600; }
    }
}
