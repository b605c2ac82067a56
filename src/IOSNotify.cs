using UnityEngine;
using System;

/// <summary>
/// ios 本地推送
/// </summary>
public class IOSNotify
{
   /// <summary>
    /// 通知时间：只设置小时（24小时制），不能设置重复
    /// </summary>
    /// <param name="message"> message: 注册信息 </param>
    /// <param name="hour"> hour: 24 小时制 </param>
    /// <param name="isRepeatDay">  isRepeatDay: 一天内是否重复，如果是false则注册时间只发送一次 </param>
    public static void NotificationMessage(string message,int hour,bool isRepeatDay)
    {
    }
 
    /// <summary>
    /// 通知时间：年/月/日/小时/分/秒
    /// NotificationMessage("信息", DateTime.Now, true)
    /// </summary>
    /// <param name="message"> message: 注册信息 </param>
    /// <param name="newDate"> newDate: 注册时间 </param>
    /// <param name="isRepeatDay"> isRepeatDay: 一天内是否重复，如果是false则注册时间只发送一次 </param>
    public static void NotificationMessage(string message, DateTime newDate, bool isRepeatDay)
    {
    }


    /// <summary>
    /// 清空通知
    /// </summary>
    public static void CleanNotification()
    {
    }
}
