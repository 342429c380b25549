/*
 * Animates one floating damage number from the position it had at Awake. Each frame lowers alpha
 * by 0.05 and lifts the text by Screen.height/1000, about 1.08 units on a 1080-pixel screen, so it
 * fades out in roughly 20 frames.
 */
using UnityEngine;
using UnityEngine.UI;

// One pooled damage text: RobotsManager.ShowNextTapDamageText fills it and switches it on; it rises, fades and switches itself off
public class TapDamageTextOnTap : MonoBehaviour
{
	[HideInInspector]
	public bool isThisForCriticalDamage;
	public Image redImg;
	public Text criticalTxt;
	public Text normalTxt;

	Vector3 originalPos;
	float alpha = 1f;
	float alphaDecrement = .05f;
	float movement;
	float divisionFactor = 1000f;
	Text txt;
	Color myColor;

	void Awake()
	{
		originalPos = transform.position;
	}

	void OnEnable()
	{
		// isThisForCriticalDamage must be set before the object is enabled; it picks which of the
		// two texts shows and fades.
		criticalTxt.gameObject.SetActive (isThisForCriticalDamage);
		normalTxt.gameObject.SetActive (!isThisForCriticalDamage);
		txt = isThisForCriticalDamage ? criticalTxt : normalTxt;
		myColor = txt.color;
		alpha = 1f;
		transform.position = originalPos;
		movement = Screen.height / divisionFactor;
	}

	void Update()
	{
		alpha -= alphaDecrement;
		if (alpha > 0f)
		{
			txt.color = new Color (myColor.r, myColor.g, myColor.b, alpha);
			transform.position = new Vector3 (transform.position.x, transform.position.y + movement, transform.position.z);
		}
		else
		{
			// Restoring full alpha matters because OnEnable takes the text's current color as the
			// base for the next use.
			txt.color = myColor;
			transform.position = originalPos;
			gameObject.SetActive (false);
		}
	}
}
