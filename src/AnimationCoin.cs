/*
 * Flies one coin image along a quadratic Bezier curve from a start point to the coin counter,
 * moving it each physics step. SetInitianPosAndStartAnimation must be called first: it sets the
 * three control points and arms the flight. When the coin lands, FixedUpdate resets the counter's
 * HUD animation, hides the coin and increments activeCoinCount on the AnimationCoinsParent, which
 * is the parent's signal that the coin has finished.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animation coin.
/// </summary>
public class AnimationCoin : MonoBehaviour
{

    RectTransform rectTransform;
    /// <summary>
    /// p0 is the start, p2 the end, and p1 is a random mid point that pulls the curve sideways and
    /// upward.
    /// </summary>
    Vector3 p0, p1, p2;
    // transitional value
    float t;

    bool startAnim = false;

    float multiplier = 1f;
    float multiplierIncrement = 2f;

    // init
    void Awake()
    {

        rectTransform = GetComponent<Image>().rectTransform;
    }

    public void SetInitianPosAndStartAnimation(Vector3 startPos, Vector3 endPos)
    {

        rectTransform.position = startPos;

        // origin point
        p0 = startPos;

        // target point
        p2 = endPos;

        float x = startPos.x;
        float y = startPos.y;

        // mid point
        if (BonusManager.instance.flag)
        {

            // The shared BonusManager flag flips on every call, so successive coins bend
            // alternately right and left. The offset is 30 to 0.75 of the screen width sideways
            // and 50 to 0.75 of the screen height upward.
            p1 = new Vector3(x + UnityEngine.Random.Range(30f, Screen.width * 0.75f), y + UnityEngine.Random.Range(50f, Screen.height * 0.75f), 0);
            BonusManager.instance.flag = false;
        }
        else
        {

            p1 = new Vector3(x - UnityEngine.Random.Range(30f, Screen.width * 0.75f), y + UnityEngine.Random.Range(50f, Screen.height * 0.75f), 0);
            BonusManager.instance.flag = true;
        }

        multiplier = UnityEngine.Random.Range(0.5f, 1f);
        multiplierIncrement = UnityEngine.Random.Range(1f, 3f);

        // t runs from 0 to 1 in fixed-timestep seconds, so every flight lasts about one second.
        t = 0;
        startAnim = true;
    }

    void FixedUpdate()
    {
        if (startAnim)
        {
            // must be less than or equal to 1
            t += Time.fixedDeltaTime;
            // Clamping t to 1 makes the last step land exactly on p2.
            if (t > 1)
            {
                t = 1;
            }

            // Curved motion along three points:
            // The formula of the second order Bezier curve.
            // ------------------------------------
            // pow(1-t, 2) * p0 + 2 * t * (1-t) * p1 + pow(t, 2) * p2
            // pow(1-t, 2) * p0 + (1-t) * t * p1 + (1-t) * t * p1 + pow(t, 2) * p2
            // (1-t) * (p0*(1-t) + p1*t) + t * (p1*(1-t) + p2*t)
            // ------------------------------------

            float x = (1 - t) * (p0.x * (1 - t) + p1.x * t) + t * ((1 - t) * p1.x + p2.x * t);
            // For example, t = 0.5 gives 0.25·p0 + 0.5·p1 + 0.25·p2, which is halfway between the
            // chord midpoint and p1. The z value is kept from the current position.
            float y = (1 - t) * (p0.y * (1 - t) + p1.y * t) + t * ((1 - t) * p1.y + p2.y * t);


            rectTransform.position = new Vector3(x, y, rectTransform.position.z);

            // end animation
            if (t >= 1)
            {
                startAnim = false;
                IngameCoinAnimationMainParent.instance.ResetCoinHUDAnim();

                gameObject.SetActive(false);
                // This increment is what AnimationCoinsParent.Update counts to detect that every
                // coin has finished.
                transform.parent.GetComponent<AnimationCoinsParent>().activeCoinCount++;
            }
        }
    }
}
