/*
 * Runs the main merge-game screen. It manages a grid of cells holding dragon items, a runway whose
 * running items earn gold per second, and the player header, buttons and reward animations around
 * them. InitView looks up the children once and creates the cells, and a frame later ReadCellData
 * rebuilds the items from a saved string. OnRegisterEvent wires dispatcher events and button
 * clicks, and OnCancelEvent removes the same dispatcher listeners. Shared state lives in the
 * PlayerInfo singleton: the view reads it, adds gold or diamonds, and writes back ScendGold, the
 * rounded income per second that GetOffLineReward later multiplies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Kinds of reward shown after a level up. RefreshLevelUpRewardItem animates only CellUnLock and
/// RunwayUnLock and hides the slot for every other value.
/// </summary>
public enum LevelUpRewardType
{
    None,
    CellUnLock,
    Diamond,
    Gold,
    RunwayUnLock,
}

public class MainView : ViewBase
{
        /// <summary>
        /// True while the lucky-bonus view opened by IdleFuncBuyDragonShop is up. IsCanGudie blocks
        /// every idle hint until that view's callback sets it back to false.
        /// </summary>
        private bool isInRewardGold;

        /// <summary>
        /// One CellItem per grid slot, created by OnInstantiateCell with CellIndex equal to its
        /// list position. That position is also the cell's record index in the saved cell string,
        /// so the order must stay the same between save and load.
        /// </summary>
        public List<CellItem> listCellItem = new List<CellItem>();
        private UIButton btnShop;
        private UIButton btnDoubleSpeed;
        private UIButton btnQuickBuy;
        private UIButton btnSpin;
        private UIButton btnBoosts;
        private UISprite picNewIcon;
        private UIButton btnCareer;
        private UILabel lblGold;
        private UILabel lblDiamonds;
        private UILabel lblName;
        private UILabel lblLevel;
        private Transform GroupRunway;
        private Transform runwayEnd;
        private UILabel lblGoldSecond;
        private CellGrid GroupCell;
        private UILabel lblRunwayCount;
        private UISprite sliderExp;
        private UISprite picDelete;
        private Transform runwayParent;
        private UIGrid runwayGrid;
        private GameObject groupTweenDoubleSpeedDragon;
        private GameObject groupTweenDoubleSpeed;
        private GameObject groupGold;
        public GameObject effectGoldRain;
        private GameObject objVideoReward;
        private UISprite picFinger;
        public UIPanel effectPanel;
        private GameObject groupTreasure;
        private GameObject groupTreasureGroup1;
        private GameObject groupTreasureGroup2;
        private UIButton btnTreasure;
        private GameObject groupTweenFiveEarning;
        private GameObject groupTweenFiveEarningItem;
        private GameObject groupTweenGoldenDragonEgg;
        private GameObject groupTweenGoldenDragonEggItem;
        private GameObject groupLevelUpReward;
        /// <summary>
        /// Two level-up reward slots, always both filled by SetLevelUpRewardItem.
        /// rewardItemStartPosArray keeps their layout positions from InitView as the start points
        /// of their flights.
        /// </summary>
        private LevelUpRewardItem[] rewardItemArray = new LevelUpRewardItem[2];
        private Vector3[] rewardItemStartPosArray = new Vector3[2];
        private AddCurrencyTween offLineGoldTween;
        /// <summary>
        /// Arrow sprites under runwayGrid, one per runway slot. RefreshRunwayCount creates them on
        /// demand and only hides extras, so the list can be longer than RunwayCount.
        /// </summary>
        private List<UISprite> listRunwayIcon = new List<UISprite>();
        private GameObject groupFunctionUnLock;
        private UISprite picFunctionUnLockIcon;
        private UIButton[] btnScenes;
        private UIButton btnAddDiamon;
        private TweenPosition twnBird;
        private UITexture picMainBg;
        private UITexture picMainRunBg;
        private UIButton btnSetting;
        /// <summary>
        /// Runway copies of the cell items that are in run state. OnRunwayAddItem compares their
        /// count with RunwayCount to accept or refuse another item, and RefreshGoldSecond sums
        /// their GoldSecond into the income.
        /// </summary>
        private List<MergeRunItem> listMergeRunItem = new List<MergeRunItem>();
        /// <summary>
        /// The last free cell picked by OnRefreshCellInfo during an unlock. It stays locked until
        /// YieldUnLock frees it after the reward has flown to it. RefreshLevelUpRewardItem uses it
        /// as the flight target, so it must be set before a CellUnLock reward is shown.
        /// </summary>
        private CellItem newUnLockCell;

        /// <summary>
        /// Pending level-up action built by SetEvent. OnPlayerLevelUp runs it at once and sets it
        /// to null, unless the new-merge view is showing; in that case it stays set for a later
        /// caller.
        /// </summary>
        public System.Action<int> openLevelUpViewEvent;

        /// <summary>
        /// Shop entry behind the quick-buy button, set by RefreshQuickBuyItem.
        /// OnShopItemPriceChange compares ids against it, and OnBtnQuickBuyClick buys nothing while
        /// it is null.
        /// </summary>
        private ShopItemData quickBuyShopData;

        /// <summary>
        /// Handle of the 30-second wait in YieldTreasureTween2, kept so that a tap or the fly-off
        /// can stop it before the box is told to leave.
        /// </summary>
        private Coroutine treasureTweenCoroutine;

        /// <summary>
        /// Assigned by OnFunctionUnLock so the unlock view can still be opened later when another
        /// view blocked opening it right away.
        /// </summary>
        public System.Action ShowFunctionUnLockTweenEvent;
        private string functionUnLockIconName;

        /// <summary>
        /// Hides the hint finger whatever the payload is.
        /// </summary>
        private void OnChangeFingerState(object obj)
        {
            SetPicFingerState(false);
        }

        /// <summary>
        /// Idle hints are allowed only when neither reward view is open, no lucky bonus is pending
        /// and the scripted guide is idle (guide id 0).
        /// </summary>
        private bool IsCanGudie()
        {
            return !OffLineRewardView.isOpen && !RewardView.isOpen && !this.isInRewardGold && GameManager.Instance.guideView.NowGuideID ==0;
        }

        /// <summary>
        /// True only when 1 to 60 seconds have passed since the scene change. For example, 30 gives
        /// true, while 0 or 61 give false.
        /// </summary>
        private bool IsChangeSceneSecs()
        {
            int secondsSinceSceneChange = GameManager.OffsetLevealScene();
            return !(secondsSinceSceneChange == 0 || (secondsSinceSceneChange > 60));
        }
        /// <summary>
        /// The turntable hint points at the free-spin spot only when spins remain and the Spin
        /// function is unlocked.
        /// </summary>
        private bool IsHasFreeTimeForTurntable()
        {
           return Singleton<PlayerInfo>.GetSingleton().TurntableCount > 0 && GameManager.Instance.GetFunctionUnLock(Function.Spin).isUnLock;
        }

        /// <summary>
        /// Same window test as IsChangeSceneSecs, with GameConfig.RewardGoldCD as the upper bound.
        /// A time of 0 counts as outside the cooldown, as does any time past the bound.
        /// </summary>
        private bool IsInRewardGoldCDTime()
        {
            int secondsSinceReward = GameManager.GetGudieRewardTime();
            return !( secondsSinceReward == 0 || (secondsSinceReward > GameConfig.RewardGoldCD));
        }

        /// <summary>
        /// Looks up which level the top unlocked level makes buyable with gold, then compares that
        /// level's gold price with current gold. An active video reward also counts as able to buy.
        /// </summary>
        private bool IsCanBuyMaxDragonInShop()
        {
            int level = ModuleManager.GetMergeItemModule().GetDataByLevel(Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel).Data.unlockLevelByGold;
           MergeItemData mergeItemData =ModuleManager.GetMergeItemModule().GetDataByLevel(level);
           ShopItemData shopItemData =  ModuleManager.GetShopModule().GetDataByID(mergeItemData.Data.id);
           return Singleton<PlayerInfo>.GetSingleton().Gold >=  shopItemData.Price(ShopUnLockType.Gold) || GameManager.Instance.isVideoReward;
        }
        /// <summary>
        /// Quick buy offers the level nine below the top unlocked one, never below 1. Top level 12
        /// gives level 3; top level 5 gives level 1. CheckBtnState and RefreshQuickBuyItem use the
        /// same rule, so this hint agrees with the button state.
        /// </summary>
        private bool IsCanBuyDragon()
        {
           int level =  Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel-9;
           if(level<1)
           {
                level =1;
           }

           MergeItemData mergeItemData =ModuleManager.GetMergeItemModule().GetDataByLevel(level);
           ShopItemData shopItemData =  ModuleManager.GetShopModule().GetDataByID(mergeItemData.Data.id);
           return Singleton<PlayerInfo>.GetSingleton().Gold >=  shopItemData.Price(ShopUnLockType.Gold);
        }
        /// <summary>
        /// Idle items are items in cells that are neither unopened boxes nor on the runway.
        /// </summary>
        private  int GetIdleDragonCount()
        {
            return  GetNormalMergeItem().Count;
        }

        /// <summary>
        /// Counts unlocked cells that hold no item.
        /// </summary>
        private int GetEmptyCellCount()
        {
            return  GetNullCellItem().Count;
        }

        private int GetMaxDragonLevel()
        {
          return  Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel;
        }
        
        /// <summary>
        /// Takes the seconds since the last touch. Up to 3 s the finger is hidden, and a finger
        /// already showing is left alone. Otherwise the top unlocked level picks the hint. Up to
        /// level 5 it depends on free cells. Levels 6 and 7 wait 5 s, then point at the shop or the
        /// turntable depending on the lucky-bonus cooldown. From level 8 the shop is tried straight
        /// away outside the cooldown; inside it, after 5 s, a random hint is picked.
        /// </summary>
        public void CheckGudie(float idleTime)
        {
            if (!IsCanGudie())
            {
                return;
            }
            // A short idle time also clears a hint that is already on screen.
            if(idleTime <= 3)
            {
                picFinger.gameObject.SetActive(false);
                return;
            }

            // A hint on screen keeps running instead of being restarted on every idle tick.
            if(picFinger.gameObject.activeSelf)
            {
                return;
            }

            int dragonLevel = GetMaxDragonLevel();

            // The final value of isPlayGudie sets the finger's visibility. Branches that set it
            // false hide the finger even if a helper has just shown it.
            bool isPlayGudie = true;
            if (dragonLevel <= 5)
            {
                if (idleTime >= 3)
                {
                    IdleFuncEmptyNum();
                }
                else  
                {
                    isPlayGudie =false;
                }
            }
            else if (dragonLevel >= 6 && dragonLevel < 8)
            {
                // Outside the lucky-bonus cooldown the shop hint is tried; inside it the turntable
                // is pointed at instead.
                if(!IsInRewardGoldCDTime())
                {
                    if (idleTime >= 5)
                    {
                        isPlayGudie = IdleFuncBuyDragonShop();                    
                    }
                    else  
                    {
                        isPlayGudie =false;
                    }
                }else{
                    if (idleTime >= 5)
                    {
                        IdleFuncTurnTable();                    
                    }
                    else  
                    {
                        isPlayGudie =false;
                    }
                }                
            }
            else 
            {
                // From level 8 the shop check does not wait 5 s; it runs on any idle time over 3
                // s.
                if(!IsInRewardGoldCDTime())
                {
                     isPlayGudie = IdleFuncBuyDragonShop();
                }
                else if(idleTime >= 5)
                {
                   // Picks one of the three hints with equal chance. Integer Random.Range excludes
                   // its upper bound, so the index is 0, 1 or 2.
                   List<Action> funcs = new List<Action>{IdleFuncScene,IdleFuncIdleDragon,IdleFuncTurnTable};
                   int index =  UnityEngine.Random.Range(0,funcs.Count);
                   funcs[index]();
                }else{
                    isPlayGudie =false;
                }
            }         
            // IdleFuncBuyDragonShop returns false when it opened the bonus view instead of a hint,
            // so the finger stays hidden under that view.
            picFinger.gameObject.SetActive(isPlayGudie);
        }
        

        /// <summary>
        /// Two fixed screen paths: the free-spin spot when spins are available, otherwise the path
        /// at (-140,-446) that several other hints also fall back to.
        /// </summary>
        private void IdleFuncTurnTable()
        {
            if (IsHasFreeTimeForTurntable())
            {                
                PlayGudieAnim(new Vector3(-273, -560, 0), new Vector3(-307, -560, 0));
            }
            else
            {
                PlayGudieAnim(new Vector3(-140, -446, 0), new Vector3(-170, -400, 0));
            }
        }
        /// <summary>
        /// The scene hint is shown only within a minute of a scene change. Otherwise one of the
        /// other two hints is picked at random.
        /// </summary>
        private void IdleFuncScene()
        {
            if ( IsChangeSceneSecs())
            {
                PlayGudieAnim(new Vector3(200, -570, 0), new Vector3(250, -570, 0));                
            }else{
               List<Action> funcs = new List<Action>{IdleFuncIdleDragon, IdleFuncTurnTable};
               int index =  UnityEngine.Random.Range(0,funcs.Count);
               funcs[index]();
            }  
        }
        
        /// <summary>
        /// With two or more free cells the player is pointed at buying; with fewer, at moving an
        /// idle dragon.
        /// </summary>
        private void IdleFuncEmptyNum()
        {
            int emptyCellCount = GetEmptyCellCount();
            if (emptyCellCount >= 2)
            {
                IdleFuncBuyDragonQuick();
            }
            else
            {
                IdleFuncIdleDragon();
            }
        }
        /// <summary>
        /// Points at the quick-buy button when its minus-nine level is affordable, else uses the
        /// shared fallback path.
        /// </summary>
        private void IdleFuncBuyDragonQuick()
        {
            if (IsCanBuyDragon())
            {
                PlayGudieAnim(new Vector3(-22, -452, 0), new Vector3(-22, -400, 0));
            }
            else
            {
                PlayGudieAnim(new Vector3(-140, -446, 0), new Vector3(-170, -400, 0));
            }
        }

        /// <summary>
        /// Needs at least two idle items, which also keeps GetMaxLevelItem from reading an empty
        /// list. The finger runs from the highest-level item's cell to the runway entrance.
        /// </summary>
        private void IdleFuncIdleDragon()
        {

             int idleDragonCount = GetIdleDragonCount();
            if (idleDragonCount  >= 2)
            {
                MergeItem item =  GetMaxLevelItem();
                PlayGudieAnim(item.transform.parent.localPosition, base.transform.Find("GroupRunway/Enter").localPosition);
            }
            else
            {
                PlayGudieAnim(new Vector3(-140, -446, 0), new Vector3(-170, -400, 0));
            }
        }
        /// <summary>
        /// When the shop item is affordable, this points at the shop and returns true. Otherwise it
        /// grants the lucky bonus: it calls GameManager.GetGudieReward, sets isInRewardGold and
        /// opens the reward view. The amount is RewardGoldGudieSec times the top level's
        /// GoldSecond; for example, 60 and 25 give 1500. The view's callback clears isInRewardGold
        /// so hints can resume.
        /// </summary>
        private bool IdleFuncBuyDragonShop()
        {
           if(IsCanBuyMaxDragonInShop())
           {
                PlayGudieAnim(new Vector3(186, -448, 0), new Vector3(140, -400, 0)); 
                return true ;           
           }else{
                GameManager.GetGudieReward();
                this.isInRewardGold = true;
               int level= GetMaxDragonLevel();
               MergeItemData mergeItemData =ModuleManager.GetMergeItemModule().GetDataByLevel(level);
               double goldPerSec = GameConfig.RewardGoldGudieSec * mergeItemData.GoldSecond;
               OffLineRewardView view = Singleton<ViewManager>.GetSingleton().OpenView<OffLineRewardView>("OffLineRewardView");
               view.InitMenu(goldPerSec, () => { this.isInRewardGold = false;}, "LUCKY BONUS");
               SetPicFingerState(false);
               return false;
           }
        }
       
        /// <summary>
        /// Sets both ends of the finger tween before playing it. Nothing happens while the finger
        /// is visible, so a running hint keeps its path.
        /// </summary>
        private void PlayGudieAnim(Vector3 from, Vector3 to)
        {
            if (!picFinger.gameObject.activeSelf)
            {
                picFinger.gameObject.SetActive(true);
                // The reset comes before the new from and to values, so the tween starts from the
                // new start point.
                picFinger.GetComponent<TweenPosition>().ResetToBeginning(false);
                picFinger.GetComponent<TweenPosition>().from = from;
                picFinger.GetComponent<TweenPosition>().to = to;
                picFinger.GetComponent<TweenPosition>().PlayForward();
            }
        }

        private void SetPicFingerState(bool state)
        {
            picFinger.gameObject.SetActive(state);
        }

        protected override void Awake()
        {
            base.Awake();
            this.IsMutex = false;
        }



        /// <summary>
        /// Looks up every child once by path; a renamed or moved child makes Find return null here.
        /// It also hooks tween callbacks and starts cell creation.
        /// </summary>
        protected override void InitView()
        {
            base.InitView();

            btnSetting = transform.Find("GroupPlayerInfo/picLevelBg/btnSetting").GetComponent<UIButton>();

            btnShop = transform.Find("GroupBottom/BtnShop").GetComponent<UIButton>();
            btnQuickBuy = transform.Find("GroupBottom/BtnQuickBuy").GetComponent<UIButton>();
            btnDoubleSpeed = transform.Find("GroupBottom/BtnDoubleSpeed").GetComponent<UIButton>();
            btnSpin = transform.Find("btnSpin").GetComponent<UIButton>();
            btnBoosts = transform.Find("btnBoosts").GetComponent<UIButton>();
            picNewIcon = transform.Find("btnBoosts/picNewIcon").GetComponent<UISprite>();
            picNewIcon.spriteName = "UI_Icon_New";
            btnCareer = transform.Find("GroupPlayerInfo/picLevelBg").GetComponent<UIButton>();
            
            
          

            lblGold = transform.Find("GroupPlayerInfo/Group_Gold/lblGoldValue").GetComponent<UILabel>();
            groupGold = transform.Find("GroupPlayerInfo/Group_Gold").gameObject;
            lblDiamonds = transform.Find("GroupPlayerInfo/lblDiamondsValue").GetComponent<UILabel>();
            lblName = transform.Find("GroupPlayerInfo/lblName").GetComponent<UILabel>();
            lblLevel = transform.Find("GroupPlayerInfo/picLevelBg/lblLevelValue").GetComponent<UILabel>();
            lblGoldSecond = transform.Find("GroupPlayerInfo/Group_Gold/lblGoldSecond").GetComponent<UILabel>();
            GroupCell = transform.Find("GroupCell").GetComponent<CellGrid>();
            lblRunwayCount = transform.Find("GroupRunway/lblRunwayCount").GetComponent<UILabel>();
            sliderExp = transform.Find("GroupPlayerInfo/sliderExp/picSliderFg").GetComponent<UISprite>();
            picDelete = transform.Find("GroupBottom/picDelete").GetComponent<UISprite>();
            // Tags come from GameConfig so other code can recognise the delete icon and the runway
            // entrance by tag.
            picDelete.gameObject.tag = GameConfig.DeleteMergeItem;
            transform.Find("GroupRunway/Enter").gameObject.tag = GameConfig.RunwayEnter;
            runwayGrid = transform.Find("GroupRunway/Grid").GetComponent<UIGrid>();
            runwayParent = transform.Find("GroupRunway/runwayParent");
            GroupRunway = transform.Find("GroupRunway");
            runwayEnd = transform.Find("GroupRunway/End");
            groupTweenDoubleSpeedDragon = transform.Find("GroupDoubleSpeedAni/GroupDragon").gameObject;
            groupTweenDoubleSpeed = transform.Find("GroupDoubleSpeedAni").gameObject;
            groupTweenFiveEarning = transform.Find("GroupFiveEarningAni").gameObject;
            groupTweenFiveEarningItem = transform.Find("GroupFiveEarningAni/GroupDragon").gameObject;
            groupTweenGoldenDragonEgg = transform.Find("GroupGoldenDragonEggAni").gameObject;
            groupTweenGoldenDragonEggItem = transform.Find("GroupGoldenDragonEggAni/GroupDragon").gameObject;
            // Each animation: the dragon crosses the screen in its second, the group leaves a second later.
            EventDelegate.Add(groupTweenDoubleSpeedDragon.GetComponent<UITweener>().onFinished, OnDoubleSpeedDragonTweenEnd);
            EventDelegate.Add(groupTweenFiveEarningItem.GetComponent<UITweener>().onFinished, OnDoubleFiveEarningTweenEnd);
            EventDelegate.Add(groupTweenGoldenDragonEggItem.GetComponent<UITweener>().onFinished, OnGoldenDragonTweenEnd);
            // One assignment chain gives all three group tweens a 2-second duration.
            groupTweenDoubleSpeed.GetComponent<UITweener>().duration = groupTweenFiveEarning.GetComponent<UITweener>().duration = groupTweenGoldenDragonEgg.GetComponent<UITweener>().duration = 2;
            EventDelegate.Add(groupTweenDoubleSpeed.GetComponent<UITweener>().onFinished, CloseDoubleSpeedTween);
            EventDelegate.Add(groupTweenFiveEarning.GetComponent<UITweener>().onFinished, CloseFiveEarningTween);
            EventDelegate.Add(groupTweenGoldenDragonEgg.GetComponent<UITweener>().onFinished, CloseGoldenDragonTween);
            effectGoldRain = transform.Find("GroupEffect/Effect_GoldRain").gameObject;
            objVideoReward = transform.Find("GroupBottom/BtnShop/title/GameObject/picVideo").gameObject;
            picFinger = transform.Find("GroupFinger/picFinger").GetComponent<UISprite>();
            picFinger.spriteName = "UI_Icon_Finger";
            effectPanel = transform.Find("EffectPanel").GetComponent<UIPanel>();
            groupTreasure = transform.Find("GroupTreasure").gameObject;
            groupTreasureGroup1= transform.Find("GroupTreasure/Group_Box_Move/Group_Box_Part/Group1").gameObject;
            groupTreasureGroup2 = transform.Find("GroupTreasure/Group_Box_Move/Group_Box_Part/Group2").gameObject;
            btnTreasure = transform.Find("GroupTreasure/Group_Box_Move/Group_Box_Part").GetComponent<UIButton>();
            // Hidden until it comes; flies in (group 2) and, left untapped, flies off (group 3).
            btnTreasure.GetComponent<UISprite>().spriteName = "UI_Icon_Treasure";
            TweenPosition twnTreasureIn = btnTreasure.GetComponent<TweenPosition>();
            TweenScale twnTreasureOut = btnTreasure.GetComponent<TweenScale>();
            twnTreasureIn.tweenGroup = 2;
            twnTreasureOut.tweenGroup = 3;
            EventDelegate.Add(twnTreasureIn.onFinished, TreasureTween1);
            EventDelegate.Add(twnTreasureOut.onFinished, TreasureTween3);
            groupTreasure.SetActive(false);
            groupLevelUpReward = transform.Find("GroupLevelUpReward").gameObject;
            rewardItemArray[0] = transform.Find("GroupLevelUpReward/RewardItem1").GetComponent<LevelUpRewardItem>();
            // Start positions are stored before any tween moves the reward items, so each level-up
            // reward flies from its layout spot.
            rewardItemStartPosArray[0] = rewardItemArray[0].transform.localPosition;
            rewardItemArray[1] = transform.Find("GroupLevelUpReward/RewardItem2").GetComponent<LevelUpRewardItem>();
            rewardItemStartPosArray[1] = rewardItemArray[1].transform.localPosition;
            offLineGoldTween= transform.Find("GroupEffect/AddCurrencyTween").GetComponent<AddCurrencyTween>();
            groupFunctionUnLock= transform.Find("GroupFunctionUnLock").gameObject;
            picFunctionUnLockIcon = transform.Find("GroupFunctionUnLock/picIcon").GetComponent<UISprite>();
            btnAddDiamon = transform.Find("GroupPlayerInfo/piclDiamondBg/btnAddDiamon").GetComponent<UIButton>();
            twnBird = transform.Find("GroupBird").GetComponent<TweenPosition>();
            btnAddDiamon.gameObject.SetActive(true);
            
            // Two scene buttons, BtnScene1 and BtnScene2. Button i stands for scene i+1, and each
            // stays hidden until CheckSceneBtn decides.
            btnScenes = new UIButton[2];
            for(int i =0;i < btnScenes.Length;++i)
            {
                btnScenes[i] = transform.Find("Anchor_BottomRight/BtnScene"+(i+1)).GetComponent<UIButton>();
                btnScenes[i].gameObject.SetActive(false);
            }

            picMainBg = transform.Find("GroupBackGround/picMainBg").GetComponent<UITexture>();
            picMainRunBg = transform.Find("GroupRunway/picMainRunBg").GetComponent<UITexture>();
            // Cells are created now; the saved items are loaded one frame later.
            StartCoroutine(YildInit());
        }

        /// <summary>
        /// OnInstantiateCell rebuilds the cells. ReadCellData runs one frame later and fills them
        /// from the saved string.
        /// </summary>
        private System.Collections.IEnumerator YildInit()
        {
            OnInstantiateCell();
            yield return null;
            ReadCellData();
        }

        /// <summary>
        /// Each dispatcher listener added here has a matching removal in OnCancelEvent. The
        /// GameTimer event drives both RefreshDoubleSpeedTime and GameTimer on every tick.
        /// </summary>
        public override void OnRegisterEvent()
        {
            base.OnRegisterEvent();
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.CreateMergeItem, OnCreateMergeItem);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnItemMerge, OnItemMerge);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnExpChange, OnExpChange);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnDiamondsChange, OnDiamondsChange);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnRunwayAddItem, OnRunwayAddItem);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnRunwayRemoveItem, OnRunwayRemoveItem);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnRunwayAddGoldPrompt, OnShowAddGoldPrompt);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnPlayerLevelUp, OnPlayerLevelUp);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnCellCountChange, OnCellCountChange);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnRunwayCountChange, OnRunwayCountChange);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnApplicationQuit, OnApplicationQuit_);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnUnLockItemMaxLevelChange, OnUnLockItemMaxLevelChange);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnShopItemPriceChange, OnShopItemPriceChange);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.GameTimer, RefreshDoubleSpeedTime);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnDragItemStart, OnDragStart);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnDragItemEnd, OnDragEnd);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.DeleteMergeItem, OnDeleteMergeItem);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.NoTouchEvent, OnFingerSlider);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.GameTimer, GameTimer);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnGoldTweenPlay, OnGlodGroupTween);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnFunctionUnLock, OnFunctionUnLock);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnShowQuestsNewIcon,ShowNewIcon);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnRefreshSceneBtn,RefreshSceneBtn);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnChangeFingerState, OnChangeFingerState);
            
            btnShop.onClick.Add(new EventDelegate(OnBtnShopClick));
            btnDoubleSpeed.onClick.Add(new EventDelegate(OnBtnDoubleSpeedClick));
            btnQuickBuy.onClick.Add(new EventDelegate(OnBtnQuickBuyClick));
            btnTreasure.onClick.Add(new EventDelegate(OnBtnTreasureClick));
            btnSpin.onClick.Add(new EventDelegate(OnBtnTurntableClick));
            btnCareer.onClick.Add(new EventDelegate(OnBtnCareerClick));
            btnBoosts.onClick.Add(new EventDelegate(OnBtnBoostsClick));
            btnAddDiamon.onClick.Add(new EventDelegate(OnClickAddDiamon));

            btnScenes[0].onClick.Add(new EventDelegate(OnClickBtnScene1));
            btnScenes[1].onClick.Add(new EventDelegate(OnClickBtnScene2));

            btnSetting.onClick.Add(new EventDelegate(OnClickSetting));
        }

        public override void OnCancelEvent()
        {
            base.OnCancelEvent();
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.CreateMergeItem, OnCreateMergeItem);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnItemMerge, OnItemMerge);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnExpChange, OnExpChange);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnDiamondsChange, OnDiamondsChange);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnRunwayAddItem, OnRunwayAddItem);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnRunwayRemoveItem, OnRunwayRemoveItem);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnRunwayAddGoldPrompt, OnShowAddGoldPrompt);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnPlayerLevelUp, OnPlayerLevelUp);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnCellCountChange, OnCellCountChange);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnRunwayCountChange, OnRunwayCountChange);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnApplicationQuit, OnApplicationQuit_);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnUnLockItemMaxLevelChange, OnUnLockItemMaxLevelChange);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnShopItemPriceChange, OnShopItemPriceChange);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.GameTimer, RefreshDoubleSpeedTime);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnDragItemStart, OnDragStart);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnDragItemEnd, OnDragEnd);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.DeleteMergeItem, OnDeleteMergeItem);
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.NoTouchEvent, OnFingerSlider);
           EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.GameTimer, GameTimer);
           EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnGoldTweenPlay, OnGlodGroupTween);
           EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnFunctionUnLock, OnFunctionUnLock);
           EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnShowQuestsNewIcon,ShowNewIcon);
           EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnRefreshSceneBtn,RefreshSceneBtn);
           
           EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnChangeFingerState, OnChangeFingerState);

            btnShop.onClick.Clear();
            btnDoubleSpeed.onClick.Clear();
            btnQuickBuy.onClick.Clear();
            btnTreasure.onClick.Clear();
            btnSpin.onClick.Clear();
            btnBoosts.onClick.Clear();
            btnCareer.onClick.Clear();
            btnScenes[0].onClick.Clear();
            btnScenes[1].onClick.Clear();

            btnSetting.onClick.Clear();
        }

        /// <summary>
        /// SceneID starts at 1. It chooses the treasure art group and indexes the colour arrays
        /// with SceneID - 1, so scene 2 reads element 1.
        /// </summary>
        public override void OnOpen()
        {
            base.OnOpen();

            groupTreasureGroup1.SetActive(PlayerPrefsTool.SceneID == 1);
            groupTreasureGroup2.SetActive(PlayerPrefsTool.SceneID == 2);
            picMainBg.color = GameConfig.MainBGColors[PlayerPrefsTool.SceneID - 1];
            picMainRunBg.color = GameConfig.MainRunBGColors[PlayerPrefsTool.SceneID - 1];
            // Gold rain is turned off at once when no five-times earning is running. YieldOnOpen
            // turns it back on later when time remains.
            if(Singleton<PlayerInfo>.GetSingleton().FiveEarningTime ==0)
            {
                effectGoldRain.SetActive(false);
            }
            CheckSceneBtn();
            StartCoroutine(YieldOnOpen());
        }

        /// <summary>
        /// Spreads opening work over frames: game info first, then player info after the loading
        /// object is hidden, then guide handling, then rewards and button states.
        /// </summary>
        System.Collections.IEnumerator YieldOnOpen()
        {
            GameManager.Instance.CheckSceneOpen();
            OnRefreshGameInfo();
            yield return null;
            GameManager.Instance.objLoading.SetActive(false);
            OnRefreshPlayerInfo();
            yield return null;
            ShopVideoRewardTitle(false);
            // If the first guide step was already played, the tutorial counts as done and every
            // step is marked played. If any step from index 8 on was still unplayed while the
            // player is exactly at GameConfig.Player_Level_Reward, the level reward diamonds are
            // given here.
            if (GameManager.Instance.guideView.listGuide[0].IsPlay)
            {
                // The finish event is counted once; the saved GuideFinish flag stops repeats on
                // later openings.
                if (!PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.GuideFinish, false))
                {
                    PlayerPrefsTool.SaveData(PlayerPrefsTool.GuideFinish, true);
                    ZALBEDOR.ZALBEDORAnalytics.CountEvent(ZALBEDORPoint.GuideFinish);
                }
                bool isAddDiamond = false;
                for (int i = 0; i < GameManager.Instance.guideView.listGuide.Count; ++i)
                {
                    if (i >= 8 && !GameManager.Instance.guideView.listGuide[i].IsPlay &&
                        Singleton<PlayerInfo>.GetSingleton().Level == GameConfig.Player_Level_Reward)
                    {
                        isAddDiamond = true;
                    }
                    GameManager.Instance.guideView.listGuide[i].IsPlay = true;
                }

                if (isAddDiamond)
                {
                    ViewTools.DoConsume(ItemType.Diamon, GameConfig.Player_Level_Reward_Diamon);
                }
            }
            else
            {
                // A player who has not played the first step starts the guide at step 1.
                ZALBEDOR.ZALBEDORAnalytics.CountEvent(ZALBEDORPoint.GuideShow);
                FlurryTools.m_instance.FlurryLogEvent("Guide_Show");
                GameManager.Instance.guideView.StartGuide(1);
            }
            
            yield return null;
            // Offline income and any pending turntable reward are handled only after the last
            // guide step has been played.
            if(GameManager.Instance.guideView.listGuide[GameManager.Instance.guideView.listGuide.Count-1].IsPlay)
            {
                OnOffLineReward();
                CheckTurntableReward();
            }
            if(Singleton<PlayerInfo>.GetSingleton().FiveEarningTime >0)
            {
                effectGoldRain.SetActive(true);
            }
            CheckFunctionUnlock();
            CheckBtnState();
            ViewTools.CheckQuestsIsComplete();  
        }

        /// <summary>
        /// Nothing happens unless the reward is positive. An absence of at least OffLineRewardTime
        /// opens OffLineRewardView with the amount. A shorter one adds the gold and total earnings
        /// directly.
        /// </summary>
        public void OnOffLineReward()
        {
            long time = 0;
            double gold = GetOffLineReward(out time);
            if (gold > 0)
            {
                    if (time >= GameConfig.OffLineRewardTime)
                    {
                       OffLineRewardView view =  Singleton<ViewManager>.GetSingleton().OpenView<OffLineRewardView>("OffLineRewardView");
                       view.RefreshUI(gold);
                    }
                    else
                    {
                        Singleton<PlayerInfo>.GetSingleton().Gold += gold;
                        Singleton<PlayerInfo>.GetSingleton().TotalEarnings += gold;
                    }
            }
        }

        /// <summary>
        /// Applies a turntable reward saved under Player_Turntable_RewardID, then resets the key to
        /// 0 so it is applied once only. IDs 5 and 6 pay the GoldSecond of the highest level in any
        /// cell times the boost's Multiple; for example, 40 and 3 give 120 gold. Other positive IDs
        /// are just cleared.
        /// </summary>
        void CheckTurntableReward()
        {
            int rewardID = PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_Turntable_RewardID);
            if (rewardID > 0)
            {
                switch (rewardID)
                {
                    case 1:
                        Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime += GameConfig.DoubleTime;
                        break;
                    case 2:
                        Singleton<PlayerInfo>.GetSingleton().FiveEarningTime += GameConfig.FiveEarningTime;
                        break;
                    case 3:
                        Singleton<PlayerInfo>.GetSingleton().GoldenDragonEggQueue += 4;
                        break;
                    case 4:
                        Singleton<PlayerInfo>.GetSingleton().Diamonds += 20;
                        break;
                    case 5:
                    case 6:
                        // The level comes from every cell, not only unlocked ones.
                        int level = ViewTools.GetAllCellMaxLevel();
                        MergeItemData data = ModuleManager.GetMergeItemModule().GetDataByLevel(level);
                        int boostID = 0;
                        if (rewardID == 5)
                        {
                            boostID = (int)BoostID.ClickTimesThree;
                        }
                        else
                        {
                            boostID = (int)BoostID.ClickTimesTwo;
                        }
                        double gold = data.GoldSecond * ModuleManager.GetBoostsShopModule().GetDataByID(boostID).Multiple;
                        Singleton<PlayerInfo>.GetSingleton().Gold += gold;
                        break;
                }

                PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Turntable_RewardID, 0);

            }
        }

        /// <summary>
        /// Places a Buy-type item in the cell at index. The int travels into CreateMergeItem's Buy
        /// branch, which looks it up with GetDataByID.
        /// </summary>
        public void CreateGuideItem(int level, int index,bool isBox)
        {
            CreateMergeItem(new object[2] { CreateItemType.Buy, level }, listCellItem[index], isBox);
        }

        /// <summary>
        /// Enables quick buy only when gold covers the gold price of the minus-nine level. Returns
        /// early while the button has not been found yet.
        /// </summary>
        public void CheckBtnState()
        {
            if (btnQuickBuy == null) return;

            int level = Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel - 9;
            if(level<1)
            {
                level =1;
            }
            MergeItemData mergeItemData = ModuleManager.GetMergeItemModule().GetDataByLevel(level);
            ShopItemData shopItemData = ModuleManager.GetShopModule().GetDataByID(mergeItemData.Data.id);
            ViewTools.SetBtnState(btnQuickBuy, Singleton<PlayerInfo>.GetSingleton().Gold >= shopItemData.Price(ShopUnLockType.Gold));
        }

        /// <summary>
        /// Destroys any earlier cells, creates GameConfig.CellMaxCount fresh ones under the grid,
        /// then applies the current CellCount as the lock boundary.
        /// </summary>
        void OnInstantiateCell()
        {
            for (int i = 0; i < listCellItem.Count; ++i)
            {
                Destroy(listCellItem[i].gameObject);
            }
            listCellItem.Clear();

            for (int i = 0; i < GameConfig.CellMaxCount; ++i)
            {
                CellItem item = Instantiate(ResourceManager.Load<CellItem>(GameConfig.ResourcesPath_UIItem + "CellItem"));
                item.transform.parent = GroupCell.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.CellIndex = i;
                listCellItem.Add(item);
            }

            OnRefreshCellInfo(false, Singleton<PlayerInfo>.GetSingleton().CellCount);
        }

        /// <summary>
        /// Cells with index below cellCount are unlocked and the rest locked; cellCount 8 with 12
        /// cells locks indexes 8 to 11. On an unlock, the highest-index free cell is locked again
        /// as newUnLockCell until the reward animation opens it.
        /// </summary>
        void OnRefreshCellInfo(bool isUnLock, int cellCount)
        {
            for (int i = 0; i < listCellItem.Count; ++i)
            {
                listCellItem[i].IsLock = false;
                if (i >= cellCount)
                {
                    listCellItem[i].IsLock = true;
                }
            }
            // The grid lays out the cells before the collider sizes below are read from it.
            GroupCell.Execute();
            if (isUnLock)
            {
                List<CellItem> list = GetNullCellItem();
                newUnLockCell = list[list.Count-1];
                newUnLockCell.IsLock = true;
            }

            for (int i = 0; i < listCellItem.Count; ++i)
            {
                if (listCellItem[i].gameObject.activeSelf)
                {
                    listCellItem[i].GetComponent<BoxCollider>().size = new Vector3(GroupCell.cellWidth, GroupCell.cellHeight, 1);
                }
            }
        }

        void OnRefreshGameInfo()
        {
            OnUnLockItemMaxLevelChange(Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel);
        }

        /// <summary>
        /// Rebuilds every header value from PlayerInfo and rebuilds the runway icons. For example,
        /// 30 of 120 exp fills the bar to 0.25.
        /// </summary>
        void OnRefreshPlayerInfo()
        {
            lblName.text = Singleton<PlayerInfo>.GetSingleton().UserName;
            lblGold.text = ViewTools.GoldToString(Singleton<PlayerInfo>.GetSingleton().Gold);
            lblDiamonds.text = Singleton<PlayerInfo>.GetSingleton().Diamonds.ToString();
            sliderExp.fillAmount = (float)Singleton<PlayerInfo>.GetSingleton().NowLevelExp / (float)Singleton<PlayerInfo>.GetSingleton().MaxLevelExp;
            lblLevel.text = Singleton<PlayerInfo>.GetSingleton().Level.ToString();
            RefreshRunwayCount(false, false);
            CheckBtnState();
        }

        /// <summary>
        /// Adds the merged item's exp to PlayerInfo, then saves because the cell contents changed.
        /// </summary>
        void OnItemMerge( object mData)
        {
            MergeItem item = (MergeItem)mData;
            Singleton<PlayerInfo>.GetSingleton().NowLevelExp+= item.mergeItemData.MergetExp;

            SaveCellData();
        }

        /// <summary>
        /// The payload is an object array of old, added and new gold, all doubles. The label bounce
        /// restarts only when it is not already playing, so repeated changes do not restart it
        /// mid-play.
        /// </summary>
        void OnGoldChange(object value)
        {
            object[] list = (object[])value;
            double oldGold = (double)list[0];
            double addGold = (double)list[1];
            double newGold = (double)list[2];
            GameManager.Instance.OnGoldLabelAni(lblGold, oldGold, addGold, newGold);

            UITweener twn = this.lblGold.GetComponent<UITweener>();
            if (!twn.enabled)
            {
                twn.ResetToBeginning(false);
                twn.PlayForward();
            }
            CheckBtnState();
        }

        /// <summary>
        /// The payload is the current level's exp as a double, divided by the level's max exp for
        /// the bar.
        /// </summary>
        void OnExpChange(object value)
        {
            double levelExp = (double)value;
            sliderExp.fillAmount = (float)levelExp / (float)Singleton<PlayerInfo>.GetSingleton().MaxLevelExp;
        }
        void OnDiamondsChange(object value)
        {
            int diamonds = (int)value;
            lblDiamonds.text = diamonds.ToString();
        }

        /// <summary>
        /// Drops a new item into a random free cell. With no free cell the egg is queued in
        /// DragonEggQueue for CheckDragonQueue. The bird animation plays in both cases.
        /// </summary>
        void OnCreateMergeItem(object mData)
        {
            List<CellItem> list = GetNullCellItem();
            if (list.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, list.Count);
                CreateMergeItem(mData, list[index], true);
                
            }
            else
            {
               Singleton<PlayerInfo>.GetSingleton().DragonEggQueue++;   
            }
            twnBird.ResetToBeginning(false);
            twnBird.PlayForward();
        }

        /// <summary>
        /// Returns the unlocked cells with no item, in index order, so the last element is the
        /// highest-index free cell.
        /// </summary>
        public List<CellItem> GetNullCellItem()
        {
            List<CellItem> list = new List<CellItem>();
            for (int i = 0; i < listCellItem.Count; ++i)
            {
                if (!listCellItem[i].IsHaveMergeItem() && !listCellItem[i].IsLock)
                {
                    list.Add(listCellItem[i]);
                }
            }
            return list;
        }
        /// <summary>
        /// The payload is object[2]: a CreateItemType, then a DragonEggType for Down or an item id
        /// for Buy. Down items always arrive as boxes, not bought, with a random level from the
        /// normal or golden table. Buy items keep the caller's isBox. A null data lookup creates
        /// nothing.
        /// </summary>
        void CreateMergeItem(object mData, CellItem cellItem,bool isBox)
        {
            MergeItemData data = null;
            bool isBuy = false;
            object[] objs = (object[])mData;
            bool isGolden = false;
            if ((CreateItemType)objs[0] == CreateItemType.Down)
            {
                isBox = true;
                isGolden = (DragonEggType)objs[1] == DragonEggType.Golden;
                data = ModuleManager.GetMergeItemModule().GetDataByLevel(isGolden ? GetRandomGoldDragonEggLevel() : GetRandomMergeItemLevel());
                isBuy = false;
            }
            else
            {
                data = ModuleManager.GetMergeItemModule().GetDataByID((int)objs[1]);
                isBuy = true;
            }
            if (data != null)
            {
                CreateMergeItem(data, cellItem.transform, isBox, isBuy, isGolden);
            }
        }

        /// <summary>
        /// Picks a random level for a dropped egg. The top unlocked level's data gives the level
        /// range, and gift row k (counting from 1) gives the weight for level min+k-1. Each level
        /// gets floor(weight/total*100) entries in a list that is passed through RandomList and
        /// then indexed at random. For example, weights 50, 30 and 20 give 50, 30 and 20 entries;
        /// 1, 1 and 1 give 33 each.
        /// </summary>
        int GetRandomMergeItemLevel()
        {


           MergeItemData mergeItemData =   ModuleManager.GetMergeItemModule().GetDataByLevel(Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel);
            int minLevel = mergeItemData.GetGiftMinLevel;
            int maxLevel = mergeItemData.GetGiftMaxLevel;

            List<DownGiftData> downAllData = new List<DownGiftData>();
            int totalWeight = 0;
            int itemLevel = 0;
            for(int i = minLevel; i <= maxLevel;++i)
            {
                itemLevel++;
                DownGiftData giftData= ModuleManager.GetDownGiftModule().GetDataByLevel(itemLevel);
                // Writes the real level into the data object returned by the gift module, so later
                // reads of that object see this level.
                giftData.Level= i;
                totalWeight += giftData.Data.weight;
                downAllData.Add(giftData);

            }


            List<int> resultLevelList = new List<int> ();
            for(int i = 0; i < downAllData.Count; ++i)
            {
                // The share is truncated to whole percent, so small weights can end up with no
                // entries.
                float figure = (float)downAllData[i].Data.weight / totalWeight;
                for (int j = 0; j < (int)(figure*100); ++j)
                {
                    resultLevelList.Add(downAllData[i].Level);
                }
            }

           resultLevelList = ViewTools.RandomList(resultLevelList);

           int randomIndex = UnityEngine.Random.Range(0, resultLevelList.Count);
           return  resultLevelList[randomIndex];
            
        }
       
        /// <summary>
        /// A box starts at (0,1000,0) and tweens to the cell over 1 s after a 0.5 s delay, using
        /// the first shared curve. Other items appear in place. Every creation saves the cells,
        /// including items restored by ReadCellData.
        /// </summary>
        MergeItem CreateMergeItem(MergeItemData data, Transform parent, bool isBox, bool isBuy, bool isGolden)
        {
            MergeItem item = Instantiate(ResourceManager.Load<MergeItem>(GameConfig.ResourcesPath_UIItem + "MergeItem"));
            if (isBox)
            {
                item.transform.localPosition =new Vector3(0,1000,0);
                TweenPosition twn = item.gameObject.AddComponent<TweenPosition>();
                twn.from = twn.transform.position;
                // Parenting happens after the start point is read, so from holds the unparented
                // position.
                item.transform.parent = parent;
                twn.to = Vector3.zero;
                twn.delay = 0.5f;
                twn.animationCurve =GameManager.Instance.TweenArray[0];
                twn.duration =1f;
                twn.ResetToBeginning(false);
                twn.PlayForward();
            }
            else
            {
                item.transform.parent = parent;
                item.transform.localPosition = Vector3.zero;
            }
            item.transform.localScale = Vector3.one;
            item.RefreshItem(data, isBox, isBuy,isGolden);

            SaveCellData();
            return item;
        }

        /// <summary>
        /// Ignored when every runway slot is taken. During guide step 4, input is cut by disabling
        /// the UI camera until YieldStartGuide starts step 5, and any active guide step is closed.
        /// The cell item stays in its cell marked as running, while a separate MergeRunItem shows
        /// it on the runway.
        /// </summary>
        void OnRunwayAddItem(object value)
        {
            if (listMergeRunItem.Count < Singleton<PlayerInfo>.GetSingleton().RunwayCount)
            {  
                MergeItem item = (MergeItem)value;

               if(GameManager.Instance.guideView.NowGuideID != 0)
               {    
                    if(GameManager.Instance.guideView.NowGuideID ==4)
                    {
                        GameManager.Instance.uicamera.enabled = false;
                        StartCoroutine(YieldStartGuide());
                    }

                    GameManager.Instance.guideView.CloseGuide(GameManager.Instance.guideView.NowGuideID);
               }
                PlaySoundManager.Instance.PlayAudio("runway_In", 1);

                item.IsRunState = true;
                MergeRunItem mergeItem = Instantiate(ResourceManager.Load<MergeRunItem>(GameConfig.ResourcesPath_UIItem + "MergeRunItem"));
                mergeItem.SetData(item.mergeItemData);
                mergeItem.transform.parent = runwayParent;
                mergeItem.transform.localPosition = Vector3.zero;
                mergeItem.transform.localScale = Vector3.one;
                listMergeRunItem.Add(mergeItem);
                RefreshGoldSecond();
                RefreshRunwayCount(true, false);

                SaveCellData();
            }
        }

        /// <summary>
        /// Waits half of item id 2's speed value, then gives input back and starts guide step 5.
        /// </summary>
        System.Collections.IEnumerator YieldStartGuide()
        {
               yield return new WaitForSeconds(ModuleManager.GetMergeItemModule().GetDataByID(2).Data.speed*0.5f); 
                GameManager.Instance.uicamera.enabled = true;
                GameManager.Instance.guideView.StartGuide(5);
        }

        /// <summary>
        /// Removes the first visible runner with the same item id. Runners are matched by id, so
        /// with two runners of one type either copy may be the one sent back. Income, counter and
        /// save run even when nothing matched.
        /// </summary>
        void OnRunwayRemoveItem(object value)
        {
            MergeItem item = (MergeItem)value;
            for (int i = 0; i < listMergeRunItem.Count; ++i)
            {
                if (listMergeRunItem[i].gameObject.activeSelf && listMergeRunItem[i].mData.Data.id == item.mergeItemData.Data.id)
                {
                    PlaySoundManager.Instance.PlayAudio("runway_Out", 1);
                    listMergeRunItem[i].OnBack(item.transform.position);
                    listMergeRunItem.RemoveAt(i);
                    break;
                }
            }
            RefreshGoldSecond();
            RefreshRunwayCount(true, false);
            SaveCellData();
        }

        /// <summary>
        /// Sums the runners' GoldSecond and rounds half away from zero; 12.5 becomes 13. The
        /// rounded value becomes PlayerInfo.ScendGold, which GetOffLineReward uses, and is
        /// broadcast as a formatted string.
        /// </summary>
        void RefreshGoldSecond()
        {
            double totalGoldSecond = 0;
            for (int i = 0; i < listMergeRunItem.Count; ++i)
            {
                totalGoldSecond += listMergeRunItem[i].mData.GoldSecond;
            }

            double resultGold = Math.Round(totalGoldSecond, 0, MidpointRounding.AwayFromZero);
            lblGoldSecond.text = string.Format("{0}/sec", ViewTools.GoldToString(resultGold));
            Singleton<PlayerInfo>.GetSingleton().ScendGold = resultGold;
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnScendGoldChange, ViewTools.GoldToString(resultGold));
        }

        /// <summary>
        /// Destroys the given object and saves the cells.
        /// </summary>
        public void OnDeleteRunwayItem(GameObject obj)
        {
            Destroy(obj);
            SaveCellData();
        }

        /// <summary>
        /// The payload is the gold earned, as a double. It is shown as "+amount" at the runway end,
        /// with a burst effect one depth step above the prompt's panel.
        /// </summary>
        void OnShowAddGoldPrompt(object value)
        {
            PlaySoundManager.Instance.PlayAudio("runway_Finish", 1);
            UITweener twn = runwayEnd.GetComponent<UITweener>();
            twn.ResetToBeginning(false);
            twn.PlayForward();

            Transform addprompt = PoolManager.instance.poolEffect.Spwan("AddGoldPrompt",runwayEnd,Vector3.zero,Quaternion.identity, GameConfig.ResourcesPath_UIItem);
           
            addprompt.GetComponent<AddGoldPrompt>().lblText.text = string.Format("+{0}",ViewTools.GoldToString((double)value));

            Transform boom = PoolManager.instance.poolEffect.DoSpawnNew(GameConfig.Effect_GoldBom,runwayEnd,new Vector3(0,0,-1),1f);
            boom.GetComponent<UIPanelSort>().SetDepth( addprompt.GetComponent<UIPanel>(),1);
        }

        /// <summary>
        /// On level up the label takes the new level and the exp bar empties.
        /// </summary>
        void OnPlayerLevelUp(object value)
        {
             int level = (int)value;            
            lblLevel.text = level.ToString();
            sliderExp.fillAmount = 0f / (float)Singleton<PlayerInfo>.GetSingleton().MaxLevelExp;

            SetEvent();
            
            // The level-up action waits while UnLockNewMergeView exists and is active. Otherwise
            // it runs now and is cleared, so it runs once.
            if((Singleton<ViewManager>.GetSingleton().GetView<UnLockNewMergeView>("UnLockNewMergeView") == null
                || Singleton<ViewManager>.GetSingleton().GetView<UnLockNewMergeView>("UnLockNewMergeView").gameObject.activeSelf == false))
            {
                  if(openLevelUpViewEvent !=null)
                    {
                        openLevelUpViewEvent(level);
                        openLevelUpViewEvent=null;
                    }
            }

        }

        /// <summary>
        /// The action opens LevelUpView and pays that level's reward gold and diamonds from the
        /// player level table. Zero amounts are skipped.
        /// </summary>
        void SetEvent()
        {
            openLevelUpViewEvent = level => {
                    Singleton<ViewManager>.GetSingleton().OpenView<LevelUpView>("LevelUpView");

                    LocalModels.Bean.Player_Item playerItemData = Singleton<PlayerInfo>.GetSingleton().GetDataByLevel(level);
                    if(playerItemData.rewardGold>0)
                    {
                        Singleton<PlayerInfo>.GetSingleton().Gold += playerItemData.rewardGold;
                    }

                    if(playerItemData.rewardDiamond>0)
                    {
                        Singleton<PlayerInfo>.GetSingleton().Diamonds+= playerItemData.rewardDiamond;
                    }
                };
        }

        /// <summary>
        /// Cell unlock path: locks are reapplied with isUnLock true, so the newest cell waits for
        /// its reward animation.
        /// </summary>
        void OnCellCountChange(object value)
        {
            OnRefreshCellInfo(true, (int)value);
            SaveCellData();
        }

        /// <summary>
        /// The counter label is left unchanged here (YieldUnLock updates it). Icon 0 is hidden
        /// until the runway-unlock reward reaches it.
        /// </summary>
        void OnRunwayCountChange(object value)
        {
            RefreshRunwayCount(false, true);
            SaveCellData();
        }

        void OnUnLockItemMaxLevelChange(object value)
        {
            RefreshQuickBuyItem();
        }

        /// <summary>
        /// Puts the minus-nine level's icon and gold price on the quick-buy button and remembers
        /// its shop entry for price-change checks.
        /// </summary>
        void RefreshQuickBuyItem()
        {
             int level = Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel-9;
             if(level<1)
             {
                  level =1;
             }
            MergeItemData mergeItemData = ModuleManager.GetMergeItemModule().GetDataByLevel(level);
            ShopItemData shopItemData = ModuleManager.GetShopModule().GetDataByID(mergeItemData.Data.id);
            btnQuickBuy.transform.Find("picIcon").GetComponent<UISprite>().spriteName = mergeItemData.Data.cellIconName;
            btnQuickBuy.transform.Find("lblMoney").GetComponent<UILabel>().text = ViewTools.GoldToString(shopItemData.Price(ShopUnLockType.Gold));
            quickBuyShopData = shopItemData;
            CheckBtnState();
        }

        /// <summary>
        /// Only a price change of the current quick-buy entry refreshes the button.
        /// </summary>
        void OnShopItemPriceChange(object value)
        {
            ShopItemData shopItemData = (ShopItemData)value;
            if (quickBuyShopData != null && shopItemData.Data.id == quickBuyShopData.Data.id)
            {      
                RefreshQuickBuyItem();
            }
        }

        /// <summary>
        /// Highlights possible merge partners: other cells whose item has the same level and is
        /// neither a box nor running. The delete icon becomes fully opaque and enlarged while
        /// dragging.
        /// </summary>
        void OnDragStart(object value)
        {

            MergeItem item = (MergeItem)value;

            for (int i = 0; i < listCellItem.Count; ++i)
            {

                if (listCellItem[i].IsHaveMergeItem() && listCellItem[i].CellIndex != item.GetCellItem.CellIndex && listCellItem[i].GetItem.mergeItemData.Data.level == item.mergeItemData.Data.level && !listCellItem[i].GetItem.IsBox && !listCellItem[i].GetItem.IsRunState)
                {
                    listCellItem[i].SetHight(true);
                }
            }

            picDelete.alpha = 1;
            picDelete.transform.localScale = new Vector3(1.2f, 1.2f, 0);
        }

        /// <summary>
        /// Clears every highlight and returns the delete icon to 0.7 alpha and normal scale.
        /// </summary>
        void OnDragEnd(object value)
        {
            for (int i = 0; i < listCellItem.Count; ++i)
            {
                listCellItem[i].SetHight(false);
            }
            picDelete.alpha = 0.7f;
            picDelete.transform.localScale =  Vector3.one;
        }

        /// <summary>
        /// Selling pays DeleteItemValue into both gold and total earnings and shows the sell effect
        /// 50 units above the delete icon.
        /// </summary>
        void OnDeleteMergeItem(object value)
        {
            MergeItem item = (MergeItem)value;
            PlaySoundManager.Instance.PlayAudio("delete_Dragon", 1);
            Singleton<PlayerInfo>.GetSingleton().Gold += item.mergeItemData.DeleteItemValue;
            Singleton<PlayerInfo>.GetSingleton().TotalEarnings += item.mergeItemData.DeleteItemValue;

            Transform sellEffect = PoolManager.instance.poolEffect.DoSpawnNew(GameConfig.Effect_Sell,picDelete.transform, new Vector3(0, 50, -1), 1.7f);
            sellEffect.GetComponent<UIPanelSort>().SetDepth(transform.GetComponent<UIPanel>(),1);
            SaveCellData();
        }

        void OnApplicationQuit_(object value)
        {
            SaveCellData();
        }

        /// <summary>
        /// Writes one record per cell, locked ones included, in list order: "0;" for an empty cell
        /// and "1,level,run;" for a filled one, with run 1 when on the runway. For example, an
        /// empty cell, an idle level 4 and a running level 7 give "0;1,4,0;1,7,1;".
        /// </summary>
        void SaveCellData()
        {
            string allData = string.Empty;
            for (int i = 0; i < listCellItem.Count; ++i)
            {
                string data = string.Empty;
                data += listCellItem[i].IsHaveMergeItem() ? "1" : "0";
                if (listCellItem[i].IsHaveMergeItem())
                {
                    data += "," + listCellItem[i].GetItem.mergeItemData.Data.level + ",";
                    data += listCellItem[i].GetItem.IsRunState ? "1" : "0";
                }
                data += ";";

                allData += data;
            }

            PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Cell_Info, allData);
        }

        /// <summary>
        /// Splitting on ';' leaves an empty last element, which is skipped. Record i fills
        /// listCellItem[i], so the cell list must be at least as long as when the data was saved.
        /// Items come back by level, never as boxes or bought; running ones are re-added to the
        /// runway afterwards.
        /// </summary>
        void ReadCellData()
        {
            string data = PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Player_Cell_Info, string.Empty);
            string[] cell = data.Split(';');

            List<MergeItem> listRunItem = new List<MergeItem>();
            for (int i = 0; i < cell.Length; ++i)
            {
                if (cell[i] != string.Empty)
                {
                    string[] cellInfo = cell[i].Split(',');
                    if (cellInfo[0] == "1")
                    {
                       MergeItemData mergeItemData= ModuleManager.GetMergeItemModule().GetDataByLevel(int.Parse(cellInfo[1]));
                       MergeItem  mergeItem = CreateMergeItem(mergeItemData, listCellItem[i].transform, false, false, false);
                        mergeItem.IsRunState =  cellInfo[2] == "1";
                        if(mergeItem.IsRunState)
                        {
                            listRunItem.Add(mergeItem);
                        }
                    }
                }
            }

            // Runners are re-added through OnRunwayAddItem, which still applies the runway limit.
            StartCoroutine(YildAddRunItem(listRunItem));
        }

        IEnumerator YildAddRunItem(List<MergeItem> list)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                OnRunwayAddItem(list[i]);
                // A 0.1-second gap separates the runners as they enter the runway.
                yield return new WaitForSeconds(0.1f);
            }
        }

        IEnumerator YildAddItemForRunway(string[] cellInfo,int i)
        {
            yield return new WaitForSeconds(1);
        }

        /// <summary>
        /// Counterpart of the removal in OnBtnShopClick. It refreshes the label, since changes made
        /// while unsubscribed were not shown, then listens again.
        /// </summary>
        public void RegisterGoldEvent()
        {
            lblGold.text = ViewTools.GoldToString(Singleton<PlayerInfo>.GetSingleton().Gold);
            EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
        }

        /// <summary>
        /// Gold changes stop reaching the label until RegisterGoldEvent subscribes again.
        /// </summary>
        void OnBtnShopClick()
        {
            ZALBEDOR.ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.Shop);
            FlurryTools.m_instance.FlurryLogEvent("Btn_Shop");
            EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
            Singleton<ViewManager>.GetSingleton().OpenView<ShopView>("ShopView");
        }

        /// <summary>
        /// A purchase needs the quick-buy entry, enough gold and a free cell. Gold is taken and
        /// BuyCount raised before the item is made. While guide steps 1 and then 2 are unplayed,
        /// the bought item is id 1 placed in cell 0 and then cell 1, moving the guide on. After
        /// that the shop item goes to a random free cell. The plain click sound plays only when
        /// nothing was bought.
        /// </summary>
        void OnBtnQuickBuyClick()
        {
            bool isBuy = false;
            if (quickBuyShopData != null)
            {
                double price = quickBuyShopData.Price(ShopUnLockType.Gold);
                if (Singleton<PlayerInfo>.GetSingleton().Gold >= price)
                {
                    List<CellItem> list = GetNullCellItem();
                    if (list.Count > 0)
                    {
                        ZALBEDOR.ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.video_turntable);
                        isBuy = true;
                        PlaySoundManager.Instance.PlayAudio("buy_Dragon", 1);
                        Singleton<PlayerInfo>.GetSingleton().Gold -= price;
                        quickBuyShopData.BuyCount++;
                        int index = UnityEngine.Random.Range(0, list.Count);

                        if(!GameManager.Instance.guideView.GetUserGuide(1).IsPlay)
                        {
                            CreateMergeItem(new object[2] { CreateItemType.Buy, 1 }, listCellItem[0], false);
                            
                            GameManager.Instance.guideView.CloseGuide(1);
                            GameManager.Instance.guideView.StartGuide(2);
                        }
                        else if(!GameManager.Instance.guideView.GetUserGuide(2).IsPlay)
                        {
                            CreateMergeItem(new object[2] { CreateItemType.Buy, 1 }, listCellItem[1], false);
                            GameManager.Instance.guideView.CloseGuide(2);
                            GameManager.Instance.guideView.StartGuide(3);
                        }
                        else
                        {
                            object[] mData = new object[2] { CreateItemType.Buy, quickBuyShopData.Data.itemID };
                            CreateMergeItem(mData, list[index], false);
                        }
                        FlurryTools.m_instance.FlurryLogEvent("Get_Dragon");
                        OnRefreshPlayerInfo();
                    }
                    else
                    {
                        TipsView.ShowTips(GameConfig.Tip_NoCell);
                    }
                }
            }
            if (!isBuy)
            {
                PlaySoundManager.Instance.PlayAudio("click_Btn", 1);
            }
        }

        /// <summary>
        /// Runs on every game tick. Remaining double-speed seconds are shown as mm:ss: 125 gives
        /// "02:05", 754 gives "12:34", and minutes are not capped, so 6000 gives "100:00". Every
        /// runner is told whether double speed is on.
        /// </summary>
        void RefreshDoubleSpeedTime(object value)
        {
            if (Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime > 0)
            {
                for (int i = 0; i < listMergeRunItem.Count; ++i)
                {
                    listMergeRunItem[i].RefreshDoubleSpeedTime(true);
                }
                int time = Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime;
                int min = time / 60;
                int second = time % 60;
                string timeRemain = string.Empty;
                if (min < 10)
                {
                    timeRemain +=  "0" + min;
                }else{
                    timeRemain += min;
                }
                timeRemain +=":";
                if (second < 10)
                {
                    timeRemain += "0" + second;
                }
                else
                {
                    timeRemain += second;
                }
                btnDoubleSpeed.transform.GetComponentInChildren<UILabel>().text =timeRemain;


            }
            else
            {
                 for (int i = 0; i < listMergeRunItem.Count; ++i)
                {
                    listMergeRunItem[i].RefreshDoubleSpeedTime(false);
                }
                btnDoubleSpeed.transform.GetComponentInChildren<UILabel>().text = "SPEED×2";
            }
        }

        /// <summary>
        /// With isRunCountChange true the icons are kept and only recoloured; with false they are
        /// rebuilt for RunwayCount. With isUnLock true the label is left unchanged and icon 0 is
        /// hidden for the unlock animation.
        /// </summary>
        void RefreshRunwayCount(bool isRunCountChange,bool isUnLock)
        {
            if(isUnLock==false)
            {
                lblRunwayCount.text = string.Format("{0}/{1}",listMergeRunItem.Count,Singleton<PlayerInfo>.GetSingleton().RunwayCount);
            }
           
            if (!isRunCountChange)
            {
                
                // Icons are reused by index and only hidden, never destroyed, when RunwayCount
                // shrinks.
                for (int i = 0; i < listRunwayIcon.Count; i++)
                {
                    listRunwayIcon[i].gameObject.SetActive(false);
                }
                for (int i = 0; i < Singleton<PlayerInfo>.GetSingleton().RunwayCount; ++i)
                {
                    UISprite sprite = null;
                    if (i >= listRunwayIcon.Count)
                    {
                        sprite = NGUITools.AddSprite(runwayGrid.gameObject, GameManager.Instance.atlas_UI, "UI_jiantou_01");
                        sprite.width = 51;
                        sprite.height = 46;
                        sprite.name =i.ToString();
                        listRunwayIcon.Add(sprite);
                    }
                    else
                    {
                        sprite = listRunwayIcon[i];
                        listRunwayIcon[i].gameObject.SetActive(true);
                    }
                    sprite.depth = 10;
                    sprite.spriteName =  "UI_jiantou_02";
                    sprite.color = ViewTools.HexToColor("CCEAFFFF");
                    
                }
                // The grid repositions its children after icons were added or shown.
                runwayGrid.repositionNow = true;

                if (isUnLock)
                {
                    listRunwayIcon[0].gameObject.SetActive(false);
                }
            }
            // Fills icons from the end of the list backwards, one per runner. With 5 icons and 2
            // runners, icons 4 and 3 get the filled sprite and 0 to 2 the empty one.
            int index = 0;
            for (int i = listRunwayIcon.Count - 1; i >= 0; --i)
            {
                if (index < listMergeRunItem.Count)
                {
                    listRunwayIcon[i].color = ViewTools.HexToColor("CCEAFFFF");
                    listRunwayIcon[i].spriteName = "UI_jiantou_01";
                    index++;
                }
                else
                {
                    listRunwayIcon[i].color = ViewTools.HexToColor("CCEAFFFF");
                    listRunwayIcon[i].spriteName = "UI_jiantou_02";
                }
            }

            // Keeps the counter above the icon column. y is half the column height plus the label
            // height plus 20; RunwayCount 5, cellHeight 60 and label height 30 give 120 + 30 + 20
            // = 170.
            lblRunwayCount.transform.localPosition = new Vector3(-280 - 14.5f, (Singleton<PlayerInfo>.GetSingleton().RunwayCount - 1) * runwayGrid.cellHeight / 2 + lblRunwayCount.height + 20, 0);

            SaveCellData();
        }

        /// <summary>
        /// Reads the last quit time in seconds. A missing key defaults to now, so the span and the
        /// reward are both 0. The span is capped at MaxOffLineRewardTime hours and reported through
        /// offLineTimeSpan.
        /// </summary>
        double GetOffLineReward(out long offLineTimeSpan)
        {
            double result = 0;
            long preQuitTime = 0;
            offLineTimeSpan = 0;
            long currentTime = GameManager.Instance.GetTimeForScend();
            if (long.TryParse(PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Application_Quit_Time, currentTime.ToString())
              , out preQuitTime))
            {
                long timeSpan = currentTime - preQuitTime;
                int maxTime = GameConfig.MaxOffLineRewardTime*60*60;
                if (timeSpan > maxTime)
                {
                    timeSpan = maxTime;
                }
                offLineTimeSpan = timeSpan;
                result = 0;
                int offsetTime = 0;
                // Table keys are cumulative hour marks: each period is the key in seconds minus
                // the time already counted. A full period pays seconds × ScendGold × its rate,
                // rounded. The first partial period pays for what remains and ends the loop. With
                // {2: 1.0, 8: 0.5}, ScendGold 10 and 5 hours: 7200 s × 10 = 72000, then 10800 s ×
                // 10 × 0.5 = 54000, total 126000. Time past the last mark pays nothing.
                foreach (var item in GameConfig.OffLineRewardTable)
                {
                    int periodSeconds = item.Key * 60 * 60;
                    periodSeconds = periodSeconds - offsetTime;
                    offsetTime += periodSeconds;
                    if (timeSpan >= periodSeconds)
                    {
                        double periodGold = periodSeconds * Singleton<PlayerInfo>.GetSingleton().ScendGold * item.Value;
                        double nowGoldCost = System.Math.Round(periodGold, 0, MidpointRounding.AwayFromZero);
                        result += nowGoldCost;
                        timeSpan = timeSpan - periodSeconds;
                    }
                    else
                    {
                        double nextGoldCost = timeSpan * Singleton<PlayerInfo>.GetSingleton().ScendGold * item.Value;
                        double nowGoldNextCost = System.Math.Round(nextGoldCost, 0, MidpointRounding.AwayFromZero);
                        result += nowGoldNextCost;
                        break;
                    }

                }
               
            }

            return result;
        }

        /// <summary>
        /// Restarts the group tween and its tween element, then puts the dragon back at x = -750 so
        /// it crosses the screen again.
        /// </summary>
        public void OpenDoubleSpeedTween()
        {
            PlaySoundManager.Instance.PlayAudio("double_Speed", 1);
            groupTweenDoubleSpeedDragon.SetActive(true);
            groupTweenDoubleSpeed.SetActive(true);
            UITweener twn = this.groupTweenDoubleSpeed.GetComponent<UITweener>();
            twn.ResetToBeginning(false);
            twn.PlayForward();
            ViewTools.PlayTweenElement(null,this.groupTweenDoubleSpeed.transform, TweentriggerType._selected, 0);
            groupTweenDoubleSpeedDragon.GetComponent<UITweener>().ResetToBeginning(false);
            groupTweenDoubleSpeedDragon.transform.localPosition = new Vector3(-750, groupTweenDoubleSpeedDragon.transform.localPosition.y, 0);
        }
        public void OnDoubleSpeedDragonTweenEnd()
        {
            groupTweenDoubleSpeedDragon.SetActive(false);
        }
        public void CloseDoubleSpeedTween()
        {
            groupTweenDoubleSpeed.SetActive(false);
        }


        /// <summary>
        /// Bounces the gold group each time the gold tween event fires.
        /// </summary>
        void OnGlodGroupTween(object value)
        {
            UITweener twn = this.groupGold.GetComponent<UITweener>();
            twn.ResetToBeginning(false);
            twn.PlayForward();
        }

        /// <summary>
        /// Shows the gold collect effect nine depth steps above this view's panel.
        /// </summary>
        public void GetOffLineGold()
        {
            offLineGoldTween.Show(AddCurrencyTween.Currency.Gold,this.transform.GetComponent<UIPanel>().depth+9);
        }

        /// <summary>
        /// Hides the given effect object after the given number of seconds.
        /// </summary>
        System.Collections.IEnumerator YieldCloseEffect(GameObject effect, float time)
        {
            yield return new WaitForSeconds(time);
            effect.SetActive(false);
        }

        void OnBtnDoubleSpeedClick()
        {
            FlurryTools.m_instance.FlurryLogEvent("Btn_DoubleSpeed");
            Singleton<ViewManager>.GetSingleton().OpenView<DoubleSpeedView>("DoubleSpeedView");
            ZALBEDOR.ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.DoubleSpeed);
        }

        void OnFingerSlider(object value)
        {
            CheckGudie((float)value);
        }

        /// <summary>
        /// Works only after the last guide step. Like IdleFuncIdleDragon, it runs the finger from
        /// the highest idle item's cell to the runway entrance, and it needs at least one idle
        /// item.
        /// </summary>
        void OpenFingerTween()
        {
            if (GameManager.Instance.guideView.listGuide[GameManager.Instance.guideView.listGuide.Count - 1].IsPlay)
            {
                if (!picFinger.gameObject.activeSelf)
                {
                    picFinger.gameObject.SetActive(true);
                    MergeItem item = GetMaxLevelItem();
                    picFinger.GetComponent<TweenPosition>().ResetToBeginning(false);
                    picFinger.GetComponent<TweenPosition>().from = item.transform.parent.localPosition;
                    picFinger.GetComponent<TweenPosition>().to = base.transform.Find("GroupRunway/Enter").localPosition;
                    picFinger.GetComponent<TweenPosition>().PlayForward();
                }
            }
        }

        List<MergeItem> GetNormalMergeItem()
        {
            List<MergeItem> list = new List<MergeItem>();
            for (int i = 0; i < listCellItem.Count; ++i)
            {
                if (listCellItem[i].GetItem != null && !listCellItem[i].GetItem.IsBox && !listCellItem[i].GetItem.IsRunState)
                {
                    list.Add(listCellItem[i].GetItem);
                }
            }
            return list;
        }
        /// <summary>
        /// Returns the first idle item with the highest level; ties keep the earliest cell. The
        /// idle list must not be empty.
        /// </summary>
        MergeItem GetMaxLevelItem()
        {
            List<MergeItem> list = GetNormalMergeItem();
            MergeItem result = list[0];
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].mergeItemData.Data.level > result.mergeItemData.Data.level)
                {
                    result = list[i];
                }
            }

            return result;
        }

        public override string GetViewName()
        {
            return "MainView";
        }
        public void ShopVideoRewardTitle(bool isShow)
        {
            objVideoReward.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// Showing the box counts a show event, resets the treasure tween elements and plays group
        /// 2, whose finish calls TreasureTween1.
        /// </summary>
        public void ShowTreasureReward(bool isShow)
        {
            if (isShow)
            {
                ZALBEDOR.ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.BoxShow);
            }
            groupTreasure.SetActive(isShow);
            TweenElement tweenElement = ViewTools.ResetTweenElement(null,groupTreasure.transform,TweentriggerType._selected,0);
            ViewTools.PlayTweenElement(tweenElement,groupTreasure.transform,TweentriggerType._selected,2);
        }

        /// <summary>
        /// Once the box has flown in, plays group 1 and starts the 30-second timer. When the timer
        /// ends, group 3 plays, and its finish calls TreasureTween3.
        /// </summary>
        public void TreasureTween1()
        {
            ViewTools.PlayTweenElement(null,groupTreasure.transform, TweentriggerType._selected, 1);
            treasureTweenCoroutine = StartCoroutine(YieldTreasureTween2());
        }

        public System.Collections.IEnumerator YieldTreasureTween2()
        {
           yield return new WaitForSeconds(30);
           ViewTools.PlayTweenElement(null,groupTreasure.transform, TweentriggerType._selected, 3);
        }

        /// <summary>
        /// Untapped end: hides the box, clears the GameManager treasure flag, restarts
        /// TreasureRewardCD and stops the timer if it is still pending.
        /// </summary>
        public void TreasureTween3()
        {
            ShowTreasureReward(false);

            GameManager.Instance.isTreasureReward = false;
            GameManager.Instance.TreasureRewardCD = GameConfig.TreasureRewardCD;
            
            if(treasureTweenCoroutine!=null)
            {
                StopCoroutine(treasureTweenCoroutine);
                treasureTweenCoroutine =null;
            }

        }

        /// <summary>
        /// Tapped end: the same reset as TreasureTween3, plus opening TreasureBoxView.
        /// </summary>
        void OnBtnTreasureClick()
        {
            ZALBEDOR.ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.BoxTap);
            FlurryTools.m_instance.FlurryLogEvent("Box_Tap");
            ShowTreasureReward(false);

            if(treasureTweenCoroutine!=null)
            {
                StopCoroutine(treasureTweenCoroutine);
                treasureTweenCoroutine =null;
            }

            Singleton<ViewManager>.GetSingleton().OpenView<TreasureBoxView>("TreasureBoxView");
            GameManager.Instance.isTreasureReward = false;
            GameManager.Instance.TreasureRewardCD = GameConfig.TreasureRewardCD;
        }

        void OnBtnTurntableClick()
        {
            Singleton<ViewManager>.GetSingleton().OpenView<TurntableView>("TurntableView");
        }

        /// <summary>
        /// Turning the gold rain off and on restarts it even when it is already active.
        /// </summary>
        public void OpenFiveEarningTween()
        {
            effectGoldRain.SetActive(false);
            effectGoldRain.SetActive(true);
            PlaySoundManager.Instance.PlayAudio("double_Speed", 1);
            groupTweenFiveEarning.SetActive(true);
            groupTweenFiveEarningItem.SetActive(true);
            UITweener twn = this.groupTweenFiveEarning.GetComponent<UITweener>();
            twn.ResetToBeginning(false);
            twn.PlayForward();
            ViewTools.PlayTweenElement(null, this.groupTweenFiveEarning.transform, TweentriggerType._selected, 0);
            groupTweenFiveEarningItem.GetComponent<UITweener>().ResetToBeginning(false);
            groupTweenFiveEarningItem.transform.localPosition = new Vector3(-750, groupTweenFiveEarningItem.transform.localPosition.y, 0);
        }
        public void OnDoubleFiveEarningTweenEnd()
        {
            groupTweenFiveEarningItem.SetActive(false);
        }
        public void CloseFiveEarningTween()
        {
            groupTweenFiveEarning.SetActive(false);
        }

        public void OpenGoldenDragonTween()
        {
            PlaySoundManager.Instance.PlayAudio("double_Speed", 1);
            groupTweenGoldenDragonEgg.SetActive(true);
            groupTweenGoldenDragonEggItem.SetActive(true);
            UITweener twn = this.groupTweenGoldenDragonEgg.GetComponent<UITweener>();
            twn.ResetToBeginning(false);
            twn.PlayForward();
            ViewTools.PlayTweenElement(null, this.groupTweenGoldenDragonEgg.transform, TweentriggerType._selected, 0);
            groupTweenGoldenDragonEggItem.GetComponent<UITweener>().ResetToBeginning(false);
            groupTweenGoldenDragonEggItem.transform.localPosition = new Vector3(-750, groupTweenGoldenDragonEggItem.transform.localPosition.y, 0);
        }
        public void OnGoldenDragonTweenEnd()
        {
            groupTweenGoldenDragonEggItem.SetActive(false);
        }
        public void CloseGoldenDragonTween()
        {
            groupTweenGoldenDragonEgg.SetActive(false);
        }

       
        /// <summary>
        /// Golden-egg version of GetRandomMergeItemLevel, using the golden level range and weight
        /// table with the same floor(weight/total*100) entries rule.
        /// </summary>
        private int GetRandomGoldDragonEggLevel()
        {


            MergeItemData mergeItemData = ModuleManager.GetMergeItemModule().GetDataByLevel(Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel);
            int minLevel = mergeItemData.GetGoldenDragonDataMinLevel;
            int maxLevel = mergeItemData.GetGoldenDragonDataMaxLevel;

            List<GoldenDragonEggGiftData> downAllData = new List<GoldenDragonEggGiftData>();
            int totalWeight = 0;
            int dataLevel = 0;
            for (int i = minLevel; i <= maxLevel; ++i)
            {
                dataLevel++;
                GoldenDragonEggGiftData giftData = ModuleManager.GetTreasureGiftModule().GetGoldenDragonDataByLevel(dataLevel);
                giftData.Level = i;
                totalWeight += giftData.Data.weight;
                downAllData.Add(giftData);

            }


            List<int> resultLevelList = new List<int>();
            for (int i = 0; i < downAllData.Count; ++i)
            {
                float figure = (float)downAllData[i].Data.weight / totalWeight;
                for (int j = 0; j < (int)(figure * 100); ++j)
                {
                    resultLevelList.Add(downAllData[i].Level);
                }
            }

            resultLevelList = ViewTools.RandomList(resultLevelList);

            int randomIndex = UnityEngine.Random.Range(0, resultLevelList.Count);
            return resultLevelList[randomIndex];

        }


#region
        /// <summary>
        /// Hatches at most one queued egg per call, only into a free cell, and golden eggs before
        /// normal ones. A queue count drops only when the level lookup returns data.
        /// CreateMergeItem then rolls its own level, so the level drawn here serves only as that
        /// check.
        /// </summary>
        public void CheckDragonQueue()
        {
            List<CellItem> cellItemList = GetNullCellItem();
            if(cellItemList.Count>0)
            {
                DragonEggType dragonEggType = DragonEggType.Normal;
                bool isCreate = false;
                if(Singleton<PlayerInfo>.GetSingleton().GoldenDragonEggQueue>0)
                {
                     MergeItemData data =ModuleManager.GetMergeItemModule().GetDataByLevel(GetRandomGoldDragonEggLevel());
                     if (data!=null)
                     {
                         Singleton<PlayerInfo>.GetSingleton().GoldenDragonEggQueue--;
                         isCreate = true;
                         dragonEggType =  DragonEggType.Golden;
                     }

                }else if(Singleton<PlayerInfo>.GetSingleton().DragonEggQueue>0)
                {
                    
                     MergeItemData data =ModuleManager.GetMergeItemModule().GetDataByLevel(GetRandomMergeItemLevel());
                     if (data!=null)
                     {
                         Singleton<PlayerInfo>.GetSingleton().DragonEggQueue--;
                         isCreate = true;
                         dragonEggType =  DragonEggType.Normal;
                     }

                }

                if(isCreate)
                {
                    int index = UnityEngine.Random.Range(0, cellItemList.Count);
                    object[] mData = new object[2] { CreateItemType.Down, dragonEggType };
                    CreateMergeItem(mData,cellItemList[index],false);
                }
            }
        }
#endregion
       
       /// <summary>
       /// Per-tick work: recompute the income and end the gold rain once FiveEarningTime reaches 0.
       /// </summary>
       void GameTimer(object value)
       {
             RefreshGoldSecond();
             if(Singleton<PlayerInfo>.GetSingleton().FiveEarningTime == 0)
             {
                effectGoldRain.SetActive(false);
             }

       }
       #region
       /// <summary>
       /// Both arrays must hold at least two entries; each slot is animated or hidden according to
       /// its type.
       /// </summary>
       public void SetLevelUpRewardItem(LevelUpRewardType[] type, int[] value)
        {
            groupLevelUpReward.SetActive(true);
            RefreshLevelUpRewardItem(0, type[0], value[0]);
            RefreshLevelUpRewardItem(1, type[1], value[1]);
        }

        /// <summary>
        /// Finds the flight target by placing a temporary object at the target's local position
        /// under the target's parent, then moving it under the reward group. Setting
        /// transform.parent keeps world position, so its new localPosition is the target in the
        /// reward group's space. The object is destroyed right after.
        /// </summary>
        void RefreshLevelUpRewardItem(int index, LevelUpRewardType type, int value)
        {
            if(type == LevelUpRewardType.CellUnLock || type==LevelUpRewardType.RunwayUnLock)
            {
                rewardItemArray[index].gameObject.SetActive(true);
                rewardItemArray[index].RefreshItem(type, value);
                TweenPosition twnPos = rewardItemArray[index].GetComponent<TweenPosition>();
                TweenScale twnScale = rewardItemArray[index].GetComponent<TweenScale>();
                twnScale.ResetToBeginning(false);
                twnPos.from = rewardItemStartPosArray[index];
                
                Transform parent = null;
                if(type == LevelUpRewardType.CellUnLock)
                {
                    // CellUnLock needs newUnLockCell from OnRefreshCellInfo(true, …). RunwayUnLock
                    // flies to icon 0, which RefreshRunwayCount hid.
                    parent = newUnLockCell.transform;
                }else{
                    parent=listRunwayIcon[0].transform;
                }
                 GameObject moveObj = new GameObject();
                moveObj.transform.parent = parent.parent;
                moveObj.transform.localPosition = parent.localPosition;
                moveObj.transform.parent = this.groupLevelUpReward.transform;
                twnPos.to = moveObj.transform.localPosition;
                Destroy(moveObj);
                twnPos.ResetToBeginning(false);
                twnPos.PlayForward();
                twnScale.PlayForward();
                StartCoroutine(YieldUnLock(type));
            }
            else
            {
                rewardItemArray[index].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// After 1 s, either the new cell is unlocked and popped, or the runway counter and icon 0
        /// are shown and popped. The icon's scale tween is added on first use. The reward group is
        /// then hidden.
        /// </summary>
        IEnumerator YieldUnLock(LevelUpRewardType type)
        {
            yield return new WaitForSeconds(1);
            TweenScale twn= null;
            if(type ==LevelUpRewardType.CellUnLock)
            {
               newUnLockCell.IsLock =false;
               twn = newUnLockCell.transform.GetChild(0).GetComponent<TweenScale>();
               // Cleared so a later CellUnLock must come with a new unlock from OnRefreshCellInfo.
               newUnLockCell = null;
            }else{
                lblRunwayCount.text = string.Format("{0}/{1}", listMergeRunItem.Count, Singleton<PlayerInfo>.GetSingleton().RunwayCount);
                listRunwayIcon[0].gameObject.SetActive(true);
                if(listRunwayIcon[0].GetComponent<TweenScale>()==null)
                {
                    twn = listRunwayIcon[0].gameObject.AddComponent<TweenScale>();
                    twn.from = Vector3.one;
                    twn.to = new Vector3(1.3f,1.3f,1.3f);
                    twn.animationCurve = GameManager.Instance.TweenArray[1];
                }else{
                    twn = listRunwayIcon[0].GetComponent<TweenScale>();
                }
            }
           
            twn.ResetToBeginning(false);
            twn.PlayForward();

            groupLevelUpReward.SetActive(false);
        }
       #endregion

       void OnClickSetting()
       {
            Singleton<ViewManager>.GetSingleton().OpenView<SettingView>("SettingView");
       }

       void OnClickBtnScene1()
       {
         SetSceneState(1);
       }
       void OnClickBtnScene2()
       {
          SetSceneState(2);
       }
       /// <summary>
       /// Button i (scene i+1) shows only if that scene exists in PlayerPrefsTool.Scenes, is not
       /// the current scene and is unlocked. Visible buttons pop in from scale 0.
       /// </summary>
       public void CheckSceneBtn()
       {
            for (int i = 0; i < btnScenes.Length; ++i)
            {
                if (i >= PlayerPrefsTool.Scenes.Length)
                {
                    btnScenes[i].gameObject.SetActive(false);
                }
                else
                {
                    btnScenes[i].gameObject.SetActive((i + 1) != PlayerPrefsTool.SceneID && GameManager.Instance.IsUnlockScene(PlayerPrefsTool.Scenes[i]));
                }
            }

            for (int i = 0; i < btnScenes.Length; ++i)
            {
                if (btnScenes[i].gameObject.activeSelf)
                {
                    TweenScale ts = btnScenes[i].GetComponent<TweenScale>();
                    btnScenes[i].transform.localScale = new Vector3(0, 0, 0);
                    ts.ResetToBeginning(false);
                    ts.PlayForward();

                }
            }
       }
       /// <summary>
       /// Closes this view before GameManager switches scenes.
       /// </summary>
       void SetSceneState(int scene)
       {
            OnClose();
            GameManager.Instance.GoToScene(scene);
            GameManager.ChangeScene();
       }
       
        void OnClickAddDiamon()
        {
            Singleton<ViewManager>.GetSingleton().OpenView<ShopGiftView>("ShopGiftView");
        }
       /// <summary>
       /// Always stores the open action. It opens the view at once only when neither
       /// UnLockNewMergeView nor LevelUpView is active. The unlock icon's flight target is set to
       /// the button that belongs to the function.
       /// </summary>
       void OnFunctionUnLock(object value)
       {
            Function function = (Function)value;
            ShowFunctionUnLockTweenEvent = () => {
                    Singleton<ViewManager>.GetSingleton().OpenView<FunctionUnLockView>("FunctionUnLockView", function);
                };

            if((Singleton<ViewManager>.GetSingleton().GetView<UnLockNewMergeView>("UnLockNewMergeView")==null
                || Singleton<ViewManager>.GetSingleton().GetView<UnLockNewMergeView>("UnLockNewMergeView").gameObject.activeSelf ==false)
                &&(Singleton<ViewManager>.GetSingleton().GetView<LevelUpView>("LevelUpView")==null
                || Singleton<ViewManager>.GetSingleton().GetView<LevelUpView>("LevelUpView").gameObject.activeSelf ==false))
            {
                 Singleton<ViewManager>.GetSingleton().OpenView<FunctionUnLockView>("FunctionUnLockView", function);
            }
            
            TweenPosition  twn = groupFunctionUnLock.GetComponentInChildren<TweenPosition>();
            switch(function)
            {
                case Function.Boosts:
                    twn.to = btnBoosts.transform.localPosition;
                    break;
                case Function.Spin:
                    twn.to = btnSpin.transform.localPosition;
                    break;
                case Function.Quests:
                    twn.to = btnBoosts.transform.localPosition;
                    break;
                case Function.NewScene:
                    twn.to = btnScenes[0].transform.localPosition;
                    break;
            }
           
       }

       /// <summary>
       /// Shows the icon flying to its button. The group is hidden after the flight tween's
       /// duration, and button visibility is refreshed.
       /// </summary>
       public void ShowFunctionUnLockTween(string iconName)
       {
            picFunctionUnLockIcon.spriteName = iconName;
            groupFunctionUnLock.SetActive(true);
            ViewTools.PlayTweenElement(null,groupFunctionUnLock.transform, TweentriggerType._selected, 0); 
            StartCoroutine(YildCloseFunctionUnlock());
       }

        System.Collections.IEnumerator YildCloseFunctionUnlock()
        {
            TweenPosition twn = groupFunctionUnLock.GetComponentInChildren<TweenPosition>();
            yield return new WaitForSeconds(twn.duration);
            groupFunctionUnLock.SetActive(false);
            CheckFunctionUnlock();
        }
       /// <summary>
       /// Button visibility follows the unlock states in GameManager.FunctionsTable.
       /// </summary>
       void CheckFunctionUnlock()
       {
            btnSpin.gameObject.SetActive(GameManager.Instance.FunctionsTable[Function.Spin].isUnLock);
            btnBoosts.gameObject.SetActive(GameManager.Instance.FunctionsTable[Function.Boosts].isUnLock);
            btnBoosts.gameObject.SetActive(GameManager.Instance.FunctionsTable[Function.Quests].isUnLock);
       }

       /// <summary>
       /// The boolean payload shows or hides the new badge on the boosts button.
       /// </summary>
       void ShowNewIcon(object value)
       {
           picNewIcon.gameObject.SetActive((bool)value);
       }
       void OnBtnCareerClick()
        {
            Singleton<ViewManager>.GetSingleton().OpenView<CareerView>("CareerView");
        }
       /// <summary>
       /// Opens MenuView with Function.Boosts as its argument.
       /// </summary>
       void OnBtnBoostsClick()
        {
            Singleton<ViewManager>.GetSingleton().OpenView<MenuView>("MenuView", Function.Boosts);
        }
       /// <summary>
       /// Re-evaluates scene buttons whenever the refresh event fires, whatever its payload.
       /// </summary>
       void RefreshSceneBtn(object value)
       {
            CheckSceneBtn();
       }

       
}
