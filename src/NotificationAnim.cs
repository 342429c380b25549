/*
 * Shows a one-line message banner. ShowAnim places it just above the top of the screen and slides
 * it down to its starting position in 0.2 seconds. After about 2 seconds, Update calls Remove,
 * which slides it back up and deactivates it 0.2 seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;



public class NotificationAnim : MonoBehaviour
{
	Vector3 dummyPos;
	Vector3 originalPos;

	public Text message;

	float elapsedTime = 0f;

	bool isActive = false;

	void Awake()
	{
		originalPos = transform.position;
		
		dummyPos = new Vector3(originalPos.x,Screen.height + 50,originalPos.z);

		
	}
	
	void Start () 
	{
		
	}

	public void ShowAnim(string mess)
	{
		// Stopping a pending Disable and resetting elapsedTime lets a new message replace one
		// still on screen without being switched off mid-show.
		StopAllCoroutines ();
		isActive = true;
		transform.SetAsLastSibling ();
		message.text = mess;
		gameObject.SetActive (true);
		transform.position = new Vector3(dummyPos.x,dummyPos.y,dummyPos.z);

		iTween.MoveTo(gameObject, iTween.Hash("position", originalPos, "time", 0.2f, "isLocal", false, "easetype", iTween.EaseType.easeInBack));

		elapsedTime = 0f;
	}
	void Remove()
	{
		elapsedTime = 0f;
		iTween.MoveTo(gameObject, iTween.Hash("position", dummyPos, "time", 0.2f, "isLocal", false, "easetype", iTween.EaseType.linear));
		StartCoroutine (Disable ());
	}
	public bool IsActive()
	{
		return isActive;
	}
	IEnumerator Disable()
	{
		yield return (new WaitForSeconds(0.2f));
		gameObject.SetActive (false);
		isActive = false;
	}

	void Update()
	{
		elapsedTime += Time.deltaTime;

		if (elapsedTime > 2f)
		{
			Remove ();
		}
	}
}
