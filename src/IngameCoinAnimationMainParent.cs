/*
 * Runs coin effects. Awake gathers each child's AnimationCoinsParent into a pool, and
 * StartAnimation passes a start, end and coin count to the first inactive one. ResetCoinHUDAnim
 * enlarges the HUD coin, and Update then shrinks it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class IngameCoinAnimationMainParent : MonoBehaviour
{

    public static IngameCoinAnimationMainParent instance = null;
    public GameObject coinOnHUD;
    List<AnimationCoinsParent> aniamtionCoinsParents = new List<AnimationCoinsParent>();

    float coinHUDscale = 1f;
    void Awake()
    {
        instance = this;

        for (int i = 0; i < transform.childCount; i++)
        {
            aniamtionCoinsParents.Add(transform.GetChild(i).GetComponent<AnimationCoinsParent>());
        }
    }
    
    public void StartAnimation(Vector3 startPos, Vector3 endPos, int coinsCount)
    {
        for (int i = 0; i < aniamtionCoinsParents.Count; i++)
        {
            if(!aniamtionCoinsParents[i].IsActive())
            {
                aniamtionCoinsParents[i].MakeActive(startPos, endPos, coinsCount);
                // When every pooled parent is active, the request is ignored.
                break;
            }
        }
    }

    public void ResetCoinHUDAnim()
    {

        coinHUDscale = 1.75f;
        coinOnHUD.transform.localScale = new Vector3(coinHUDscale, coinHUDscale, coinHUDscale);
    }

    // Update is called once per frame
    void Update()
    {
        // The scale drops 0.1 per frame and is clamped at 1, so from 1.75 it takes about eight
        // frames to return to normal size.
        if (coinHUDscale > 1f)
        {
            coinHUDscale -= 0.1f;
            if (coinHUDscale < 1)
            {
                coinHUDscale = 1f;
            }
            coinOnHUD.transform.localScale = new Vector3(coinHUDscale, coinHUDscale, coinHUDscale);
        }
    }
}
