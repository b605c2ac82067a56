// Stand-in for the Unity engine: the Android Java bridge. Calls do nothing; a typed call gives a
// fresh bridge object when an AndroidJavaObject is asked for and the type's default otherwise, except
// that isEurope answers from GAME_REGION (europe: true), and the device's personalized-ad consent:
// setPersonalizedAdAgree keeps its value in personalized_ad_agree.txt beside the saved game (the
// GAME_PREFS_DIR folder, kept when the game clears its data, as the device keeps it), and
// isPersonalizedAdAgree answers it (false until set).
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className)
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            if (methodName == "setPersonalizedAdAgree")
            {
                Directory.CreateDirectory(PlayerPrefs.Folder);
                File.WriteAllText(ConsentPath, args[0].ToString());
            }
        }

        static string ConsentPath
        {
            get { return Path.Combine(PlayerPrefs.Folder, "personalized_ad_agree.txt"); }
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(fieldName);
        }

        static T Answer<T>(string name)
        {
            if (name == "isEurope" && typeof(T) == typeof(bool))
            {
                bool europe = string.Equals(Environment.GetEnvironmentVariable("GAME_REGION"), "europe", StringComparison.OrdinalIgnoreCase);
                return (T)(object)europe;
            }
            if (name == "isPersonalizedAdAgree" && typeof(T) == typeof(bool))
            {
                return (T)(object)(File.Exists(ConsentPath) && bool.Parse(File.ReadAllText(ConsentPath)));
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(name);
            }
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
