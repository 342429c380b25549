using UnityEngine;
using System;
using IronGiant;

public class BonusManager : MonoBehaviour {

	public static BonusManager instance = null;

	[HideInInspector]
	public bool flag;

	public GameObject boostFor3HrsPanel;
	public GameObject claimOfflineBonusPanel;

	void Awake()
	{
		instance = this;
	}

	// Called at every start, after RobotsManager's offline catch-up: pays for the robots the soldiers would
	// have killed while the game was away, or else offers the 3-hour boost.
	public void CheckForBonus()
	{
		if (PlayerPrefs.HasKey ("LAST_GAME_TIME")) {
			DateTime lastGameTime = Convert.ToDateTime (PlayerPrefs.GetString ("LAST_GAME_TIME"));
			TimeSpan ts = DateTime.Now - lastGameTime;
			BigInteger totalDamage = SoldiersManager.instance.GetSoldiersTotalDPS () * new BigInteger (Convert.ToInt32 (ts.TotalSeconds));
			BigInteger kills = totalDamage / RobotsManager.instance.GetMinionHPForCurrentLevel ();
			GameManager.instance.offlineBonusAmount = kills * RobotsManager.instance.GetMinionKillRewardForCurrentLevel ();

			if (GameManager.instance.offlineBonusAmount > 0) {
				claimOfflineBonusPanel.SetActive (true);
				return;
			}
		}

		if (PlayerPrefs.HasKey ("PLAYER_NAME") && !FTUEManager.instance.IsScreenLocked () && AdsManager.instance.IsRewardedVideoAdAvailable ()) {
			boostFor3HrsPanel.SetActive (true);
		}
	}

	// The reward of the ACTIVATE_BOOST_FOR_3_HOURS video: starts the boost, or adds 3 hours to a running one.
	public void ActivateBoostFor3Hrs()
	{
		if (Is3HrsBonusRunning ()) {
			DateTime endTime = Convert.ToDateTime (PlayerPrefs.GetString ("Hrs3Boost_EndTime"));
			PlayerPrefs.SetString ("Hrs3Boost_EndTime", endTime.AddHours (3).ToString ());
			GenericNotification.instance.ShowNotification ("Duration increased by 3 hours.");
		} else {
			PlayerPrefs.SetString ("Hrs3Boost_EndTime", DateTime.Now.AddHours (3).ToString ());
		}
	}

	public bool Is3HrsBonusRunning()
	{
		if (!PlayerPrefs.HasKey ("Hrs3Boost_EndTime")) {
			return false;
		}
		return Convert.ToDateTime (PlayerPrefs.GetString ("Hrs3Boost_EndTime")) > DateTime.Now;
	}
}
