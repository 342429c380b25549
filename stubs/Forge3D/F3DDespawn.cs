// Stand-in for the Forge3D effects' despawn script: takes its effect off the scene (deactivated and removed).
using UnityEngine;

public class F3DDespawn : MonoBehaviour
{
	public void Despawn()
	{
		Destroy(gameObject);
	}
}
