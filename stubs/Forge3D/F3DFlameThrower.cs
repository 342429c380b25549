// Stand-in for the Forge3D effects' flame thrower: takes its flame off the scene.
using UnityEngine;

public class F3DFlameThrower : MonoBehaviour
{
	public void DeSpawn()
	{
		Destroy(gameObject);
	}
}
