using UnityEngine;
using System.Collections;

// A tutorial box that slides back out to the right side of the screen and hides
public class TweenForFTUEBoxes : MonoBehaviour
{
	Vector3 originalPos;
	float slideTime = 0.5f;

	void Awake()
	{
		originalPos = transform.position;
	}

	void OnEnable()
	{
		transform.position = originalPos;
	}

	public void SlideBackToRightSide()
	{
		iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (originalPos.x + Screen.width, originalPos.y, originalPos.z), "time", slideTime, "isLocal", false, "easetype", iTween.EaseType.easeInBack));
		StartCoroutine (HideAfterSlide ());
	}

	IEnumerator HideAfterSlide()
	{
		yield return new WaitForSeconds (slideTime);
		gameObject.SetActive (false);
	}
}
