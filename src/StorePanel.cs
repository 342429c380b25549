/*
 * Store panel component: enabling it refreshes StoreManager's reward values, and its cancel button
 * plays a click, slides the panel out and logs the event.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePanel : MonoBehaviour
{

	void Awake()
	{
		
	}

	public void StoreCancelPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();
		gameObject.GetComponent<PanelMoveInMoveOutAnimation> ().PanelMoveOut ();
        AnalyticsManager.instance.LogDesignEvent("IAPStoreRemoved");
    }

    void OnEnable()
    {
        StoreManager.instance.LoadValues();
    }

    void Update()
    {
        
    }

}
