// Stand-in for the Forge3D effects' missile launcher, as the game customised it for the artillery strike.
using UnityEngine;

public class F3DMissileLauncher : MonoBehaviour
{
	public static F3DMissileLauncher instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>Fires a missile that lands after its flight. Of a strike's missiles only the last (lastMissile) explodes
	/// with the strike's damage: OnExplosion deals all the damage stored for the strike, once.</summary>
	public void StartMissile(Vector3 pos, Quaternion rot, Transform parent, bool lastMissile)
	{
		F3DDespawn missile = F3DFXController.Spawn<F3DDespawn>("Missile", pos, rot);
		missile.StartCoroutine(F3DFXController.Fly(missile, lastMissile ? Ability_ArtillaryStrike.instance.OnExplosion : (System.Action)null));
	}
}
