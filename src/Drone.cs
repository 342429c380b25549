using UnityEngine;

public class Drone : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider c){
	}
	// Update is called once per frame
	void Update () {
	
	}
}
