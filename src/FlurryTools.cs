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
        if (mActivity == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return mActivity;
    }

    public void FlurryLogEvent(string mEventID)
    {
        if (PlayerPrefsTool.SceneID != 1)
        {
            mEventID = mEventID + "_scene" + PlayerPrefsTool.SceneID;
        }

        GetActivity().Call("FlurryLogEvent", mEventID);
    }

    public void FlurryLogEvent(string mEventID,string mEventValue)
    {
        if(PlayerPrefsTool.SceneID != 1)
        {
            mEventID = mEventID + "_scene" + PlayerPrefsTool.SceneID;
        }

        GetActivity().Call("FlurryLogEvent", mEventID,mEventValue);
    }
}
