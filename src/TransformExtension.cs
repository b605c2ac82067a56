/*
 * Small shortcuts on Transform.
 */
using UnityEngine;

/// <summary>
/// Gives Transform a shortcut that reads its local position's Y value.
/// </summary>
public static class TransformExtension
{
    public static float GetLocalPositionY(this Transform transform)
    {
        return transform.localPosition.y;
    }
}
