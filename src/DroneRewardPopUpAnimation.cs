/*
 * Each time the popup is enabled, records the screen position of the drone's box drop point; the
 * cancel handler only plays the click sound.
 */
using UnityEngine;

public class DroneRewardPopUpAnimation : MonoBehaviour {
	RectTransform rectTrform;
	[HideInInspector]
	public Vector3 startPosObjectPos;
	void Awake(){
		rectTrform = GetComponent<RectTransform> ();
	}
	void OnEnable(){
		startPosObjectPos = GameManager.instance.mainCam.WorldToScreenPoint (DroneManager.instance.finalDropPos);
	}

	public void CancelPressed(){
		SoundManager.instance.PlayButtonClickSFX ();
	}

	// Update is called once per frame
	void Update () {
		
	}
}
