/*
 * Settings panel with toggles for sound, music and personalized-ad consent, plus a close button
 * and a start button that opens the quest data view. Sound and music are each drawn as a pair of
 * on and off buttons, and only one button of each pair is visible. Pressing the visible button
 * swaps the pair, stores the new value in player prefs and applies it to the sound manager. The ad
 * toggle keeps its state in the visibility of its check mark and passes that state to the
 * analytics layer.
 */
using UnityEngine;

public class SettingView : ViewBase
{
    private UIButton btnYes;
    private UIButton btnNo;
    private UIButton btnClose;
    private UIButton btnStart;
    private UIButton btnADs;
    /// <summary>
    /// Index 0 is the button shown while the setting is on, and index 1 the one shown while it is
    /// off.
    /// </summary>
    private UIButton[] btnSounds = new UIButton[2];
    private UIButton[] btnMusic = new UIButton[2];
    private GameObject checkMark;

    protected override void InitView()
    {
        base.InitView();

        btnClose = transform.Find("btnClose").GetComponent<UIButton>();
        btnStart = transform.Find("GroupButton/btnStart").GetComponent<UIButton>();
        btnSounds[0] = transform.Find("GroupInfo/item1/btn_on").GetComponent<UIButton>();
        btnSounds[1] = transform.Find("GroupInfo/item1/btn_off").GetComponent<UIButton>();
        btnMusic[0] = transform.Find("GroupInfo/item2/btn_on").GetComponent<UIButton>();
        btnMusic[1] = transform.Find("GroupInfo/item2/btn_off").GetComponent<UIButton>();
        btnADs = transform.Find("GroupInfo/item3/btn_on").GetComponent<UIButton>();
        checkMark = transform.Find("GroupInfo/item3/btn_on/OK").gameObject;
        checkMark.GetComponent<UISprite>().spriteName = "UI_Icon_OK";

        // The saved values decide which button of each pair starts visible; a saved true sound
        // setting shows the on button and hides the off button.
        bool bSound = PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.Option_Sound, true);
        bool bMusic = PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.Option_Music, true);

        btnSounds[0].gameObject.SetActive(bSound);
        btnSounds[1].gameObject.SetActive(!bSound);
        btnMusic[0].gameObject.SetActive(bMusic);
        btnMusic[1].gameObject.SetActive(!bMusic);

        // Pressing the on button turns the setting off: it hides itself, shows the off button,
        // saves false and silences the sound manager. The three handlers below follow the same
        // pattern.
        btnSounds[0].onClick.Add(new EventDelegate(()=> {
            btnSounds[0].gameObject.SetActive(false);
            btnSounds[1].gameObject.SetActive(true);
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Option_Sound, false);
            PlaySoundManager.Instance.SetSound(false);
        }));
        btnSounds[1].onClick.Add(new EventDelegate(() => {
            btnSounds[0].gameObject.SetActive(true);
            btnSounds[1].gameObject.SetActive(false);
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Option_Sound, true);
            PlaySoundManager.Instance.SetSound(true);
        }));

        btnMusic[0].onClick.Add(new EventDelegate(() => {
            btnMusic[0].gameObject.SetActive(false);
            btnMusic[1].gameObject.SetActive(true);
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Option_Music, false);
            PlaySoundManager.Instance.SetMusic(false);
        }));
        btnMusic[1].onClick.Add(new EventDelegate(() => {
            btnMusic[0].gameObject.SetActive(true);
            btnMusic[1].gameObject.SetActive(false);
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Option_Music, true);
            PlaySoundManager.Instance.SetMusic(true);
        }));

        // The check mark starts from the stored consent value.
        checkMark.SetActive(ZALBEDOR.ZALBEDORAnalytics.IsPersonalizedAdAgree());
        btnADs.onClick.Add(new EventDelegate(() => {
            // The check mark is flipped first and its new visibility is then reported, so the
            // saved consent matches what is shown.
            checkMark.SetActive(!checkMark.activeSelf);
            ZALBEDOR.ZALBEDORAnalytics.SetPersonalizedAdAgree(checkMark.activeSelf);
        }));
    }

    public override void OnRegisterEvent()
    {
        base.OnRegisterEvent();

        // Closing goes through OnBtnNoClick, and starting goes through OnBtnYesClick, which opens
        // QuestDataView.
        btnClose.onClick.Add(new EventDelegate(OnBtnNoClick));
        btnStart.onClick.Add(new EventDelegate(OnBtnYesClick));
    }

    public override void OnCancelEvent()
    {
        base.OnCancelEvent();
    }

    private void OnBtnYesClick()
    {
        Singleton<ViewManager>.GetSingleton().OpenView<QuestDataView>("QuestDataView");
    }

    private void OnBtnNoClick()
    {
        OnClose();
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }

    public override string GetViewName()
    {
        return "SettingView";
    }
}
