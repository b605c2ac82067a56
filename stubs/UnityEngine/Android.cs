// Stand-in for the Unity engine: the Android Java bridge. Calls do nothing; a typed call gives a
// fresh bridge object when an AndroidJavaObject is asked for and the type's default otherwise, except
// that isEurope answers from GAME_REGION (europe: true).
using System;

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
