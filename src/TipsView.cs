/*
 * Short message popup: ShowTips plays the error sound, opens this view through ViewManager and
 * sets the text. A coroutine closes it two seconds after the most recent Show.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TipsView : ViewBase
{
	private UILabel label_prompt;

	public static void ShowTips(string text)
	{
        PlaySoundManager.Instance.PlayAudio("error_Tips");

        TipsView tipsView = Singleton<ViewManager>.GetSingleton().OpenView<TipsView>("TipsView");
        tipsView.Show(text);
    }
	protected override void Awake()
	{
		base.Awake();

        IsMutex = false;
    }

    protected override void InitView()
	{
		base.InitView();

        label_prompt = base.transform.Find("Label").GetComponent<UILabel>();
	}
	public override void OnRegisterEvent()
	{
		base.OnRegisterEvent();
	}
	public override void OnCancelEvent()
	{
		base.OnCancelEvent();
	}
	public override void OnOpen()
	{
		base.OnOpen();
		this.OnRefresh();
	}

	private void OnRefresh()
	{
	}

	public void Show(string text)
	{
		label_prompt.text = text;

        // Stopping before starting restarts the two-second timer on each new tip, so an older
        // timer cannot close a newer message early; stopping by name works only because the
        // coroutine is started by name.
        base.StopCoroutine("DelayMiss");
        base.StartCoroutine("DelayMiss");
    }

    IEnumerator DelayMiss()
    {
        // WaitForSeconds uses scaled time, so the delay stretches or pauses with Time.timeScale.
        yield return new WaitForSeconds(2);

        Singleton<ViewManager>.GetSingleton().CloseView("TipsView");
    }


    public override string GetViewName()
	{
		return "TipsView";
	}

}
