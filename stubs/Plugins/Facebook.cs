// Stands in for the Facebook SDK for Unity (Facebook.Unity.FB): Init succeeds at once and calls
// back; ActivateApp (the app-activation event) prints one line to standard output.
using System;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Console.WriteLine("[facebook] app activated");
        }
    }
}
