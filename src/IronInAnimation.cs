/*
 * Each time it is enabled, resets to its starting local position, stops its Rigidbody, turns to a
 * random yaw and pushes forward with a random impulse, then deactivates its parent two seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IronInAnimation : MonoBehaviour {

    Rigidbody rb;
    Vector3 originalPos;
	// Use this for initialization
	void Awake () {
       rb = GetComponent<Rigidbody>();
        originalPos = transform.localPosition;
	}
	
    void OnEnable()
    {
        transform.localPosition = originalPos;

        rb.velocity = Vector3.zero;
        transform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
        // Integer Random.Range excludes the maximum, so the impulse is 8 to 11.
        rb.AddForce(transform.forward * Random.Range(8, 12), ForceMode.Impulse);
        StartCoroutine(Deactivate());
    }

    IEnumerator Deactivate()
    {
        yield return new WaitForSeconds(2f);
        transform.parent.gameObject.SetActive(false);
    }

    void Start()
    {
    }

	// Update is called once per frame
	void Update () {
	
	}
}
