/*
 * Forwards analytics events from Unity to the Android activity's FlurryLogEvent Java method,
 * adding the current scene to each event name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FlurryTools : MonoBehaviour
{
    public static FlurryTools m_instance = null;
    private static AndroidJavaObject mActivity;

    static bool inited = false;

    private void Awake()
    {
        // PlayerInfo reaches this component through m_instance, so Awake must run before its
        // setters log events.
        m_instance = this;
    }

    private void Start()
    {
        GetActivity();
    }

    void InitFlurry()
    {
        if (inited) return;
        inited = true;
    }

    static AndroidJavaObject GetActivity()
    {
        // The activity is fetched once through UnityPlayer.currentActivity and kept in a static
        // field for all later calls.
        if (mActivity == null)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return mActivity;
    }

    public void FlurryLogEvent(string eventId)
    {
        // Scene 1 keeps the bare event name and other scenes get a suffix, e.g. Player_Level in
        // scene 3 becomes Player_Level_scene3.
        if (PlayerPrefsTool.SceneID != 1)
        {
            eventId = eventId + "_scene" + PlayerPrefsTool.SceneID;
        }

        GetActivity().Call("FlurryLogEvent", eventId);
    }

    public void FlurryLogEvent(string eventId,string eventValue)
    {
        if(PlayerPrefsTool.SceneID != 1)
        {
            eventId = eventId + "_scene" + PlayerPrefsTool.SceneID;
        }

        GetActivity().Call("FlurryLogEvent", eventId,eventValue);
    }
}
