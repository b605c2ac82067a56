/*
 * Lists the core game events as an enum, starting from eEventNone at 0, with every later name
 * taking the next integer in declaration order.
 */
using UnityEngine;

//核心游戏事件
public enum EventNameList
{
    /// <summary>
    /// Zero is reserved for no event. Because the other values are implicit, inserting or removing
    /// a name changes the integer of every name after it.
    /// </summary>
    eEventNone = 0,

    /// <summary>
    /// Counting in order, CreateMergeItem is 1 and the last entry, OnChangeFingerState, is 37.
    /// </summary>
    CreateMergeItem,                        //生产棋盘物品 [ 事件参数：等级 ] 
    OnDragItemStart,                        //棋盘物品开始拖动
    OnDragItemEnd,                          //棋盘物品结束拖动
    OnItemMerge,                            //棋盘物品合成
    OnGoldChange,                           //棋盘金币数量发生变化
    OnExpChange,                            //玩家经验数量发生变化
    OnDiamondsChange,                       //玩家钻石数量发生变化
    OnRunwayAddItem,                        //跑道下方添加物品
    OnRunwayRemoveItem,                     //跑道下方移走物品
    OnRunwayAddGoldPrompt,                  //跑道增加金币飘字展示
    e_PausePlayer,                          //暂停角色的运动
    OnPlayerLevelUp,                        //玩家升级
    OnCellCountChange,                      //棋盘解锁
    OnRunwayCountChange,                    //跑道数量
    OnShopItemPriceChange,                  //商店物品的价格发生变动
    OnApplicationPause,                     //应用暂停，例如切后台
    OnApplicationQuit,                      //应用退出
    OnUnLockItemMaxLevelChange,             //解锁最高等级发生变化
    GameTimer,                              //游戏1s倒计时
    DeleteMergeItem,                        //删除一个物品等级
    OnViewVideo,                            //看视频获得的奖励类型
    StartDoubleSpeed,                       //开始倍速事件
    RefreshShopItem,                        //刷新商店界面
    NoTouchEvent,                           //忽略点击事件抛出
    OnGoldTweenPlay,                        //奖励动画开始
    RechargeSucess,                         //等级升级浮空窗口
    OnBuyBoostsResult,                      //使用等级升级浮空窗口
    OnFunctionUnLock,                       //功能解锁
    OnReceiveQuestsReward,                  //领取任务奖励
    OnRefreshQuestsList,                    //刷新上线任务列表
    OnShowQuestsNewIcon,                    //显示任务红点
    OnScendGoldChange,                      //自动生成金币累计
    OnTotalEarningsChange,                  //每日累计获取金币数量
    OnQuestsDataChange,                     //每日任务数据刷新
    OnRefreshSceneBtn,                      //刷新按钮状态
    OnChangeScene,                          //换地图
    /// <summary>
    /// New events added here at the end keep all earlier values stable.
    /// </summary>
    OnChangeFingerState,                    //手指隐藏或者显示
}
