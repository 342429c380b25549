/*
 * Shows a text that drifts upward and fades out once each time the object is enabled. It then
 * deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReducedCostAnim : MonoBehaviour
{
    Vector3 originalPos;
    bool startAnimation;
    public Text txt;
    float movement;
    RectTransform rectTransform;
    Color myColor;
    float alpha = 1;

    public float alphaDecrement = .1f;
    public float divisionFactor = 250;
    void Awake()
    {
        // Captured once so every replay starts from the same spot.
        originalPos = txt.rectTransform.position;
        rectTransform = txt.rectTransform;
        rectTransform.localScale = new Vector3(1, 1, 1);
    }

    private void OnEnable()
    {
        startAnimation = true;
        myColor = txt.color;
        alpha = 1;
        rectTransform.position = originalPos;
        // Per-frame rise in position units; for example, a 1000-pixel-high screen with the default
        // 250 moves 4 units per frame.
        movement = Screen.height / divisionFactor;
    }
    void Update()
    {
        if (startAnimation)
        {
            // The fade is per frame, not per second; with the default 0.1 it lasts about ten
            // frames.
            alpha -= alphaDecrement;
            if (alpha > 0)
            {
                txt.color = new Color(myColor.r, myColor.g, myColor.b, alpha);
                rectTransform.position = new Vector3(rectTransform.position.x, rectTransform.position.y + movement, rectTransform.position.z);
            }
            else
            {
                rectTransform.position = originalPos;
                startAnimation = false;
                // Disabling the object means the next SetActive(true) triggers OnEnable and
                // restarts the effect.
                this.gameObject.SetActive(false);

            }
        }
    }
}
