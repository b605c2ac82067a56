/*
 * A store loading overlay that closes itself after 60 seconds. Opening it calls Show, which
 * restarts the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingStoreView : ViewBase
{
    #region Class Life Cycles

    protected override void Awake()
    {
        base.Awake();

        IsMutex = false;
    }

    protected override void InitView()
    {

        base.InitView();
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

        Show();
    }

    private void OnRefresh()
    {

    }

    #endregion

    #region Custom Methods

    public void Show()
    {
        // Stopping by the same string name ends any countdown already running, so repeated Show
        // calls restart the 60 seconds instead of running several timers.
        StopCoroutine("DelayMiss");
        StartCoroutine("DelayMiss");
    }

    private IEnumerator DelayMiss()
    {
        yield return new WaitForSeconds(60f);
        Singleton<ViewManager>.GetSingleton().CloseView("LoadingStoreView");
    }

    #endregion

    public override string GetViewName()
    {
        return "LoadingStoreView";
    }
}
