/*
 * Records GDPR consent through LoadingView when the start button is clicked.
 */
using UnityEngine;

public class GDPRUI : MonoBehaviour
{
	void Start ()
	{
    }
	
	void Update ()
	{
	    
	}

    public void OnClickStart()
    {
        LoadingView.Instance.AgreeGDPR();
    }
}
