using UnityEngine;

public class MSDKMessage : MonoBehaviour
{

    public static MSDKMessage instance;

    // Use this for initialization
    void Start()
    {
        if (instance != null)
        {
            
            Destroy(gameObject);

            return;
        }
        DontDestroyOnLoad(gameObject);

        instance = this;
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="productId"></param>
    public void Buy(string productId)
    {
        if (IOSUtil.IsProductAvailable())
        {
            IOSUtil.BuyProduct(productId);
        }
        else
        {
            OnFail();
        }
    }

    private int buyIndex;

    /// <summary>
    /// 恢复购买
    /// </summary>
    public void ToRestoreBuy()
    {
        IOSUtil.RestoreBuy();
    }

    /// <summary>
    /// 恢复
    /// </summary>
    /// <param name="v"></param>
    public void RestoreFinished(string v)
    {
    }

    /// <summary>
    /// 恢复失败
    /// </summary>
    /// <param name="v"></param>
    public void RestoreFail(string v)
    {
    }

    /// <summary>
    /// IOS 回调
    /// </summary>
    /// <param name="v"></param>
    public void ProvideContent(string v)
    {
        Debug.Log("success = " + v);
        OnSuccess();
    }

    public void FailedContent(string v)
    {
        Debug.Log("fail = " + v);
        OnFail();
    }

    public void RetoreSucess(string v)
    {
    }

    private void OnSuccess()
    {

    }

    private void OnFail()
    {

    }
}
