/*
 * Downloads a JSON config at start and overwrites static GameConfig tuning values with it, then
 * moves the new-scene function's unlock level to the downloaded value. Start runs as a coroutine,
 * so the values change only after the response arrives.
 */
using System.Collections;
using System.Collections.Generic;
using LocalModels;
using LocalModels.Bean;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 获取服务器资源数据
/// </summary>
public class WWWJsonData : MonoBehaviour
{
    // Use this for initialization
    IEnumerator Start()
    {
        using (UnityWebRequest www = UnityWebRequest.Get("https://config.example/game/JsonData"))
        {
            //等待返回  
            yield return www.SendWebRequest();
            // On a network or HTTP error only the message is logged and GameConfig keeps its
            // values.
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                try
                {
                    // JsonUtility leaves fields absent from the JSON at JsonData's defaults, and
                    // these are still copied. An exception after parsing leaves earlier
                    // assignments in place.
                    JsonData data = JsonUtility.FromJson<JsonData>(www.downloadHandler.text);
                    GameConfig.GameLevelPoints = data.GameLevelPoints;
                    GameConfig.GameTimesInteral = data.GameTimesInteral;
                    GameConfig.InteralTimes = data.InteralTimes;
                    GameConfig.VideoRewardCD = data.VideoRewardCD;
                    GameConfig.GetVideoMaxItemLevel = data.GetVideoMaxItemLevel;
                    GameConfig.OffLineRewardTime = data.OffLineRewardTime;
                    GameConfig.UnlockSceneDragonLevel = data.UnlockSceneDragonLevel;
                    GameConfig.RewardGoldGudieSec = data.RewardGoldGudieSec;
                    GameConfig.RewardGoldCD = data.RewardGoldCD;

                    // Without a GameManager only GameConfig changes and the function entry keeps
                    // its unlock level.
                    if (GameManager.Instance != null)
                    {
                        FunctionUnLock item = GameManager.Instance.FunctionsList.Find(it => { return it.function == Function.NewScene; });
                        if (item != null)
                        {
                            item.unLockLevel = GameConfig.UnlockSceneDragonLevel;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
