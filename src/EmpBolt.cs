/*
 * Each enable starts a coroutine on this behaviour that switches the projectile component off,
 * then back on after a delay.
 */
using UnityEngine;

public class EmpBolt : MonoBehaviour
{
    public F3DProjectile projectlie;
	// Use this for initialization
	void Start () {
	
	}
    void OnEnable()
    {
        StartCoroutine(Enable());
    }

    System.Collections.IEnumerator Enable()
    {
        projectlie.enabled = false;
        // WaitForSeconds counts scaled time, so a lower timeScale lengthens the hold.
        yield return new WaitForSeconds(1);

        projectlie.enabled = true;
    }


	// Update is called once per frame
	void Update () {
	
	}
}
