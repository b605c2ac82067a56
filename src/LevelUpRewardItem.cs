/*
 * Shows one reward of a level up: its icon and amount.
 */
public class LevelUpRewardItem : ItemBase
{
    private static readonly string[] IconNames = { string.Empty, GameConfig.CellIconName, GameConfig.DiamondsIconName, GameConfig.GoldIconName, GameConfig.RunwayIconName };

    /// <summary>
    /// Set once the item shows a reward; LevelUpView clears it on opening, so that the first reward
    /// of a level fills the first item and the next one the second.
    /// </summary>
    public bool isRefresh;

    private UISprite picIcon;

    private UILabel lblValue;

    protected override void Init()
    {
        base.Init();
        picIcon = transform.Find("picIcon").GetComponent<UISprite>();
        lblValue = transform.Find("lblValue").GetComponent<UILabel>();
    }

    public void RefreshItem(LevelUpRewardType type, int value)
    {
        isRefresh = true;
        picIcon.spriteName = IconNames[(int)type];
        lblValue.text = "+" + (type == LevelUpRewardType.Gold ? ViewTools.GoldToString(value) : value.ToString());
    }
}
