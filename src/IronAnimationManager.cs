/*
 * Plays iron-fall effects from five fixed GameObjects. Awake hides all five, and
 * ShowIronFallAnimation places the first hidden one at the given position and shows it. Because
 * slots are chosen by their active state, one is reused as soon as it is switched off again.
 */
using UnityEngine;

public class IronAnimationManager : MonoBehaviour {
    public static IronAnimationManager instance = null;
    public GameObject ironAnimation1;
    public GameObject ironAnimation2;
    public GameObject ironAnimation3;
    public GameObject ironAnimation4;
    public GameObject ironAnimation5;

    public GameObject bridgeRoad;
    public Transform ironGainTextsParent;

    float radius = 120f;
    Vector3 originalPos;
    public GameObject totalIronBG;


    void Awake()
    {
        instance = this;
        // Starting hidden makes all five slots available to the first calls.
        ironAnimation1.SetActive(false);
        ironAnimation2.SetActive(false);
        ironAnimation3.SetActive(false);
        ironAnimation4.SetActive(false);
        ironAnimation5.SetActive(false);
    }
    /// <summary>
    /// Returns a point on a circle of the given radius around center in the XY plane, keeping
    /// center's z; the angle runs from +y toward +x, so an angle of 90 gives (center.x + radius,
    /// center.y).
    /// </summary>
    Vector3 RandomCircle(Vector3 center, float radius)


    {
        // Random.value lies between 0 and 1, so ang spans 0 to 360 degrees before conversion to
        // radians.
        float ang = Random.value * 360;
        Vector3 pos;
        pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.y = center.y + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
        pos.z = center.z;
        return pos;
    }


    /// <summary>
    /// Checks slots 1 to 5 in order; if all five are active, the call does nothing.
    /// </summary>
    public void ShowIronFallAnimation(Vector3 pos)
    {
        if (!ironAnimation1.activeSelf)
        {
            // The position is local, so pos is taken relative to the slot's parent.
            ironAnimation1.transform.localPosition = pos;
            ironAnimation1.SetActive(true);
            return;
        }
        else
        {
            if (!ironAnimation2.activeSelf)
            {
                ironAnimation2.transform.localPosition = pos;
                ironAnimation2.SetActive(true);
                return;
            }
            else
            {
                if (!ironAnimation3.activeSelf)
                {
                    ironAnimation3.transform.localPosition = pos;
                    ironAnimation3.SetActive(true);
                    return;
                }
                else
                {
                    if (!ironAnimation4.activeSelf)
                    {
                        ironAnimation4.transform.localPosition = pos;
                        ironAnimation4.SetActive(true);
                        return;
                    }
                    else
                    {
                        if (!ironAnimation5.activeSelf)
                        {
                            ironAnimation5.transform.localPosition = pos;
                            ironAnimation5.SetActive(true);
                            return;
                        }
                    }

                }
            }


        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
