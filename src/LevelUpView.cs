/*
 * A level-up popup. At init it splits all levels that award diamonds into groups of three. Each
 * opening picks the group around the player's level, places up to three reward markers on a
 * progress slider and fills it from the group's start level. It then fills two reward slots from
 * what the new level adds over the previous one: cells, runways, diamonds or gold. Closing hands
 * those slot types and values to MainView, fires any pending unlock tween once, and may start
 * tutorial step 9.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

public class LevelUpView : ViewBase
{
    private UILabel lblLevel;
    private UIButton btnClose;
    private UILabel lblSliderStartLeve;
    private UISprite picSliderBg;
    private UISprite expSlider;
    private GameObject effectCaiDai;
    /// <summary>
    /// Two reward slots. type and values below are parallel arrays with the same indexes.
    /// </summary>
    private LevelUpRewardItem[] levelUpRewardItems = new LevelUpRewardItem[2];
    private SliderReward[] sliderRewards = new SliderReward[3];
    /// <summary>
    /// Each entry holds three levels from the diamond-reward list. A 0 marks an unused position in
    /// the last, partial group.
    /// </summary>
    private List<int[]> listLevelGroup = new List<int[]>();
    private LevelUpRewardType[] type = new LevelUpRewardType[2];
    /// <summary>
    /// Stores the cell or runway count gained. Diamond and gold slots store 0 here, although their
    /// item shows the amount.
    /// </summary>
    private int[] values = new int[2];

    public LevelUpView()
    {
    }

    protected override void InitView()
    {
        base.InitView();
        this.lblLevel = base.transform.Find("GroupLevel/lblLevel").GetComponent<UILabel>();
        this.levelUpRewardItems[0] = base.transform.Find("GroupReward/RewardItem1").GetComponent<LevelUpRewardItem>();
        this.levelUpRewardItems[1] = base.transform.Find("GroupReward/RewardItem2").GetComponent<LevelUpRewardItem>();
        this.sliderRewards[0] = new SliderReward();
        this.sliderRewards[0].lblLevel = base.transform.Find("GroupSlider/Reward1/lblLevel").GetComponent<UILabel>();
        this.sliderRewards[0].picIcon = base.transform.Find("GroupSlider/Reward1/picIcon").GetComponent<UISprite>();
        this.sliderRewards[0].parent = base.transform.Find("GroupSlider/Reward1").gameObject;
        this.sliderRewards[1] = new SliderReward();
        this.sliderRewards[1].lblLevel = base.transform.Find("GroupSlider/Reward2/lblLevel").GetComponent<UILabel>();
        this.sliderRewards[1].picIcon = base.transform.Find("GroupSlider/Reward2/picIcon").GetComponent<UISprite>();
        this.sliderRewards[1].parent = base.transform.Find("GroupSlider/Reward2").gameObject;
        this.sliderRewards[2] = new SliderReward();
        this.sliderRewards[2].lblLevel = base.transform.Find("GroupSlider/Reward3/lblLevel").GetComponent<UILabel>();
        this.sliderRewards[2].picIcon = base.transform.Find("GroupSlider/Reward3/picIcon").GetComponent<UISprite>();
        this.sliderRewards[2].parent = base.transform.Find("GroupSlider/Reward3").gameObject;
        this.btnClose = base.transform.Find("btnClose").GetComponent<UIButton>();
        this.lblSliderStartLeve = base.transform.Find("GroupSlider/lblSliderStartLeve").GetComponent<UILabel>();
        this.picSliderBg = base.transform.Find("GroupSlider/Slider/picBg").GetComponent<UISprite>();
        this.expSlider = base.transform.Find("GroupSlider/Slider/picFg").GetComponent<UISprite>();
        this.effectCaiDai = base.transform.Find("Effect_caidai").gameObject;
        // InitData reads listPlayerTemp, so the player table must already be loaded when the view
        // initialises.
        this.InitData();
    }

    public override void OnRegisterEvent()
    {
        base.OnRegisterEvent();
        this.btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));
    }

    public override void OnCancelEvent()
    {
        base.OnCancelEvent();
        this.btnClose.onClick.Clear();
    }

    public override void OnOpen()
    {
        base.OnOpen();
        this.RefreshUI();
        // Switching the confetti object off then on re-enables it on every opening, even when it
        // was still active from the previous one.
        this.effectCaiDai.SetActive(false);
        this.effectCaiDai.SetActive(true);
        this.levelUpRewardItems[0].isRefresh = false;
        this.levelUpRewardItems[1].isRefresh = false;
        PlaySoundManager.Instance.PlayAudio("player_LevelUp", 1f);
    }

    private IEnumerator YieldCloseEffectCaiDai()
    {
        yield return new WaitForSeconds(2f);
        this.effectCaiDai.SetActive(false);
    }

    /// <summary>
    /// Collects, in table order, the levels whose rewardDiamond is positive. It then chunks them
    /// three at a time. For example, levels 5, 10, 15 and 20 become the groups [5,10,15] and
    /// [20,0,0].
    /// </summary>
    private void InitData()
    {
        List<int> list = new List<int>();
        for (int i = 0; i < Singleton<PlayerInfo>.GetSingleton().listPlayerTemp.Count; i++)
        {
            if (Singleton<PlayerInfo>.GetSingleton().listPlayerTemp[i].rewardDiamond > 0)
            {
                list.Add(Singleton<PlayerInfo>.GetSingleton().listPlayerTemp[i].leveL);
            }
        }
        for (int i = 0; i < list.Count; i += 3)
        {
            int[] group = new int[3];
            group[0] = list[i];
            if (i + 1 < list.Count)
            {
                group[1] = list[i + 1];
            }
            if (i + 2 < list.Count)
            {
                group[2] = list[i + 2];
            }
            this.listLevelGroup.Add(group);
        }
    }

    /// <summary>
    /// Chooses the group to display and its start level. Group i is taken when the player's level
    /// is below the last non-zero level in that group. Its start level is the last level of group
    /// i-1, or 1 for the first group. For example, with groups [5,10,15] and [20,0,0], level 12
    /// shows the first group from LV.1, and level 17 shows the second from LV.15. If no group
    /// qualifies, the first group and start level 1 remain.
    /// </summary>
    private void RefreshUI()
    {
        // Indexing [0] requires at least one diamond-reward level in the table.
        int[] levelGroup = this.listLevelGroup[0];
        int startLv = 1;
        int groupEndLv = 0;
        for (int i = 0; i < this.listLevelGroup.Count; i++)
        {
            for (int j = 0; j < this.listLevelGroup[i].Length; j++)
            {
                if (this.listLevelGroup[i][j] > 0)
                {
                    groupEndLv = this.listLevelGroup[i][j];
                }
            }
            // This test does not depend on i, so at the table's last level it fires on the first
            // pass. It shows the last group starting from the final level of the group before it,
            // which requires at least two groups.
            if (Singleton<PlayerInfo>.GetSingleton().Level == Singleton<PlayerInfo>.GetSingleton().listPlayerTemp[Singleton<PlayerInfo>.GetSingleton().listPlayerTemp.Count - 1].leveL)
            {
                startLv = this.listLevelGroup[this.listLevelGroup.Count - 2][this.listLevelGroup[this.listLevelGroup.Count - 2].Length - 1];
                levelGroup = this.listLevelGroup[this.listLevelGroup.Count - 1];
                break;
            }
            if (Singleton<PlayerInfo>.GetSingleton().Level < groupEndLv)
            {
                if (i > 0)
                {
                    startLv = this.listLevelGroup[i - 1][this.listLevelGroup[i - 1].Length - 1];
                }
                levelGroup = this.listLevelGroup[i];
                break;
            }
        }
        this.lblSliderStartLeve.text = string.Format("LV.{0}", startLv);
        if (levelGroup != null && levelGroup.Length > 0)
        {
            // Markers line up with the group positions. Zero positions are hidden and marked level
            // 0, so the placement loop below skips them.
            for (int j = levelGroup.Length - 1; j >= 0; j--)
            {
                if (levelGroup[j] == 0)
                {
                    this.sliderRewards[j].parent.SetActive(false);
                    this.sliderRewards[j].level = 0;
                }
                else
                {
                    this.sliderRewards[j].level = levelGroup[j];
                    this.sliderRewards[j].parent.SetActive(true);
                    this.sliderRewards[j].picIcon.spriteName = GameConfig.DiamondsIconName;
                    this.sliderRewards[j].lblLevel.text = "LV." + levelGroup[j].ToString();
                }
            }
            // Marker x is the marker's share of the span from the start level to the group's last
            // real level, times the background width. For example, with start 15, a span of 5
            // levels and a width of 400, a marker at 20 sits at x = 400, and level 17 fills 2/5 =
            // 0.4 of the bar. The spans use the leveL of the rows GetDataByLevel returns.
            int width = this.picSliderBg.width;
            int belongLv = 0;
            for (int i = 0; i < levelGroup.Length; i++)
            {
                if (levelGroup[i] > 0)
                {
                    belongLv = levelGroup[i];
                }
            }
            long levelSpan = Singleton<PlayerInfo>.GetSingleton().GetDataByLevel(belongLv).leveL - Singleton<PlayerInfo>.GetSingleton().GetDataByLevel(startLv).leveL;
            for (int j = 0; j < this.sliderRewards.Length; j++)
            {
                if (this.sliderRewards[j].level > 0)
                {
                    Player_Item rewardLevelData = Singleton<PlayerInfo>.GetSingleton().GetDataByLevel(levelGroup[j]);
                    float share = (float)(rewardLevelData.leveL - Singleton<PlayerInfo>.GetSingleton().GetDataByLevel(startLv).leveL) / levelSpan;
                    float x = share * width;
                    this.sliderRewards[j].parent.transform.localPosition = new Vector3(x, 45f, 0f);
                }
            }
            long levelsReached = Singleton<PlayerInfo>.GetSingleton().GetDataByLevel(Singleton<PlayerInfo>.GetSingleton().Level).leveL - Singleton<PlayerInfo>.GetSingleton().GetDataByLevel(startLv).leveL;
            this.expSlider.fillAmount = (float)levelsReached / levelSpan;
        }
        this.lblLevel.text = Singleton<PlayerInfo>.GetSingleton().Level.ToString();
        // Rewards are the differences between the current level's row and the previous level's
        // row. For example, cellCount rising from 4 to 6 yields a CellUnLock slot worth 2.
        Player_Item levelData = Singleton<PlayerInfo>.GetSingleton().GetDataByLevel(Singleton<PlayerInfo>.GetSingleton().Level);
        Player_Item previousLevelData = Singleton<PlayerInfo>.GetSingleton().GetDataByLevel(Singleton<PlayerInfo>.GetSingleton().Level - 1);
        // The four checks run in a fixed order: cells, runways, diamonds, gold. Each reward takes
        // slot 0 unless its isRefresh flag is set, then slot 1, and is dropped if both are set.
        if (levelData.cellCount > previousLevelData.cellCount)
        {
            if (!this.levelUpRewardItems[0].isRefresh)
            {
                this.levelUpRewardItems[0].RefreshItem(LevelUpRewardType.CellUnLock, levelData.cellCount - previousLevelData.cellCount);
                this.type[0] = LevelUpRewardType.CellUnLock;
                this.values[0] = levelData.cellCount - previousLevelData.cellCount;
            }
            else if (!this.levelUpRewardItems[1].isRefresh)
            {
                this.levelUpRewardItems[1].RefreshItem(LevelUpRewardType.CellUnLock, levelData.cellCount - previousLevelData.cellCount);
                this.type[1] = LevelUpRewardType.CellUnLock;
                this.values[1] = levelData.cellCount - previousLevelData.cellCount;
            }
        }
        if (levelData.runwayCount > previousLevelData.runwayCount)
        {
            if (!this.levelUpRewardItems[0].isRefresh)
            {
                this.levelUpRewardItems[0].RefreshItem(LevelUpRewardType.RunwayUnLock, levelData.runwayCount - previousLevelData.runwayCount);
                this.type[0] = LevelUpRewardType.RunwayUnLock;
                this.values[0] = levelData.runwayCount - previousLevelData.runwayCount;
            }
            else if (!this.levelUpRewardItems[1].isRefresh)
            {
                this.levelUpRewardItems[1].RefreshItem(LevelUpRewardType.RunwayUnLock, levelData.runwayCount - previousLevelData.runwayCount);
                this.type[1] = LevelUpRewardType.RunwayUnLock;
                this.values[1] = levelData.runwayCount - previousLevelData.runwayCount;
            }
        }
        if (levelData.rewardDiamond > 0)
        {
            if (!this.levelUpRewardItems[0].isRefresh)
            {
                this.levelUpRewardItems[0].RefreshItem(LevelUpRewardType.Diamond, levelData.rewardDiamond);
                this.type[0] = LevelUpRewardType.Diamond;
                this.values[0] = 0;
            }
            else if (!this.levelUpRewardItems[1].isRefresh)
            {
                this.levelUpRewardItems[1].RefreshItem(LevelUpRewardType.Diamond, levelData.rewardDiamond);
                this.type[1] = LevelUpRewardType.Diamond;
                this.values[1] = 0;
            }
        }
        if (levelData.rewardGold > 0)
        {
            if (!this.levelUpRewardItems[0].isRefresh)
            {
                this.levelUpRewardItems[0].RefreshItem(LevelUpRewardType.Gold, levelData.rewardGold);
                this.type[0] = LevelUpRewardType.Gold;
                this.values[0] = 0;
            }
            else if (!this.levelUpRewardItems[1].isRefresh)
            {
                this.levelUpRewardItems[1].RefreshItem(LevelUpRewardType.Gold, levelData.rewardGold);
                this.type[1] = LevelUpRewardType.Gold;
                this.values[1] = 0;
            }
        }
    }

    /// <summary>
    /// Closes first, then passes both slot types and values to MainView. The pending unlock tween
    /// event is invoked and cleared so it runs only once.
    /// </summary>
    private void OnBtnCloseClick()
    {
        this.OnClose();
        Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").SetLevelUpRewardItem(this.type, this.values);
        if (Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").ShowFunctionUnLockTweenEvent != null)
        {
            Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").ShowFunctionUnLockTweenEvent();
            Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").ShowFunctionUnLockTweenEvent = null;
        }
    }

    /// <summary>
    /// At the configured reward level, starts tutorial step 9 if it has not played yet.
    /// DoubleSpeedView continues that chain.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        if (Singleton<PlayerInfo>.GetSingleton().Level == GameConfig.Player_Level_Reward)
        {
            UserGuide userGuide = GameManager.Instance.guideView.GetUserGuide(9);
            if (userGuide != null && !userGuide.IsPlay)
            {
                GameManager.Instance.guideView.StartGuide(9);
            }
        }
    }

    public override string GetViewName()
    {
        return "LevelUpView";
    }

    /// <summary>
    /// The widgets of one slider marker. level is 0 when the marker is hidden.
    /// </summary>
    private class SliderReward
    {
        public UISprite picIcon;
        public UILabel lblLevel;
        public GameObject parent;
        public int level;

        public SliderReward()
        {
        }
    }
}
