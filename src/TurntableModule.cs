/*
 * The turntable's six sectors in table order (TurntableConfig_Item); a sector's id is the reward
 * TurntableView gives when the wheel stops on it.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class TurntableModule : DataModule
{
    public List<TurntableData> listTurntableData = new List<TurntableData>();

    public override string GetName()
    {
        return DataNames.TurntableData;
    }

    protected override void Load()
    {
        foreach (TurntableConfig_Item item in Tables.GetTurntableConfig_ItemModelInstance().GetAllElements())
        {
            listTurntableData.Add(new TurntableData(item));
        }
    }
}

public class TurntableData
{
    public TurntableData(TurntableConfig_Item data)
    {
        Data = data;
    }

    public TurntableConfig_Item Data { get; private set; }
}
