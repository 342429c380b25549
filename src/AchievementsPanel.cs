/*
 * Achievements panel whose opening and closing trigger side effects. Each time it is enabled it
 * requests an interstitial ad. Each time it is disabled it refreshes the unrewarded-achievement
 * count, may back up to the cloud and checks whether to ask for a rating.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AchievementsPanel : MonoBehaviour 
{

    void Awake()
    {
    }

	// Use this for initialization
	void Start () 
    {
	
	}

    void OnEnable()
    {
        AdsManager.instance.ShowInterstitial();
    }

    void OnDisable()
    {
        AchievementsManager.instance.UpdateUnrewardedAchCount();

        // Cloud upload runs only once the player is above level 1, so a level-1 player is never
        // backed up here.
        if (Player.instance.GetPlayerLevel() > 1)
        {
            GPGSManager.instance.UploadToCloud();
        }

        RateUsManager.instance.CheckForRateUs();
    }

    public void CloseAchievementsPanel()
    {

        SoundManager.instance.PlayButtonClickSFX();

        // Closing only starts the move-out animation; the panel is not deactivated here.
        GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
    }

    IEnumerator RemovePanel()
    {

        // The delay is 0.3 s before the panel object is switched off.
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update () 
    {

	}
}
