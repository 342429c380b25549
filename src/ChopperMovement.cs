/*
 * Flies a helicopter across the scene on a timer. Start waits 10–20 seconds, then enables flight
 * and plays its sound. Update moves it right by speed each frame until dist passes
 * distanceToBeCovered, then puts it back at its starting local position and schedules the next
 * flight for 45–60 seconds later.
 */
using UnityEngine;
using System.Collections;
using ExtensionMethods.Extensions;

public class ChopperMovement : MonoBehaviour {

	private Vector3 originalPos,dir;
	private bool isEnabled;
	private float dist, distanceToBeCovered = 80f,speed = 0.15f;

	// Use this for initialization
	void Start () {
		originalPos = transform.localPosition;
		StartCoroutine(StartHelicoptor(10f,20f));
	}

	IEnumerator StartHelicoptor(float minDelay,float maxDelay){
		yield return new WaitForSeconds(Random.Range(minDelay,maxDelay));
		isEnabled = true;
		SoundManager.instance.PlayHelicoptorSFX();
	}

	// Update is called once per frame
	void Update () {
		if(isEnabled){
			transform.localPosition = new Vector3(transform.localPosition.x + speed, transform.localPosition.y ,transform.localPosition.z);

			dist+=speed;
			if(dist > distanceToBeCovered){
				dist = 0f;
				isEnabled = false;
				transform.localPosition = originalPos;
				StartCoroutine(StartHelicoptor(45f,60f));
			}
		}
	}
}
