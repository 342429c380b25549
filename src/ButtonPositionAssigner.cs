/*
 * Moves a UI button into a slot from LeftSideButtonsManager whenever it is enabled, and returns
 * the slot when it is disabled. On enabling, the button starts at animStartPos and tweens to the
 * slot while scaling up from zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ButtonPositionAssigner : MonoBehaviour
{
	RectTransform rectTrform;
	int index;
	float buttonWidth;
	[HideInInspector]
	public Vector3 animStartPos;

	void Awake(){
		rectTrform = GetComponent<RectTransform> ();
		buttonWidth = rectTrform.rect.width;
	}


	// Use this for initialization
	void Start ()
	{	
	}
	
	void OnEnable ()
	{		
		
		Vector3 buttonsPos;
		buttonsPos = LeftSideButtonsManager.instance.GetPositionOfIndex (this.gameObject);

		rectTrform.position = 	animStartPos;
		iTween.MoveTo(gameObject,iTween.Hash("position",buttonsPos,"time",1f,"isLocal",false,"easetype",iTween.EaseType.easeInCubic));
		rectTrform.localScale = new Vector3(0f,0f,0f);
		iTween.ScaleTo(gameObject,new Vector3(1,1,1),0.5f);
	}

	IEnumerator RemoveAndDisableButton(){
		this.gameObject.SetActive (false);
		yield return null;
	}

	public void RemoveButton(){
		// Deactivating the object runs OnDisable, which releases the slot; a button that is
		// already inactive is left alone.
		if (this.gameObject.activeSelf)
			StartCoroutine (RemoveAndDisableButton ());
	}

	void OnDisable(){
		LeftSideButtonsManager.instance.ReleasePositionOfIndex (this.gameObject);
	}

	// Update is called once per frame
	void Update ()
	{	
	}
}
