/*
 * Manages a fixed pool of child coin images for one coin burst. MakeActive launches up to
 * coinsCount coins at once. Each coin increments activeCoinCount when it lands. Update then fires
 * the total-coins animation once all the launched coins are back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AnimationCoinsParent : MonoBehaviour 
{

    [HideInInspector]
    public int activeCoinCount = 0;

    private List<AnimationCoin> coinImages;
    private bool isActive = false;
    private int coins = 0;

    void Start(){

        // The pool is every child, hidden at start, so the number of children caps how many coins
        // can fly.
        coinImages = new List<AnimationCoin>();
        for (int i = 0; i < transform.childCount; i++){

            AnimationCoin coinImage = transform.GetChild(i).GetComponent<AnimationCoin>();
            coinImages.Add(coinImage);
            coinImage.gameObject.SetActive(false);
        }
    }

    public bool IsActive(){
        return isActive;
    }

    public void MakeActive(Vector3 startPos, Vector3 endPos, int coinsCount){

        isActive = true;
        activeCoinCount = 0;
        // The count is clamped to the pool size; asking for 12 coins with 8 children launches 8. A
        // count of 0 finishes on the next Update.
        coins = Mathf.Min(coinsCount, coinImages.Count);

        SoundManager.instance.PlayCoinBurstSFX();

        for (int i = 0; i < coins; i++){
            coinImages[i].gameObject.SetActive(true);
            coinImages[i].SetInitianPosAndStartAnimation(startPos, endPos);
        }
    }

    void Update(){

        // isActive is cleared here, so AnimateTotalCoins runs once per burst.
        if (isActive && activeCoinCount >= coins) {
            isActive = false;
            GameManager.instance.AnimateTotalCoins();
        }
    }
}
