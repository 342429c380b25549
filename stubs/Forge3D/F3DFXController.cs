// Stand-in for the Forge3D sci-fi effects' FX controller, as the game customised it: spawns each weapon's effect, and the single shots deliver their hit.
using System;
using System.Collections;
using UnityEngine;

public class F3DFXController : MonoBehaviour
{
	public static F3DFXController instance;

	/// <summary>Seconds from firing until a shot lands.</summary>
	public const float flightTime = 0.3f;

	void Awake()
	{
		instance = this;
	}

	// Burst weapons: Soldier.cs deals their damage itself, so the effect only flies.

	public void RailGunSMG(Vector3 pos, Quaternion rot, Transform parent, SoldiersManager.SOLDIER_ID id) { Fire("RailGunSMG", pos, rot, null); }
	public void RailGunDualSMG(Vector3 pos, Quaternion rot, Transform parent, SoldiersManager.SOLDIER_ID id) { Fire("RailGunDualSMG", pos, rot, null); }
	public void PlasmaGun(Vector3 pos, Quaternion rot, Transform parent) { Fire("PlasmaGun", pos, rot, null); }
	public void PlasmaMiniGun(Vector3 pos, Quaternion rot, Transform parent) { Fire("PlasmaMiniGun", pos, rot, null); }
	public void GranadeLauncher(Vector3 pos, Quaternion rot, Transform parent) { Fire("GranadeLauncher", pos, rot, null); }
	public void VulcanForAssaultRifle(Vector3 pos, Quaternion rot, Transform parent) { Fire("VulcanForAssaultRifle", pos, rot, null); }
	public void VulcanForMiniGun(Vector3 pos, Quaternion rot, Transform parent) { Fire("VulcanForMiniGun", pos, rot, null); }
	public void VulcanForMachineGun(Vector3 pos, Quaternion rot, Transform parent) { Fire("VulcanForMachineGun", pos, rot, null); }

	// Single shots: the effect delivers the soldier's tap damage when it lands.

	public void Sniper(Vector3 pos, Quaternion rot, Transform parent, SoldiersManager.SOLDIER_ID id) { Fire("Sniper", pos, rot, SoldierOf(id)); }
	public void RailGun(Vector3 pos, Quaternion rot, Transform parent, SoldiersManager.SOLDIER_ID id) { Fire("RailGun", pos, rot, SoldierOf(id)); }
	public Transform PlasmaBeam(Vector3 pos, Quaternion rot, Transform parent, SoldiersManager.SOLDIER_ID id) { return Fire("PlasmaBeam", pos, rot, SoldierOf(id)).transform; }
	public Transform PlasmaBeamHeavy(Vector3 pos, Quaternion rot, Transform parent, SoldiersManager.SOLDIER_ID id) { return Fire("PlasmaBeamHeavy", pos, rot, SoldierOf(id)).transform; }
	public void SeekerForBazooka(Vector3 pos, Quaternion rot, Transform parent) { Fire("SeekerForBazooka", pos, rot, SoldierOf(parent)); }
	public void SeekerForQuadRocketLauncher(Vector3 pos, Quaternion rot, Transform parent) { Fire("SeekerForQuadRocketLauncher", pos, rot, SoldierOf(parent)); }
	public void LaserImpulse_LaserPistol(Vector3 pos, Quaternion rot, Transform parent) { Fire("LaserImpulse_LaserPistol", pos, rot, SoldierOf(parent)); }
	public void LaserImpulse_LaserSniper(Vector3 pos, Quaternion rot, Transform parent) { Fire("LaserImpulse_LaserSniper", pos, rot, SoldierOf(parent)); }
	public void LightningGun(Vector3 pos, Quaternion rot, Transform parent) { Fire("LightningGun", pos, rot, SoldierOf(parent)); }
	public void FireCrossBow(Vector3 pos, Quaternion rot, Transform parent) { Fire("FireCrossBow", pos, rot, SoldierOf(parent)); }

	public Transform FlameRed(Vector3 pos, Quaternion rot, Transform parent)
	{
		Soldier soldier = SoldierOf(parent);
		F3DFlameThrower flame = Spawn<F3DFlameThrower>("FlameRed", pos, rot);
		flame.StartCoroutine(Fly(flame, () => Hit(soldier)));
		return flame.transform;
	}

	/// <summary>The EMP projectile: when it lands, the EMP ability takes effect.</summary>
	public void EmpBolt(Vector3 pos, Quaternion rot, Transform parent)
	{
		F3DDespawn bolt = Spawn<F3DDespawn>("EmpBolt", pos, rot);
		bolt.StartCoroutine(Fly(bolt, Ability_EMPBolt.instance.MakeDisableEMPBOLT));
	}

	/// <summary>Spawns an effect that flies, delivers `soldier`'s hit if there is a soldier, and goes.</summary>
	F3DDespawn Fire(string effect, Vector3 pos, Quaternion rot, Soldier soldier)
	{
		F3DDespawn fx = Spawn<F3DDespawn>(effect, pos, rot);
		fx.StartCoroutine(Fly(fx, soldier == null ? (Action)null : () => Hit(soldier)));
		return fx;
	}

	internal static T Spawn<T>(string effect, Vector3 pos, Quaternion rot) where T : Component
	{
		GameObject go = new GameObject(effect);
		go.transform.position = pos;
		go.transform.rotation = rot;
		return go.AddComponent<T>();
	}

	/// <summary>Run on the effect's own component, so an effect despawned in flight lands nothing.</summary>
	internal static IEnumerator Fly(Component fx, Action landed)
	{
		yield return new WaitForSeconds(flightTime);
		if (landed != null)
			landed();
		Destroy(fx.gameObject);
	}

	static Soldier SoldierOf(SoldiersManager.SOLDIER_ID id)
	{
		return SoldiersManager.instance.soldiersList[(int)id];
	}

	static Soldier SoldierOf(Transform soldierModel)
	{
		return soldierModel.GetComponentInParent<Soldier>();
	}

	/// <summary>The soldier's tap damage to the robot, if it is still there to be hit (as Soldier.Attack checks).</summary>
	static void Hit(Soldier soldier)
	{
		Robot robot = RobotsManager.instance.activeRobot;
		if (robot != null && robot.GetIsRobotAttached() && !robot.IsDyingOrAppearing())
			RobotsManager.instance.ReduceHealthOnAttack(soldier.GetCurrentTapDamageBigInteger());
	}
}
