// Stand-in for the Forge3D effects' audio controller: there is no sound, so a fly-by plays nothing.
using UnityEngine;

public class F3DAudioController : MonoBehaviour
{
	public static F3DAudioController instance;

	void Awake()
	{
		instance = this;
	}

	public void MissileFlyBy(Vector3 pos)
	{
	}
}
