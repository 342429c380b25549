using UnityEngine;
using UnityEngine.UI;
using System;
using IronGiant;

// Takes the player's taps on the playfield (the drone, a soldier, else the robot) and saves what the next start reads to catch up on the time away
public class GameManager : MonoBehaviour {

	public static GameManager instance = null;

	// Set while any panel carrying CheckTapLock is open: taps do nothing then
	[HideInInspector]
	public bool lockTap;
	public Camera mainCam;
	public GameObject canvasObject;
	public Text totalIronText;
	[HideInInspector]
	public BigInteger offlineBonusAmount;

	// A tap this close (in pixels) to the drone or a soldier's slot is a tap on it
	private float TAP_RADIUS = 150f;
	private int CRITICAL_HIT_CHANCE_IN_PERCENT = 10;
	private bool isDroneTapped;

	void Awake()
	{
		instance = this;
		mainCam = Camera.main;
	}

	void Update()
	{
		// The drone can be tapped once per visit
		if (!DroneManager.instance.drone.activeSelf)
		{
			isDroneTapped = false;
		}
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch (i).phase == TouchPhase.Began)
			{
				OnTap (Input.GetTouch (i).position);
			}
		}
	}

	void OnTap(Vector2 tapPos)
	{
		if (lockTap)
		{
			return;
		}
		if (DroneManager.instance.drone.activeSelf && !isDroneTapped && !FTUEManager.instance.IsScreenLocked () && Vector2.Distance (tapPos, mainCam.WorldToScreenPoint (DroneManager.instance.drone.transform.position)) < TAP_RADIUS)
		{
			isDroneTapped = true;
			DroneManager.instance.DroneClicked ();
			return;
		}
		// The nearest hired soldier within reach; as the barracks button, it opens no card while the tutorial waits for the Fight Boss button
		int tappedSlot = -1;
		float tappedDistance = TAP_RADIUS;
		for (int i = 0; i < SlotManager.instance.slotList.Count; i++)
		{
			float distance = Vector2.Distance (tapPos, mainCam.WorldToScreenPoint (SlotManager.instance.slotList [i].GetSlotPosition ()));
			if (SlotManager.instance.slotList [i].IsOccupied () && distance < tappedDistance)
			{
				tappedSlot = i;
				tappedDistance = distance;
			}
		}
		if (tappedSlot >= 0)
		{
			if (!(FTUEManager.instance.IsScreenLocked () && FTUEManager.instance.GetCurrentFTUEState () == FTUEManager.FTUE_STATE.FTUE_FIGHT_BOSS_BUTTON))
			{
				SoldiersManager.instance.SoldierPressed (SoldiersManager.instance.soldiersList [(int)SlotManager.instance.slotList [tappedSlot].GetAssociatedSoldierId ()].gameObject.name);
			}
			return;
		}
		LeaderTapAttack ();
	}

	// The leader's shot at the robot, with what the abilities and the drone add while they are active
	void LeaderTapAttack()
	{
		if (RobotsManager.instance.activeRobot == null)
		{
			return;
		}
		bool isCritical = UnityEngine.Random.Range (0, 100) < CRITICAL_HIT_CHANCE_IN_PERCENT;
		BigInteger damage;
		if (Ability_GodMode.instance.IsGodModeActivated ())
		{
			if (isCritical)
				damage = Ability_GodMode.instance.GetNewCriticalTapDamage_BigInteger ();
			else
				damage = Ability_GodMode.instance.GetNewTapDamage_BigInteger ();
		}
		else if (isCritical)
		{
			damage = Leader.instance.GetCurrentTapDamageBigInteger () + Leader.instance.GetCurrentTapDamageBigInteger () * new BigInteger (Leader.instance.GetCriticalDamageFactor ()) / new BigInteger (100);
		}
		else
		{
			damage = Leader.instance.GetCurrentTapDamageBigInteger ();
		}
		if (DroneManager.instance.tapDamageIncrese50)
		{
			damage = damage + damage / new BigInteger (2);
		}

		Leader.instance.Attack (isCritical);
		RobotsManager.instance.lastLeaderHitTime = Time.time;
		AchievementsManager.instance.IncrementTotalTapCount ();
		FTUEManager.instance.TapToAttackDone ();

		// During the artillery strike the taps load the strike, which hits with all of it when the shells land
		if (Ability_ArtillaryStrike.instance.IsAbilityArtillaryStrikeActivated ())
		{
			Ability_ArtillaryStrike.instance.AddToDamage (damage);
			Ability_ArtillaryStrike.instance.tapCounterInt++;
			Ability_ArtillaryStrike.instance.UpdateTapCounter ();
			return;
		}
		if (Ability_SpaceRidge.instance.IsAbilitySpaceRidgeActivated ())
		{
			Ability_SpaceRidge.instance.AddToDamage (damage);
		}
		if (Ability_Chocolate.instance.IsChocolateAbilityActivated ())
		{
			GeneralManager.instance.AddToTotalIron (Ability_Chocolate.instance.GetRewardAmount ());
			RobotsManager.instance.ShowIronEarnTexts ("+" + GeneralManager.instance.ConvertBigIntegerToString (Ability_Chocolate.instance.GetRewardAmount ()));
		}
		RobotsManager.instance.ShowNextTapDamageText (GeneralManager.instance.ConvertBigIntegerToString (damage), isCritical);
		RobotsManager.instance.ShowHitAnimation ();
		RobotsManager.instance.ReduceHealthOnAttack (damage);
	}

	// Called when the coins of a burst have reached the iron counter
	public void AnimateTotalCoins()
	{
		iTween.PunchScale (totalIronText.gameObject, new Vector3 (0.5f, 0.5f, 0f), 0.5f);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			SaveTimeAway ();
		}
		else
		{
			// Back without a restart: the hits that were pending for a restart did not happen
			DeletePendingSoldierHits ();
		}
	}

	void OnApplicationQuit()
	{
		SaveTimeAway ();
	}

	// What RobotsManager.GetFirstRobot and SoldiersManager.LoadXML read on the next start
	void SaveTimeAway()
	{
		PlayerPrefs.SetString ("LAST_GAME_TIME", DateTime.Now.ToString ());
		DeletePendingSoldierHits ();
		if (RobotsManager.instance.activeRobot == null)
		{
			return;
		}
		PlayerPrefs.SetString ("CURR_ROBOT_HEALTH", RobotsManager.instance.activeRobot.GetHealth_BigInteger ().ToString ());

		// NEXT_BOSS_TIME: when the squad would reach the next boss, which then leaves unfought; a boss on the field leaves at once.
		// In Fight Boss mode (-99), or with no squad firing, there is nothing to catch up on.
		int sequenceIndex = RobotsManager.instance.GetRobotSequenceIndex ();
		BigInteger dps = SoldiersManager.instance.GetSoldiersTotalDPS ();
		if (RobotsManager.instance.isThisBossOrMegaBoss)
		{
			PlayerPrefs.SetString ("NEXT_BOSS_TIME", DateTime.Now.ToString ());
		}
		else if (sequenceIndex >= 0 && dps > 0)
		{
			// Bosses end each run of ten robots of the sequence
			int minionsBeforeBoss = 8 - sequenceIndex % 10;
			BigInteger healthBeforeBoss = RobotsManager.instance.activeRobot.GetHealth_BigInteger () + RobotsManager.instance.GetMinionHPForCurrentLevel () * new BigInteger (minionsBeforeBoss);
			double seconds = Math.Min (double.Parse ((healthBeforeBoss / dps).ToString ()), 864000d);
			PlayerPrefs.SetString ("NEXT_BOSS_TIME", DateTime.Now.AddSeconds (seconds).ToString ());
		}
		else
		{
			PlayerPrefs.DeleteKey ("NEXT_BOSS_TIME");
		}

		// SAD#n: the robot's expected hits on the squad while away, one health block each, taking the living soldiers in turn.
		// A robot tries an attack every 200-500 frames (about 350 at 60 frames a second) and hits with its attack chance.
		if (!FTUEManager.instance.CanRobotAttackAsPerFTUEState () || RobotsManager.instance.MINION_ATTACK_PROB_IN_PERCENT <= 0)
		{
			return;
		}
		float secondsPerHit = 350f / 60f * 100f / RobotsManager.instance.MINION_ATTACK_PROB_IN_PERCENT;
		int[] healthLeft = new int[SoldiersManager.instance.soldiersList.Count];
		for (int i = 0; i < healthLeft.Length; i++)
		{
			if (SoldiersManager.instance.soldiersList [i].IsHired () && !SoldiersManager.instance.soldiersList [i].IsThisSoldierDead ())
			{
				healthLeft [i] = (int)SoldiersManager.instance.soldiersList [i].GetCurrentHealthBarBlocks ();
			}
		}
		int entry = 0;
		int victim = 0;
		int soldiersTried = 0;
		while (entry < 100 && soldiersTried < healthLeft.Length)
		{
			if (healthLeft [victim] > 0)
			{
				healthLeft [victim]--;
				PlayerPrefs.SetString ("SAD#" + entry.ToString (), SoldiersManager.instance.GetSoldierIdString ((SoldiersManager.SOLDIER_ID)victim) + "#" + DateTime.Now.AddSeconds (secondsPerHit * (entry + 1)).ToString ());
				entry++;
				soldiersTried = 0;
			}
			else
			{
				soldiersTried++;
			}
			victim = (victim + 1) % healthLeft.Length;
		}
	}

	void DeletePendingSoldierHits()
	{
		for (int i = 0; i < 100; i++)
		{
			PlayerPrefs.DeleteKey ("SAD#" + i.ToString ());
		}
	}
}
