/*
 * Floats a text upward while fading it out each time its object is enabled. It then disables the
 * object and returns it to the start position, which Awake copies from GameManager's total iron
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class IronEarnTextAnim : MonoBehaviour
{

    Vector3 originalPos;
    bool startAnimation = false;
    public Text txt;
    float alpha = 1f;
    float alphaDecrement = .05f;
    float movement;

    float divisionFactor = 1000f;

    RectTransform rectTransform;

    Color myColor;
    private void Awake()
    {
        originalPos = GameManager.instance.totalIronText.rectTransform.position;
        rectTransform = txt.rectTransform;
        rectTransform.localScale = new Vector3(1f, 1f, 1f);
    }
    // Use this for initialization
    void OnEnable()
    {
        startAnimation = true;
        // The current text color is kept so only alpha changes during the fade.
        myColor = txt.color;
        alpha = 1f;
        rectTransform.position = originalPos;
        // The step scales with screen height; on a 1080-pixel-tall screen it is 1.08 units per
        // frame.
        movement = Screen.height / divisionFactor;
    }

    // Update is called once per frame
    void Update()
    {
        if (startAnimation)
        {
            // Alpha falls 0.05 per frame, so the text is visible for about 20 frames before the
            // object turns off.
            alpha -= alphaDecrement;
            if (alpha > 0f)
            {
                txt.color = new Color(myColor.r, myColor.g, myColor.b, alpha);
                rectTransform.position = new Vector3(rectTransform.position.x, rectTransform.position.y + movement, rectTransform.position.z);
            }
            else
            {
                rectTransform.position = originalPos;
                startAnimation = false;
                gameObject.SetActive(false);
            }
        }
    }
}
