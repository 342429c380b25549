/*
 * Shows a prompt about applying a downloaded save, with a bar that fills over five seconds while
 * the yes and no overlays are visible. When the time is up, the overlays are hidden and the box
 * stops updating.
 */
using UnityEngine;
using UnityEngine.UI;

public class ApplyDownloadedSaveBox : MonoBehaviour
{
    public GameObject yesButtonOverlay, noButtonOverlay;
    public Image sliderBar;

    private float timer = 0f;
    private float myScale = 0f;

    private bool isDone;

    void OnEnable()
    {
        timer = 0f;
        isDone = false;
        yesButtonOverlay.gameObject.SetActive(true);
        noButtonOverlay.gameObject.SetActive(true);
    }

    void Update()
    {

        if (isDone)
        {
            return;
        }

        // timer counts seconds up past 5. The bar's x scale is timer/5, so after 2.5 s it is half
        // full.
        if (timer <= 5f)
        {

            timer += Time.deltaTime;
            sliderBar.rectTransform.localScale = new Vector3(timer / 5f, 1f, 1f);

        }
        else
        {

            // After five seconds both overlays are hidden, and isDone stops any further updates.
            yesButtonOverlay.gameObject.SetActive(false);
            noButtonOverlay.gameObject.SetActive(false);
            isDone = true;
        }
    }
}
