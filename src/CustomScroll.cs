/*
 * Scrolls a vertical list of RectTransforms by touch. While a finger moves, every active item
 * shifts by the finger's vertical delta. When no finger is down, a fling keeps moving the items
 * with a per-frame step that shrinks by a quarter each frame. Awake sets the step size and the
 * limits, and OnEnable picks the items that take part.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomScroll : MonoBehaviour {
	float movementFactor;
	float movementSum;
	Vector3 firstPos;
	Vector3 lastPos;
	float dragDistance;
	Vector3 prevPos; 
	float scrollInOneSwipe;
	public RectTransform[] items;
	private List<RectTransform> activeItems = new List<RectTransform>();

	/// <summary>
	/// Limits are measured on item local y; with an 800-high container and 100-high items,
	/// TOP_LIMIT_Y is 350 and BOTTOM_LIMIT_Y is -350.
	/// </summary>
	float TOTAL_AVAILABLE_HEIGHT;
	float ITEM_HEIGHT;
	float TOP_LIMIT_Y;
	float BOTTOM_LIMIT_Y;
	enum MOVEMENT_DIR{
		MOVEMENT_UP,
		MOVEMENT_DOWN,
		NONE
	}
	MOVEMENT_DIR movementDir= MOVEMENT_DIR.NONE;

	List<Vector3> touchPositions = new List<Vector3>();
	void Awake(){
		movementFactor = Screen.height/25f;
		scrollInOneSwipe =  Screen.height*2f/3f ;
		TOTAL_AVAILABLE_HEIGHT = GetComponent<RectTransform> ().rect.height;
		// Needs at least one entry in items, and the limits use this single height for every item.
		ITEM_HEIGHT = items [0].GetComponent<RectTransform> ().rect.height;
		TOP_LIMIT_Y = (TOTAL_AVAILABLE_HEIGHT/2 - ITEM_HEIGHT/2);
		BOTTOM_LIMIT_Y = -TOP_LIMIT_Y;
	}

	void OnEnable(){
		// Only items active at enable time are moved; items toggled later are picked up at the
		// next enable.
		activeItems.Clear ();
		for(int i=0;i<items.Length;i++){
			if(items[i].gameObject.activeSelf){
				activeItems.Add (items [i]);
			}
		}
	}

	void OnGUI(){
		// On-screen buttons that start a full-speed fling without any touch.
		if (GUI.Button (new Rect (100, 100, 300, 100), "Up")) {
			movementDir = MOVEMENT_DIR.MOVEMENT_UP;
			movementFactor = Screen.height/25f;
		}

		if(GUI.Button (new Rect (500, 100, 300, 100), "Down")){
			movementDir = MOVEMENT_DIR.MOVEMENT_DOWN;
			movementFactor = Screen.height/25f;
		}
	}

	void Update(){

		foreach (Touch t in Input.touches) {
			if (t.phase == TouchPhase.Began) {
				firstPos = t.position;
				lastPos = t.position;
				dragDistance = 0;
				movementFactor = 0;
				movementDir = MOVEMENT_DIR.NONE;
				prevPos = t.position;
			}

			if (t.phase == TouchPhase.Moved) {
				touchPositions.Add (t.position);
				float moveY = t.position.y - prevPos.y;
				// The drag is applied only if, after the move, the last item stays at or below the
				// bottom limit and the first item at or above the top limit, so a list that fits
				// inside the container never moves.
				if ((activeItems [activeItems.Count - 1].localPosition.y + moveY) <= BOTTOM_LIMIT_Y && (activeItems [0].localPosition.y + moveY) >= TOP_LIMIT_Y) {
					for (int i = 0; i < activeItems.Count; i++) {
						activeItems [i].localPosition = new Vector3 (activeItems [i].localPosition.x, activeItems [i].localPosition.y + moveY, activeItems [i].localPosition.z);
					}
				}
				prevPos = t.position;
			}

			if (t.phase == TouchPhase.Ended) {
				// With fewer than two recorded moves, firstPos and lastPos still hold the Began
				// values and dragDistance stays 0, so no fling starts.
				if (touchPositions.Count >= 2) {
					firstPos = touchPositions [0];
					lastPos = touchPositions [touchPositions.Count - 1];
					dragDistance = Vector3.Distance (lastPos, firstPos);
				}

				if (dragDistance > 2.0f) {
					if (lastPos.y > firstPos.y) {
						movementDir = MOVEMENT_DIR.MOVEMENT_UP;
						movementFactor = Screen.height/25f;
					} else {
						movementDir = MOVEMENT_DIR.MOVEMENT_DOWN;
						movementFactor = Screen.height/25f;
					}
				}
				touchPositions.Clear ();
			} 
		}

		if (Input.touchCount == 0) {
			if (movementDir == MOVEMENT_DIR.MOVEMENT_UP) {
				if (activeItems [activeItems.Count - 1].localPosition.y > BOTTOM_LIMIT_Y) {
					movementDir = MOVEMENT_DIR.NONE;
				} else {
					for (int i = 0; i < activeItems.Count; i++) {
						activeItems [i].localPosition = new Vector3 (activeItems [i].localPosition.x, activeItems [i].localPosition.y + movementFactor, activeItems [i].localPosition.z);
					}
					// At a screen height of 1000 px the steps run 40, 30, 22.5 and so on, moving
					// about 160 px in total.
					movementFactor *= 0.75f;
				}
			} else if (movementDir == MOVEMENT_DIR.MOVEMENT_DOWN) {
				if (activeItems [0].localPosition.y < TOP_LIMIT_Y) {
					movementDir = MOVEMENT_DIR.NONE;
				} else {
					for (int i = 0; i < activeItems.Count; i++) {
						activeItems [i].localPosition = new Vector3 (activeItems [i].localPosition.x, activeItems [i].localPosition.y - movementFactor, activeItems [i].localPosition.z);
					}
					movementFactor *= 0.75f;
				}
			}

			if (movementFactor < 0) {
				movementDir = MOVEMENT_DIR.NONE;
				movementFactor = 0;
			}
		}
	}
}
