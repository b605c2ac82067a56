/*
 * A loading screen that survives scene changes and drives a progress bar while scene 1 loads
 * asynchronously. Start and AgreeGDPR both call ResetLoading. Without a saved GDPR choice and in
 * Europe, it shows the consent panel and halts; otherwise it starts the load. Update advances time
 * over maxTime, holds at 80% until the load finishes, then hides the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingView : MonoBehaviour
{
    private float maxTime = 1f;
    private AsyncOperation loadOperation;
    private bool isLoading = true;
    public UISlider slider;
    private float curTime;
    public static LoadingView Instance;
    private UIPanel root;
    public GameObject gdpr;

    private void Awake()
    {
        Instance = this;
        // Persisting keeps the loading screen alive while scene 1 replaces the current scene.
        GameObject.DontDestroyOnLoad(this.gameObject);
        root = this.GetComponent<UIPanel>();

        if(root != null)
        {
            // A high panel depth keeps this screen drawn above panels with lower depth.
            root.depth = 3000;
        }
    }

	void Start ()
	{
        ResetLoading();
    }
	
	void Update ()
	{
	    // While the GDPR panel is waiting, isLoading is false and progress stays frozen.
	    if(isLoading == false)
	        return;

        // With maxTime 1, time stops advancing at 0.8 seconds while the load is still running.
        // When the load completes, or no operation exists, it moves on to 1.
        if (curTime >= maxTime*0.8f && loadOperation != null && loadOperation.isDone == false)
        {
            
        }
        else
        {
            curTime += Time.deltaTime;
        }

        float progress = curTime / maxTime;
        progress = Mathf.Clamp(progress, 0f, 1f);
        SetProgress(progress);

        // At full progress the operation reference is dropped and the object is deactivated, which
        // also stops Update.
        if (progress >= 1f)
        {
            loadOperation = null;
            SetState(false);
        }
	}

    public void SetState(bool state)
    {
        this.gameObject.SetActive(state);
    }

    public void AgreeGDPR()
    {
        PlayerPrefsTool.SaveData("GDPR",1);
        ResetLoading();
    }

    public void ResetLoading()
    {
        SetProgress(0);
        SetState(true);
        // Only the presence of the GDPR key is checked, not its stored value.
        if (PlayerPrefsTool.HasKey("GDPR"))
        {
            isLoading = true;
            gdpr.SetActive(false);
        }
        else
        {
            bool europe = ZALBEDOR.ZALBEDORAnalytics.IsEurope();

            if (europe)
            {
                isLoading = false;
                gdpr.SetActive(true);
                // Returns before starting the scene load. AgreeGDPR saves the key and calls back
                // into this method to continue.
                return;
            }
            else
            {
                isLoading = true;
                gdpr.SetActive(false);
            }
        }

        // Progress and elapsed time reset with each new load so the bar starts from zero.
        loadOperation = SceneManager.LoadSceneAsync(1);
        slider.value = 0f;
        curTime = 0f;
    }

    public void SetProgress(float progress)
    {
        slider.value = progress;
    }
}
