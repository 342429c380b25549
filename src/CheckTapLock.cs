using UnityEngine;
using UnityEngine.UI;

public class CheckTapLock : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	void OnEnable(){
		GameManager.instance.lockTap = true;
	}

	void OnDisable(){
		GameManager.instance.lockTap = false;
	}

	// Update is called once per frame
	void Update () {
		GameManager.instance.lockTap = true;
	}
}
