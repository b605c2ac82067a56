/*
 * Shows per-second and total earnings and sets itself up in Awake instead of going through
 * ViewBase. OnOpen and OnClose toggle visibility and the two earnings subscriptions, while the
 * button handlers stay bound until OnDestroy.
 */
using UnityEngine;

public class StatsView:MonoBehaviour
{
    private UIButton btnRunWay;

    private UIButton btnAddRunWay;

    private UILabel lblEarningsSec;

    private UILabel lblTotalEarnings;

    private void Awake()
    {       
        // InitView must run first, because OnRegisterEvent uses the buttons it looks up.
        this.InitView();
        this.OnRegisterEvent();
    }
    protected void InitView()
    {
        btnRunWay = transform.Find("GroupEquipments/btnRunWay").GetComponent<UIButton>();
        btnAddRunWay = transform.Find("GroupEquipments/btnAddRunWay").GetComponent<UIButton>();

        lblEarningsSec = transform.Find("GroupEarning/PerSec/lblGoldValue").GetComponent<UILabel>();
        lblTotalEarnings = transform.Find("GroupEarning/Total/lblGoldValue").GetComponent<UILabel>();
    }

    public void OnRegisterEvent()
    {
        btnRunWay.onClick.Add(new EventDelegate(OnBtnRunWayClick));
        btnAddRunWay.onClick.Add(new EventDelegate(OnBtnAddRunWayClick));
    }
    public void OnCancelEvent()
    {
        btnRunWay.onClick.Clear();
        btnAddRunWay.onClick.Clear();
    }

    public void OnOpen()
    {
        gameObject.SetActive(true);

        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnScendGoldChange, OnScendGoldChange);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnTotalEarningsChange, OnTotalEarningsChange);

        // Seeds both labels from PlayerInfo so they are correct before the first change event.
        lblEarningsSec.text = ViewTools.GoldToString(Singleton<PlayerInfo>.GetSingleton().ScendGold);
        lblTotalEarnings.text = ViewTools.GoldToString(Singleton<PlayerInfo>.GetSingleton().TotalEarnings);
    }

    void OnBtnRunWayClick()
    { 
    
    }

    void OnBtnAddRunWayClick()
    { 
    
    }

    void OnScendGoldChange(object value)
    {
        // The per-second payload arrives already formatted as a string, unlike the total, which is
        // a double formatted here.
        lblEarningsSec.text = (string)value;
    }

    void OnTotalEarningsChange(object value)
    {
        lblTotalEarnings.text = ViewTools.GoldToString((double)value);
    }

    public void OnClose()
    {
        // Undoes OnOpen: hides the panel and drops both earnings listeners.
        gameObject.SetActive(false);

        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnScendGoldChange, OnScendGoldChange);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnTotalEarningsChange, OnTotalEarningsChange);
    }

    void OnDestroy()
    {
        OnCancelEvent();
    }
}
