/*
 * Bobs its object vertically around its Awake height by ±0.075 units, with a cycle of about 1.26
 * s.
 */
using UnityEngine;


public class ArrowVerticalMovement : MonoBehaviour {
	private Vector3 originalPos;
	// Use this for initialization
	void Awake () {
		originalPos = transform.position;
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update () {
		// x and z keep their current values; only y is computed from the stored start height.
		transform.position = new Vector3 (transform.position.x, originalPos.y + Mathf.Sin(Time.time*5)*0.075f, transform.position.z);
	}
}
