/*
 * Slides and scales a panel's first child from a start point to the screen centre when the panel
 * is enabled, and back out before deactivating it, fading the panel's own Image along the way.
 * iTween moves and scales the child over transitionTime, while Update drives the fade from timer
 * and isMovingIn, which PanelMoveIn and PanelMoveOut reset.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelMoveInMoveOutAnimation : MonoBehaviour {

	public const float transitionTime=.3f;

	Image blackBG;
	public bool useMousePosAsStartPos=false;
    public bool bringDownFromTop=false;
	public bool assignPosDirectly=false;
	[HideInInspector]
	public Vector3 animStartPos;

	public RectTransform startPosObject;
	public bool changeAlpha=true;

	RectTransform child;
	bool isMovingIn=false;
	float timer=0f;
	float alpha=1f;
    
	void Awake()
	{
		// The animated content must be the first child, and the fading background is the Image on
		// this object.
		child = transform.GetChild (0).GetComponent<RectTransform>();
		blackBG = GetComponent<Image> ();
	}
	void OnEnable()
	{		
		isMovingIn = false;
		// The start point is the mouse or touch position, or a point above the screen's top edge
		// by the panel's height, or startPosObject's position; with assignPosDirectly it is
		// whatever animStartPos was set to beforehand.
		if (useMousePosAsStartPos) {
			animStartPos = Input.mousePosition;
		} else if (bringDownFromTop)
		{
            animStartPos = new Vector3(Screen.width/2,Screen.height+ blackBG.rectTransform.rect.height, blackBG.rectTransform.position.z);
        } else 
		{
			if (!assignPosDirectly) {
				animStartPos = startPosObject.position;
			}
		}
		PanelMoveIn ();

	}

	public void PanelMoveOut()
	{		
		isMovingIn = false;
		timer = 0f;
		if (changeAlpha) {
			blackBG.color=new Color(blackBG.color.r,blackBG.color.g,blackBG.color.b,1f);
		}
		iTween.MoveTo(child.gameObject, iTween.Hash("position", animStartPos, "time", transitionTime,"isLocal",false,
			"easetype", iTween.EaseType.easeInOutCubic));
		iTween.ScaleTo(child.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0,"time", transitionTime,"isLocal",false,
			"easetype", iTween.EaseType.easeInOutCubic));
		// Deactivation waits the same transitionTime as the tweens, so the slide-out completes
		// first.
		StartCoroutine (RemoveObject ());
	}

	private IEnumerator RemoveObject()
	{
		yield return new WaitForSeconds (transitionTime);
		gameObject.SetActive (false);
	}
	public void PanelMoveIn()
	{
		isMovingIn = true;
		timer = 0f;
		// Snapping to animStartPos at zero scale makes every open start from the same point and
		// size.
		child.position= animStartPos;
        iTween.MoveTo(child.gameObject, iTween.Hash("position",GeneralManager.instance.screenCenterPos, "time", transitionTime,"isLocal",false,
			"easetype", iTween.EaseType.easeInOutCubic));
		child.localScale = new Vector3 (0f, 0f, 0f);
		iTween.ScaleTo(child.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1,"time", transitionTime,"isLocal",false,
			"easetype", iTween.EaseType.easeInOutCubic));
		if (changeAlpha) {
			blackBG.color=new Color(blackBG.color.r,blackBG.color.g,blackBG.color.b,0f);
		}

	}

	void Update () 
	{
		timer += Time.deltaTime;

		if (changeAlpha) {
			if (isMovingIn) {
				// Lerp clamps its factor, so alpha holds its end value after transitionTime; at
				// timer 0.15 it is 0.5.
				alpha = Mathf.Lerp (0f, 1f, timer / transitionTime);
				blackBG.color = new Color (blackBG.color.r, blackBG.color.g, blackBG.color.b, alpha);
			} else {
				alpha = Mathf.Lerp (1f, 0f, timer / transitionTime);
				blackBG.color = new Color (blackBG.color.r, blackBG.color.g, blackBG.color.b, alpha);
			}
		}
	}
}
