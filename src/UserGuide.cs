/*
 * Serializable tutorial step holding finger and collider placement vectors. Its IsPlay flag is
 * persisted through PlayerPrefsTool under the UserGuide prefix plus the step id, and defaults to
 * false.
 */
using UnityEngine;

[System.Serializable]
public class UserGuide  {

    public int id;              //UserGuide的id
    public string name;
    public Vector3 fingerBGScale;
    public Vector3 fingerBGPos;
    public Vector3 fingerPos;  //手的位置
    public Vector3 fingerStartPos;
    public Vector3 fingerEndPos;
    public Vector3 colliderScale;//collider大小
    public Vector3 colliderPos; //collider位置
    [HideInInspector]
    private bool isPlay;    //是否播放引导用的时候判断,this.isPlay
    public bool IsPlay
    {
        get
        {
            // Every read goes to storage, so steps sharing an id share one flag.
            return PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.UserGuide + id, false);
        }
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.UserGuide + id, value);
        }
    }
}
