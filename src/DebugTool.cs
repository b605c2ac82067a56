/*
 * The game's switchable log: messages reach the console only while logging is on, with one
 * switch for the editor and one for device builds (GameManager turns both off at start).
 */
using UnityEngine;

public class DebugTool
{
    public static bool isOpenEditorLog = true;
    public static bool isOpenLog = true;

    public static void Log(string message)
    {
#if UNITY_EDITOR
        bool isOpen = isOpenEditorLog;
#else
        bool isOpen = isOpenLog;
#endif
        if (isOpen)
        {
            Debug.Log(message);
        }
    }
}
