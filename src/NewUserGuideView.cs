/*
 * Shows one step of a tutorial overlay, a finger hint plus a collider, for guide entries held in
 * listGuide and looked up by id. StartGuide places the finger and collider from the entry's data,
 * optionally plays the hand tween and shows the overlay. CloseGuide marks the entry as played and
 * hides it. Update shrinks the finger each frame while a guide is running.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewUserGuideView : MonoBehaviour {
    [SerializeField]
    private Transform finger;

    /// <summary>
    /// NowGuideID is 0 when no guide is running; ids are matched against listGuide entries.
    /// </summary>
    public bool isOpen;
    [SerializeField]
    TweenPosition twnPos;
    [SerializeField]
    Transform collider;
    public int NowGuideID;
    public List<UserGuide> listGuide = new List<UserGuide>();

    public void InitView() {
        finger = transform.Find("finger");
        twnPos = finger.Find("hand").GetComponent<TweenPosition>();
        collider = transform.Find("collider");
    }

    /// <summary>
    /// The id must exist in listGuide, since GetUserGuide returns null otherwise; entries already
    /// played are ignored.
    /// </summary>
    public void StartGuide(int id) {
        UserGuide userGuide = GetUserGuide(id);

        if (!userGuide.IsPlay) {
            NowGuideID = id;
            isOpen = true;
            twnPos.transform.localPosition = new Vector3(15, -15, 0);
            finger.localScale = new Vector3(3.5f, 3.5f, 3.5f);
            finger.transform.localPosition = userGuide.fingerBGPos;
            collider.localScale = userGuide.colliderScale;
            collider.localPosition = userGuide.colliderPos;
            twnPos.enabled = false;

            // The hand tween plays only if a start or end position is set; otherwise the hand
            // stays still at its reset position.
            if (userGuide.fingerStartPos != Vector3.zero || userGuide.fingerEndPos != Vector3.zero) {
                PlayFingerTween(userGuide.fingerStartPos, userGuide.fingerEndPos);
            }
            this.gameObject.SetActive(true);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnChangeFingerState, false);
        }
    }

    public void PlayFingerTween(Vector3 startPos, Vector3 endPos) {
        twnPos.from = startPos;
        twnPos.to = endPos;
        twnPos.ResetToBeginning(false);
        twnPos.PlayForward();
    }

    public void CloseGuide(int id) {
        // Only the guide currently running can be closed; 0 never matches because it means none is
        // open.
        if (NowGuideID != 0 && NowGuideID == id) {
            UserGuide userGuide = GetUserGuide(id);
            // Finishing the last entry in the list logs the guide-finished analytics events.
            if (userGuide.id == listGuide[(listGuide.Count - 1)].id) {
                FlurryTools.m_instance.FlurryLogEvent("Guide_Finish");
                ZALBEDOR.ZALBEDORAnalytics.CountEvent(ZALBEDORPoint.GuideFinish);
            }
            isOpen = false;
            userGuide.IsPlay = true;
            NowGuideID = 0;
            this.gameObject.SetActive(false);
        }
    }

    public UserGuide GetUserGuide(int id) {
        for (int i = 0; i < listGuide.Count; i++) {
            if (listGuide[i].id == id) {
                return listGuide[i];
            }
        }
        return null;
    }

    void Update() {
        if (NowGuideID != 0) {
            // The finger starts at scale 3.5 and loses 0.1 per frame while its x is at least
            // fingerBGScale.x; with a target of 1 it ends just below 1 after about 26 frames.
            if (finger.localScale.x >= GetUserGuide(NowGuideID).fingerBGScale.x) {
                finger.localScale = new Vector3(finger.localScale.x - 0.1f, finger.localScale.y - 0.1f, 0);
            }
        }
    }
}
