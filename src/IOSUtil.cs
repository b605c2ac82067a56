using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// ios原生插件
/// </summary>
public class IOSUtil : MonoBehaviour {

    /// <summary>
    /// 初始化Flurry统计
    /// </summary>
    [DllImport("__Internal")]
    public static extern void InitFlurry();
    /// <summary>
    /// 发送Flurry统计（带参数）
    /// </summary>
    [DllImport("__Internal")]
    public static extern void SendFlurryParam(string name, string param);
    /// <summary>
    /// 发送Flurry统计
    /// </summary>
    [DllImport("__Internal")]
    public static extern void SendFlurry(string name);

    /// <summary>
    /// 内购初始化
    /// </summary>
    [DllImport("__Internal")]
    public static extern void InitIAPManager();
    /// <summary>
    /// 内购商品是否能买
    /// </summary>
    [DllImport("__Internal")]
    public static extern bool IsProductAvailable();
    /// <summary>
    /// 请求商品信息
    /// </summary>
    [DllImport("__Internal")]
    public static extern void RequstProductInfo(string s);
    /// <summary>
    /// 购买
    /// </summary>
    [DllImport("__Internal")]
    public static extern void BuyProduct(string s);
    /// <summary>
    /// 恢复
    /// </summary>
    [DllImport("__Internal")]
    public static extern void restorePurchasesReal();
    /// <summary>
    /// 恢复购买
    /// </summary>
    public static void RestoreBuy()
    {
        restorePurchasesReal();
    }
    /// <summary>
    /// 压缩图片
    /// </summary>
    [DllImport("__Internal")]
    private static extern void __iosShareSDKDecodeBitmap(string path, string newpath);
    /// <summary>
    /// 获取游戏版本号
    /// </summary>
    [DllImport("__Internal")]
    private static extern string __iosGetVersionName();
    /// <summary>
    /// 复制用户ID
    /// </summary>
    [DllImport("__Internal")]
    private static extern void __iosCopyUserId(string uid);
    /// <summary>
    /// 获取系统启动时间
    /// </summary>
    [DllImport("__Internal")]
    private static extern long __iosSystemRunTime();

    /// <summary>
    /// 压缩图片
    /// </summary>
    /// <param name="path"></param>
    /// <param name="newpath"></param>
    public static void CompressionBitmap(string path, string newpath)
    {
        __iosShareSDKDecodeBitmap(path, newpath);
    }
    /// <summary>
    /// 获取游戏版本号
    /// </summary>
    /// <returns></returns>
    public static string GetVersionName()
    {
        return __iosGetVersionName();
    }
    /// <summary>
    /// 复制用户ID
    /// </summary>
    /// <param name="uid"></param>
    public static void IOSCopyUserId(string uid)
    {
        __iosCopyUserId(uid);
    }
    /// <summary>
    /// 获取系统启动时间
    /// </summary>
    /// <returns></returns>
    public static long IOSSystemRunTime()
    {
        return __iosSystemRunTime();
    }

    /// <summary>
    /// ios 本地推送 后台存储推送
    /// </summary>
    /// <param name="localSeconds">秒</param>
    /// <param name="localText">推送的内容</param>
    /// <returns></returns>
    [DllImport("__Internal")]
    private static extern void __localPush(int localSeconds ,string localText, string _name, string _key);
    public static void IOSLocalPush(int localSeconds, string localText, string name, string key){
		__localPush(localSeconds, localText, name, key);
	}

    /// <summary>
    /// ios 清空本地推送 后台存储清空推送
    /// </summary>
    /// <param name="cleanName">eg:@"push"</param>
    /// <param name="cleanKey">eg:@"key"</param>
    [DllImport("__Internal")]
    private static extern void __cleanPush(string cleanName, string cleanKey);
    /// <summary>
    /// 清空本地推送
    /// </summary>
    /// <param name="name"></param>
    /// <param name="key"></param>
    public static void IOSCleanPush(string name, string key)
    {
        __cleanPush(name, key);
    }
    /// <summary>
    /// 初始化Flurry
    /// </summary>
    public static void InitFlurry_C()
    {
        InitFlurry();
    }
    /// <summary>
    /// 发送Flurry事件（带参数）
    /// </summary>
    /// <param name="name"></param>
    /// <param name="param"></param>
    public static void SendFlurryEvent(string name, string param)
    {
        SendFlurryParam(name,param);
    }
    /// <summary>
    /// 发送Flurry事件
    /// </summary>
    /// <param name="name"></param>
    public static void SendFlurryEvent(string name)
    {
        SendFlurry(name);
    }
}
