/*
 * Pools the child coin-animation groups and gives each new coin flight to the first idle one,
 * dropping the request if all are busy. It also pulses a HUD coin: a reset sets its scale to 1.75,
 * then Update shrinks it back to 1.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AchievementsCoinAnimationMainParent : MonoBehaviour {

	public GameObject coinOnHUD;

	private List<AnimationCoinsParent> aniamtionCoinsParents = new List<AnimationCoinsParent>();

	public static AchievementsCoinAnimationMainParent instance = null;

	private void Awake() {

		instance = this;

		for (int i = 0; i < transform.childCount; i++) {
			aniamtionCoinsParents.Add (transform.GetChild (i).GetComponent<AnimationCoinsParent> ());
		}
	}

	public void StartAnimation(Vector3 startPos, Vector3 endPos, int coinsCount) {

		for (int i = 0; i < aniamtionCoinsParents.Count; i++) {
			if (aniamtionCoinsParents [i].IsActive () == false) {
				aniamtionCoinsParents [i].MakeActive (startPos, endPos, coinsCount);
				break;
			}
		}
			
	}

	float coinHUDscale = 1f;

	public void ResetCoinHUDAnim() {
		coinHUDscale = 1.75f;
		coinOnHUD.transform.localScale = (new Vector3 (coinHUDscale, coinHUDscale, coinHUDscale));
	}

	private void Update() {
		if (coinHUDscale > 1f) {
			// The step is per frame, not time-based, so 1.75 takes eight frames to settle: 1.05
			// minus 0.1 gives 0.95, which is clamped to 1.
			coinHUDscale -= 0.1f;
			if (coinHUDscale < 1f) {
				coinHUDscale = 1f;
			}

			coinOnHUD.transform.localScale = (new Vector3 (coinHUDscale, coinHUDscale, coinHUDscale));
		}
	}

}
