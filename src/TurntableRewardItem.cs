/*
 * Displays one turntable prize. Init binds the icon sprite and a label, and RefreshItem stores the
 * data and copies its icon and name onto them.
 */
using UnityEngine;

/// <summary>
/// 转盘奖励物品
/// </summary>
public class TurntableRewardItem : ItemBase
{
    public float stopAngleMin;
    public float stopAngleMax;
    private UISprite picIcon;    //物品的ICON
    private UILabel lblName;     //物品的名字

    private TurntableData data;
    public TurntableData Data
    {
        get
        {
            return data;
        }

        set
        {
            data = value;
        }
    }

    protected override void Init()
    {
        base.Init();
        picIcon = transform.Find("picItemIcon").GetComponent<UISprite>();
        // The label bound as lblName is the child named lblItemNum; RefreshItem writes the prize
        // name into it.
        lblName = transform.Find("lblItemNum").GetComponent<UILabel>();
    }

    public void RefreshItem(TurntableData data)
    {
        Data = data;
        picIcon.spriteName = data.Data.icon;
        lblName.text = data.Data.name;
    }
}
