/*
 * Settings popup with sound, music and push notification toggles plus a version label. Each toggle
 * goes through a property whose setter saves the value with PlayerPrefsTool, swaps the on and off
 * icons, restyles the label and passes the value to the sound or push manager. InitOption loads
 * the saved values, defaulting to true, when the view is initialized, so the managers get the
 * stored settings at that point.
 */
using UnityEngine;


public class OptionsView : ViewBase {
    UILabel lblVersion;
    UIButton btnClose;
    UIButton btnSound;
    UIButton btnMusic;
    UIButton btnPush;

    UISprite picSoundOffIcon;
    UISprite picSoundOnIcon;
    UISprite picMusicOffIcon;
    UISprite picMusicOnIcon;
    UISprite picPushOffIcon;
    UISprite picPushOnIcon;

    UILabel lblSoundText;
    UILabel lblMusicText;
    UILabel lblPushText;

    /// <summary>
    /// Defaults used until InitOption sets the stored values through the properties.
    /// </summary>
    bool isSound = true;
    bool isMusic = true;
    bool isPush = true;
    protected override void InitView() {
        base.InitView();
        btnClose = transform.Find("btnClose").GetComponent<UIButton>();
        btnSound = transform.Find("GroupInfo/GroupSound/toogle").GetComponent<UIButton>();
        btnMusic = transform.Find("GroupInfo/GroupMusic/toogle").GetComponent<UIButton>();
        btnPush = transform.Find("GroupInfo/GroupPush/toogle").GetComponent<UIButton>();
        lblVersion = transform.Find("GroupInfo/lblVersion").GetComponent<UILabel>();

        picSoundOffIcon = transform.Find("GroupInfo/GroupSound/toogle/picIconOff").GetComponent<UISprite>();
        picSoundOnIcon = transform.Find("GroupInfo/GroupSound/toogle/picIconOn").GetComponent<UISprite>();
        picMusicOffIcon = transform.Find("GroupInfo/GroupMusic/toogle/picIconOff").GetComponent<UISprite>();
        picMusicOnIcon = transform.Find("GroupInfo/GroupMusic/toogle/picIconOn").GetComponent<UISprite>();
        picPushOffIcon = transform.Find("GroupInfo/GroupPush/toogle/picIconOff").GetComponent<UISprite>();
        picPushOnIcon = transform.Find("GroupInfo/GroupPush/toogle/picIconOn").GetComponent<UISprite>();


        lblSoundText = transform.Find("GroupInfo/GroupSound/toogle/lblText").GetComponent<UILabel>();
        lblMusicText = transform.Find("GroupInfo/GroupMusic/toogle/lblText").GetComponent<UILabel>();
        lblPushText = transform.Find("GroupInfo/GroupPush/toogle/lblText").GetComponent<UILabel>();

        InitOption();
        // The label shows the application version from the player settings.
        lblVersion.text = string.Format("VERSION:{0}",Application.version);
    }

    public override void OnRegisterEvent() {
        base.OnRegisterEvent();
        btnSound.onClick.Add(new EventDelegate(OnBtnSoundClick));
        btnMusic.onClick.Add(new EventDelegate(OnBtnMusicClick));
        btnPush.onClick.Add(new EventDelegate(OnBtnPushClick));
        // The close button calls OnClose directly instead of closing through ViewManager.
        btnClose.onClick.Add(new EventDelegate(OnClose));
    }

    public override void OnCancelEvent() {
        base.OnCancelEvent();
        btnSound.onClick.Clear();
        btnMusic.onClick.Clear();
        btnPush.onClick.Clear();
        btnClose.onClick.Clear();
    }

    public override void OnOpen() {
        base.OnOpen();
        FlurryTools.m_instance.FlurryLogEvent("Show_Option");
    }

    public bool IsSound {
        get { return isSound; }
        // Saves the value, shows only the icon for the current state and applies it to the sound
        // manager; the text reads "OFF" while sound is on and "ON" while it is off.
        set {
            isSound = value;
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Option_Sound, value);
            picSoundOffIcon.gameObject.SetActive(!value);
            picSoundOnIcon.gameObject.SetActive(value);
            // The label takes one color while the option is enabled and the other while it is
            // disabled.
            lblSoundText.color = value ? ViewTools.HexToColor("CD9A34FF") : ViewTools.HexToColor("FFFFFFFF");
            lblSoundText.text = value ? "OFF" : "ON";
            PlaySoundManager.Instance.SetSound(value);
        }
    }
    public bool IsMusic {
        get { return isMusic; }
        set {
            isMusic = value;
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Option_Music, value);
            picMusicOffIcon.gameObject.SetActive(!value);
            picMusicOnIcon.gameObject.SetActive(value);
            lblMusicText.color = value ? ViewTools.HexToColor("CD9A34FF") : ViewTools.HexToColor("FFFFFFFF");
            lblMusicText.text = value ? "OFF" : "ON";
            PlaySoundManager.Instance.SetMusic(value);
        }
    }
    /// <summary>
    /// Works like IsSound and IsMusic but saves the push option and passes it to PushManager.
    /// </summary>
    public bool IsPush {
        get { return isPush; }
        set {
            isPush = value;
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Option_Push, value);
            picPushOffIcon.gameObject.SetActive(!value);
            picPushOnIcon.gameObject.SetActive(value);
            lblPushText.color = value ? ViewTools.HexToColor("CD9A34FF") : ViewTools.HexToColor("FFFFFFFF");
            lblPushText.text = value ? "OFF" : "ON";
            PushManager.Instance.SetPush(value);
        }
    }
    void InitOption() {
        // Each stored value is read with true as the default and assigned through its property,
        // which also saves it and updates the icons and managers.
        IsSound = PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.Option_Sound, true);
        IsMusic = PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.Option_Music, true);
        IsPush = PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.Option_Push, true);
    }

    void OnBtnSoundClick() {
        // Each click flips the current value, and the setter persists and applies it.
        IsSound = !IsSound;
    }
    void OnBtnMusicClick() {
        IsMusic = !IsMusic;
    }
    void OnBtnPushClick() {
        IsPush = !IsPush;
    }

    public override void OnClose() {
        base.OnClose();
    }

    public override string GetViewName() {
        return string.Empty;
    }
    void OnDestroy() {
        // Removes the click handlers when the object is destroyed.
        OnCancelEvent();
    }
}
