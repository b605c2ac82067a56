/*
 * Builds analytics events on the managed side and hands them to a native Android class through
 * Unity's Java bridge. The click, count, show and quest helpers add a scene suffix to the name
 * when the current scene ID is not 1. They fill string and integer key maps and route through
 * LogEvent, which copies the maps into a new Java object and calls the static logEvent with the
 * event type's integer code. Instance creates the native class handle lazily and caches it in a
 * static field. The consent and region helpers query a separate native config class directly.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZALBEDOR
{
    public class ZALBEDORAnalytics
    {
        /// <summary>
        /// Each value is cast to int and sent unchanged as the event code in LogEvent, so editing a
        /// value changes the code the native side receives.
        /// </summary>
        public enum ZALBEDORType
        {
            XALEX_CLICK     = 0x4025875,
            XALEX_SEARCH    = 0x4025975,
            XALEX_SET_STATE = 0x4022075,
            XALEX_CHECK     = 0x4020C75,
            XALEX_LIST_EDIT = 0x4020D75,
            XALEX_SHARE     = 0x4020775,
            XALEX_MOVE      = 0x4020475,
            XALEX_SHOW      = 0x4020275,
            XALEX_DOWNLOAD  = 0x4020375,
            XALEX_HIDE      = 0x4021E75,
            XALEX_SUGGESTION= 0x4021C75,
            XALEX_DEBUG     = 0x4021D75,
            XALEX_PROFILER_IMAGE_PREDICTION = 0x4021775,
            XALEX_PROFILER_IMAGE_PROFILE    = 0x4021475,
            XALEX_URL_REQUEST   = 0x4021075,
            XALEX_OPERATION     = 0x4021175,

            XALEX_SELECT        = 0x402ED75,
            XALEX_COUNT         = 0x402E075,
            XALEX_VIP           = 0x402E375,
            XALEX_UPLOAD        = 0x402FD75,

            XGAME_QUEST         = 0x5027475,
        };

        public enum AnalyticsType
        {
            logEvent = 0,
            logEventThenFlush,
            logEventBeforeAgree,
            logEventThenFlushBeforeAgree,
        };

        //JavaClass for com.obdetec.AnalyticsUtil
        protected static AndroidJavaClass AnalyticsUtil;

        /// <summary>
        /// Instance of com.obdetec Analytics AnalyticsUtil
        /// </summary>
        /// <returns>
        /// Analytics AnalyticsUtil Instance
        /// </returns>
        public static AndroidJavaClass Instance()
        {
            // The handle is created only on first use and reused after that, so every later call
            // shares one Java class handle.
            if (AnalyticsUtil == null)
            {
                AnalyticsUtil = new AndroidJavaClass("com.obdetec.AnalyticsUtil");
            }
            return AnalyticsUtil;
        }

        public static void LogEvent(ZALBEDORType ZALBEDORType, Dictionary<string, string> dicString, Dictionary<string, int> dicInt)
        {
            // A fresh Java object is built for each event from the class name in
            // AndroidConst.package_bundle, and both maps are copied into it before the native
            // call.
            AndroidJavaObject bundle = new AndroidJavaObject(AndroidConst.package_bundle);
            // Either map may be null, in which case its keys are simply left out of the event.
            if (dicString != null)
            {
                foreach(var k in dicString)
                {
                    bundle.Call("putString", k.Key, k.Value);
                }
            }

            if (dicInt != null)
            {
                foreach (var k in dicInt)
                {
                    bundle.Call("putInt", k.Key, k.Value);
                }
            }

            ZALBEDORAnalytics.Instance().CallStatic("logEvent", (int)ZALBEDORType, bundle);
            bundle.Dispose();
        }

        //作为点击动作
        public static void ClickEvent(string name)
        {
            // Example: with SceneID 3, "spin" is sent as "spin_scene3"; with SceneID 1 the name is
            // sent unchanged.
            if (PlayerPrefsTool.SceneID != 1)
            {
                name = name + "_scene" + PlayerPrefsTool.SceneID;
            }
            var dic = new Dictionary<string, string>();
            dic["name_s"] = name;

            LogEvent(ZALBEDORType.XALEX_CLICK, dic, null);
        }

        //作为计数
        public static void CountEvent(string name)
        {
            if (PlayerPrefsTool.SceneID != 1)
            {
                name = name + "_scene" + PlayerPrefsTool.SceneID;
            }
            var dic = new Dictionary<string, string>();
            // The count name goes under event_name_s, unlike the name_s key used by the click and
            // show events.
            dic["event_name_s"] = name;

            LogEvent(ZALBEDORType.XALEX_COUNT, dic, null);
        }

        //作为展示
        public static void ShowEvent(string name)
        {
            if (PlayerPrefsTool.SceneID != 1)
            {
                name = name + "_scene" + PlayerPrefsTool.SceneID;
            }
            var dic = new Dictionary<string, string>();
            dic["name_s"] = name;

            LogEvent(ZALBEDORType.XALEX_SHOW, dic, null);
        }

        //任务
        public static void GameQuestEvent(string name, string state, int quest)
        {
            if (PlayerPrefsTool.SceneID != 1)
            {
                name = name + "_scene" + PlayerPrefsTool.SceneID;
            }
            var dic = new Dictionary<string, string>();
            // The scene suffix applies only to the quest id; the status is sent as given, and the
            // quest index is sent separately as an integer value.
            dic["quest_id_s"] = name;
            dic["quest_status_s"] = state;

            var dicInt = new Dictionary<string, int>();
            dicInt["quest_index_l"] = quest;

            LogEvent(ZALBEDORType.XGAME_QUEST, dic, dicInt);
        }

        #region hotupdate
        //判断是否时欧洲地区
        public static bool IsEurope()
        {
            // A new LibConfig object is created for each query and disposed by the using block
            // once the static call returns.
            using (var javaClass = new AndroidJavaObject("com.obdetec.LibConfig"))
            {
                return javaClass.CallStatic<bool>("isEurope");
            }
        }

        //判断已经同意xanalytics的使用
        public static bool IsPersonalizedAdAgree()
        {
            using (var javaClass = new AndroidJavaObject("com.obdetec.LibConfig"))
            {
                return javaClass.CallStatic<bool>("isPersonalizedAdAgree");
            }
        }

        //设置是否同意xanalytics的使用
        public static void SetPersonalizedAdAgree(bool state)
        {
            using (var javaClass = new AndroidJavaObject("com.obdetec.LibConfig"))
            {
                javaClass.CallStatic("setPersonalizedAdAgree", state);
            }
        }
        #endregion
    }
}
