/*
 * The flight of gold or diamonds to their counter when some are gained. Show draws it at a panel
 * depth (callers pass their view's depth plus nine, to lie above its lists) and plays the tweens
 * of that currency's group; a button passed along stays disabled until the flight ends.
 */
using System.Collections;
using UnityEngine;

public class AddCurrencyTween : MonoBehaviour
{
    public enum Currency
    {
        Gold,
        Diamond,
    }

    /// <summary>
    /// Seconds the flight takes.
    /// </summary>
    private const float FlightTime = 1f;

    private UIPanel panel;

    private GameObject[] groups;

    void Awake()
    {
        panel = GetComponent<UIPanel>();
        groups = new GameObject[] { transform.Find("GroupGold").gameObject, transform.Find("GroupDiamond").gameObject };
        groups[0].SetActive(false);
        groups[1].SetActive(false);
    }

    public void Show(Currency currency, int depth)
    {
        Show(currency, depth, null);
    }

    public void Show(Currency currency, int depth, UIButton btn)
    {
        panel.depth = depth;
        GameObject group = groups[(int)currency];
        group.SetActive(true);
        ViewTools.PlayTweenElement(null, group.transform, TweentriggerType._selected);
        if (btn != null)
        {
            btn.isEnabled = false;
        }
        StartCoroutine(YieldEnd(group, btn));
    }

    IEnumerator YieldEnd(GameObject group, UIButton btn)
    {
        yield return new WaitForSeconds(FlightTime);
        group.SetActive(false);
        if (btn != null)
        {
            btn.isEnabled = true;
        }
    }
}
