/*
 * Flashes a mesh as lightning by hiding it for 20 to 29 whole seconds, because the int
 * Random.Range excludes 30, and then toggling it for 0.1 seconds at a time.
 */
using UnityEngine;
using System.Collections;
using IronGiant;

public class Lightning : MonoBehaviour
{
	public MeshRenderer meshRenderer;
	float elapsedTime;
	
	void Start ()
	{
		meshRenderer.enabled = false;
		StartCoroutine(AnimateLightning());
	}
	
	IEnumerator AnimateLightning()
	{
		while(gameObject.activeSelf)
		{
			meshRenderer.enabled = false;

			yield return new WaitForSeconds(Random.Range(20,30));
			meshRenderer.enabled = true;

			yield return new WaitForSeconds(0.1f);
			meshRenderer.enabled = false;

			yield return new WaitForSeconds(0.1f);
			meshRenderer.enabled = true;

			yield return new WaitForSeconds(0.1f);
		}
	}
	
	void Update ()
	{
	
	}
}
