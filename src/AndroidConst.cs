/*
 * Java class names used through the Android bridge.
 */
public class AndroidConst
{
    /// <summary>
    /// The Android key-value bundle that analytics events are packed into (putString, putInt).
    /// </summary>
    public const string package_bundle = "android.os.Bundle";
}
