/*
 * The daily reminder push. Turning push on replaces the scheduled notifications with every text of
 * GameConfig.PushTable, first due a day from now and repeating daily; turning it off clears them.
 */
using System;
using System.Collections.Generic;

public class PushManager
{
    public static PushManager Instance
    {
        get { return Singleton<PushManager>.GetSingleton(); }
    }

    public void SetPush(bool isPush)
    {
        IOSNotify.CleanNotification();
        if (!isPush)
        {
            return;
        }
        DateTime dueTime = DateTime.Now.AddDays(1);
        foreach (KeyValuePair<int, string> push in GameConfig.PushTable)
        {
            IOSNotify.NotificationMessage(push.Value, dueTime, true);
        }
    }
}
