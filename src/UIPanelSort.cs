/*
 * Keeps an effect drawn above a panel: its own panel lies the given number of steps higher.
 */
using UnityEngine;

public class UIPanelSort : MonoBehaviour
{
    public void SetDepth(UIPanel panel, int add)
    {
        GetComponent<UIPanel>().depth = panel.depth + add;
    }
}
