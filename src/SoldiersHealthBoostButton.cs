/*
 * Shows a button whose radial fill drains over sixty seconds before it hides itself; tapping it,
 * unless FTUEManager reports the screen locked, plays the rewarded video ad for the soldier health
 * boost placement and hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoldiersHealthBoostButton : MonoBehaviour
{
    private float delay = 60.0f;
    private float elapsedTime;

    public Image outerImage;

    // Start is called before the first frame update
    void Start()
    {

    }

    void OnEnable()
    {
        outerImage.fillAmount = 1;
        // Each enable restarts the full countdown, so a reshown button drains from full again.
        elapsedTime = delay;
    }
    // Update is called once per frame
    void Update()
    {
        elapsedTime -= Time.deltaTime;
        // Fill falls linearly from 1 to 0; for example, 15 seconds left gives 15 / 60 = 0.25.
        outerImage.fillAmount = elapsedTime / delay;

        if (elapsedTime <= 0)
        {
            elapsedTime = delay;
            gameObject.SetActive(false);
        }
    }

    public void ShowRewardedVideoAd()
    {
        AdsManager.instance.ShowRewardedVideoAd(AdsManager.VideoAdsPlacement.REWARDED_VIDEO_PLACEMENT_SOLDIER_HEALTH_BOOST_BUTTON);
        gameObject.SetActive(false);
    }

    public void ShowAdToRefillHealthOfSoldiers()
    {
        // While locked, the tap is ignored entirely: no ad plays and no click sound.
        if (FTUEManager.instance.IsScreenLocked())
        {
            return;
        }
        ShowRewardedVideoAd();
        SoundManager.instance.PlayButtonClickSFX();
    }
}
