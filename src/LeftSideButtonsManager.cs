/*
 * Assigns left-side slot positions to buttons. GetPositionOfIndex appends a button and returns the
 * position of the slot Image at the same index. Releasing a button removes it and, while the
 * canvas is active, moves the rest into consecutive slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LeftSideButtonsManager : MonoBehaviour
{
	public static LeftSideButtonsManager instance = null;

	[HideInInspector]
	public List<Image> leftButtonsList = new List<Image>();

	private List<GameObject> buttons = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

		
	public Vector3 GetPositionOfIndex(GameObject go)
	{
		buttons.Add(go);
		// The index equals the button's list position, so leftButtonsList must already hold more
		// slots than there are buttons.
		int index = buttons.IndexOf(go);
		return leftButtonsList[index].rectTransform.position;
	}
	
	public void ReleasePositionOfIndex(GameObject go)
	{
		buttons.Remove(go);
		if(GameManager.instance.canvasObject.activeInHierarchy)
			StartCoroutine(RepositionButtons());
	}

	IEnumerator RepositionButtons()
	{
		for(int i=0;i<buttons.Count;i++)
		{
			iTween.MoveTo(buttons[i],iTween.Hash("position", leftButtonsList[i].rectTransform.position, "time", 1f, "isLocal", false, "easetype", iTween.EaseType.easeInCubic));
			// The buttons move one after another, each starting a second after the previous one.
			yield return new WaitForSeconds(1f);
		}
	}
	
	void OnEnable ()
	{
	}
}
