/*
 * Bobs its object up and down around the height it had in Awake, with an amplitude of 20 units.
 */
using UnityEngine;


public class ArrowPingPong : MonoBehaviour {
	private Vector3 originalPos;

	// Use this for initialization
	void Awake () {
		originalPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Only y is driven, so x and z can still be moved elsewhere. Sin(Time.time*5) repeats
		// about every 1.26 s.
		transform.position = new Vector3 (transform.position.x, originalPos.y + Mathf.Sin(Time.time*5)*20, transform.position.z);
	}
}
