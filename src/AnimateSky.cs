/*
 * Spins its object around the world up axis by a fixed step every frame, so the speed follows the
 * frame rate.
 */
using UnityEngine;


public class AnimateSky : MonoBehaviour{

	private const float rotAmount = 0.0005f;

	private Transform transform;


	// Use this for initialization

		void Start ()
		{
			transform = gameObject.transform;
		}

		// Update is called once per frame

		void Update ()
		{
		    transform.RotateAround(Vector3.up, rotAmount);
		}
}
