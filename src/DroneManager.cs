/*
 * Runs the supply drone. Once the player reaches level 5, a coroutine makes the drone appear at
 * random intervals, fly a randomly chosen queue of moves and leave. Tapping it detaches the box,
 * which Update slides to a drop point over one second; the box then opens and the leader shakes.
 * Half a second later the box is reattached and the reward screen opens, and other components read
 * finalDropPos to place reward effects.
 */
using UnityEngine;
using System.Collections;

public class DroneManager : MonoBehaviour {
	public static DroneManager instance = null;
	public GameObject drone;
	private Animation animationDrone;
	private Animation animationBox;
	public GameObject attachedBox;
	public GameObject place1;
	[HideInInspector]
	public Vector3 finalDropPos;
	private Vector3 startPos;
	private bool moveTowards;
	private Quaternion boxRotation;

	[HideInInspector]
	public bool tapDamageIncrese50;
	public GameObject tapDamageIncrese50GO;
	public ButtonPositionAssigner tapDamageIncrese50GOPositionAssigner;

	private bool isDroneActivated;
	private bool isDroneClicked;
	private float elapsedTime;

	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		drone.SetActive (false);
		animationDrone = drone.GetComponent<Animation> ();
		animationBox = attachedBox.GetComponent<Animation> ();
		boxRotation = attachedBox.transform.localRotation;
		CheckForDroneEnable ();
	}

	Vector3 GetDropLocation(Vector3 pos){
		return new Vector3 (pos.x,(place1.transform.position.y),place1.transform.position.z);
	}
	// CheckFor drone
	public void CheckForDroneEnable(){
		// isDroneActivated makes this start the appearance loop only once, however often it is
		// called.
		if(isDroneActivated== false && Player.instance.GetPlayerLevel () >= 5){
			ActivateDrone ();
			isDroneActivated = true;
		}
	}

	public void DroneClicked(){
		if (FTUEManager.instance.IsScreenLocked ()) {
			return;
		}
		animationDrone.Stop();

		// Reparenting to the drone's parent keeps the box from following the drone's Exit
		// animation.
		attachedBox.transform.parent = drone.transform.parent;
		startPos = attachedBox.transform.position;
		finalDropPos = GetDropLocation (attachedBox.transform.position);
		animationDrone.Play ("Exit");
		moveTowards = true;
		isDroneClicked = true;
	}	
	// Update is called once per frame
	void Update () {
		if(moveTowards){
			elapsedTime += Time.deltaTime;
			// elapsedTime is itself the lerp factor, so the slide always takes one second.
			attachedBox.transform.position = Vector3.Lerp (startPos,finalDropPos,elapsedTime);
			if(elapsedTime >= 1){
				elapsedTime = 0;
				moveTowards = false;
				animationBox.Play ("Open");
				Leader.instance.Shake ();
				StartCoroutine (ShowDroneRewardScreen ());
			}
		}
	}

	public void IncreaseTapDamage50Percent(){
		// Skipped while the effect object is already showing, so repeated calls do not restart it.
		if (tapDamageIncrese50GO.activeSelf == false) {
			tapDamageIncrese50GOPositionAssigner.animStartPos = GameManager.instance.mainCam.WorldToScreenPoint (instance.finalDropPos);
			tapDamageIncrese50GO.SetActive (true);
			tapDamageIncrese50 = true;
		}
	}

	IEnumerator ShowDroneRewardScreen(){
		yield return new WaitForSeconds (0.5f);
		attachedBox.transform.parent = drone.transform;
		attachedBox.transform.localPosition = new Vector3(0,0, 0);
		animationBox.Stop ();
		MenuController.instance.ShowDroneRewardScreen ();
	}

	public void ActivateDrone(){
		StartCoroutine(StartDrone ());
	}

	public void TestDroneReward(){
	}

	void ApplyAnimations(){
		animationDrone.Play ("Enter");
		// The integer overload returns 1 to 99, so the four branches cover 24, 25, 25 and 25 of
		// those values.
		float rand = Random.Range (1,100);
		if (rand < 25) {
			animationDrone.PlayQueued ("Move1");
			animationDrone.PlayQueued ("Move3");
			animationDrone.PlayQueued ("Move2");
			animationDrone.PlayQueued ("Move3");
			animationDrone.PlayQueued ("Move1");
		} else if (rand < 50) {
			animationDrone.PlayQueued ("Move2");
			animationDrone.PlayQueued ("Move3");
			animationDrone.PlayQueued ("Move1");
			animationDrone.PlayQueued ("Move2");
			animationDrone.PlayQueued ("Move1");
		} else if (rand < 75) {
			animationDrone.PlayQueued ("Move2");
			animationDrone.PlayQueued ("Move2");
			animationDrone.PlayQueued ("Move3");
			animationDrone.PlayQueued ("Move1");
			animationDrone.PlayQueued ("Move1");
		} else {
			animationDrone.PlayQueued ("Move2");
			animationDrone.PlayQueued ("Move1");
			animationDrone.PlayQueued ("Move2");
			animationDrone.PlayQueued ("Move3");
			animationDrone.PlayQueued ("Move1");
		}

		animationDrone.PlayQueued ("Exit");
	}

	// isDroneAnimating
	public bool IsDroneAnimating(){
		if(drone.activeSelf){
			return animationDrone.isPlaying;
		}
		return false;// when drone is totally out of transform
	}

	IEnumerator StartDrone(){
		// These are integer overloads: the first appearance comes after 15 to 149 seconds, and
		// later gaps last 180 to 299 seconds.
		yield return new WaitForSeconds (Random.Range (15, 150));

		while (true) {
			// The boss check is made once per cycle, and after the 40-second wait the drone
			// appears without checking again.
			if (RobotsManager.instance.isThisBossOrMegaBoss) {
				yield return new WaitForSeconds (40f);
			}
			isDroneClicked = false;
			attachedBox.transform.localRotation = boxRotation;
			drone.SetActive (true);
			ApplyAnimations ();
			AnalyticsManager.instance.LogDesignEvent ("DroneTracking:DroneAppearing");
			yield return new WaitForSeconds (30f);
			// After 30 seconds in view, a drone that was not tapped in that time is logged as
			// disappearing.
			if (isDroneClicked == false) {
				AnalyticsManager.instance.LogDesignEvent ("DroneTracking:DroneDisAppearing");
			}

			drone.SetActive (false);
			yield return new WaitForSeconds (Random.Range (180, 300));
		}
	}
}
