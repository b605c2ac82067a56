// Stand-in for the Unity engine: Time, Input, Application, Screen and Debug (to standard error).
// Settings are read from the environment each time: GAME_VERSION, GAME_NETWORK.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return World.deltaTime; } }
        public static float time { get { return (float)World.time; } }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    // Keys come from EngineHost.SetKeyDown and a finger on the screen from EngineHost.SetTouch; each
    // counts during the next frame only. There is no mouse.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static bool touchPending;
        private static bool touching;

        public static int touchCount { get { return touching ? 1 : 0; } }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Always false in this stub, whatever the button, unlike Unity, which reports whether that
        /// mouse button is held down; a finger comes only through touchCount.
        /// </summary>
        public static bool GetMouseButton(int button) { return false; }

        internal static void BeginFrame()
        {
            down.UnionWith(pending);
            pending.Clear();
            touching = touchPending;
            touchPending = false;
        }

        internal static void EndFrame()
        {
            down.Clear();
            touching = false;
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        public static string version
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("GAME_VERSION");
                // An unset or empty GAME_VERSION gives a fixed "1.0.0" here, where Unity returns
                // the version set in the player settings.
                return string.IsNullOrEmpty(v) ? "1.0.0" : v;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkOff ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        internal static bool NetworkOff
        {
            get { return string.Equals(Environment.GetEnvironmentVariable("GAME_NETWORK"), "none", StringComparison.OrdinalIgnoreCase); }
        }

        // The host sees the request, runs OnApplicationQuit (EngineHost.ApplicationQuit) and ends.
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = -2;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message ?? "Null");
        }

        internal static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + (message ?? "Null"));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + (message ?? "Null"));
        }

        internal static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }
}
