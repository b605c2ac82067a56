/*
 * The "+gold" text that rises over the runway's end after a lap, then hides for its pool.
 */
using System.Collections;
using UnityEngine;

public class AddGoldPrompt : MonoBehaviour
{
    /// <summary>
    /// Seconds it rises, and how far.
    /// </summary>
    private const float RiseTime = 1f;
    private const float RiseHeight = 80f;

    public UILabel lblText;

    void Awake()
    {
        lblText = transform.Find("lblText").GetComponent<UILabel>();
    }

    void OnEnable()
    {
        StartCoroutine(YieldRise());
    }

    IEnumerator YieldRise()
    {
        for (float time = 0; time < RiseTime; time += Time.deltaTime)
        {
            transform.localPosition += new Vector3(0, RiseHeight * Time.deltaTime / RiseTime, 0);
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
