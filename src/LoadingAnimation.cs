/*
 * Resets a counter to zero on every enable, and Start and Update are empty.
 */
using UnityEngine;

public class LoadingAnimation : MonoBehaviour
{
	int counter;
	void Start ()
	{
	
	}
	
	void OnEnable ()
	{
		counter = 0;
	}
	
	void Update ()
	{
	
	}
}
