/*
 * Restores a cloud save on a first start and uploads one on request. Start signs in to Google Play
 * Games, and only a successful sign-in with no PLAYER_NAME saved yet asks for the stored save; any
 * other answer lets the splash go on at once. A found save waits in downloadedSave until the
 * player answers the box. Yes writes its entries to PlayerPrefs, while No passes through a
 * data-loss warning, and both paths end by setting goAheadByGPGS. The achievements part is held in
 * achDataToApply until Update can hand it over.
 */
using UnityEngine;
using System.Text;
using GooglePlayGames;

public class GPGSManager : MonoBehaviour {

	public static GPGSManager instance = null;

	// The splash waits for it: set once sign-in answered and, on a new start, the cloud save was applied or refused.
	[HideInInspector]
	public bool goAheadByGPGS = false;

	public GameObject applyDownloadedSaveBox;
	public GameObject warningOfDataLost;

	string downloadedSave;
	// AchievementsManager lives under main and sets its instance in Start, so its part waits for it.
	string achDataToApply;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		PlayGamesPlatform.Activate ();
		PlayGamesPlatform.Authenticate (OnAuthenticated);
	}

	void OnAuthenticated(bool success)
	{
		if (success && !PlayerPrefs.HasKey ("PLAYER_NAME")) {
			PlayGamesPlatform.LoadGame ("SavedGame", OnSavedGameLoaded);
		} else {
			goAheadByGPGS = true;
		}
	}

	void OnSavedGameLoaded(bool found, string data)
	{
		// A found save keeps the splash waiting until the player presses Yes, or No and then OK.
		if (found) {
			downloadedSave = data;
			applyDownloadedSaveBox.SetActive (true);
		} else {
			goAheadByGPGS = true;
		}
	}

	// The save is "key=value#key=value#...#ACH=<achievements>": the GPGS_NEW_* keys that Player, Soldier,
	// SoldiersManager and the abilities apply once when they first read their level or slot.
	public void UploadToCloud()
	{
		if (!PlayGamesPlatform.IsAuthenticated) {
			return;
		}
		StringBuilder sb = new StringBuilder ();
		sb.Append ("GPGS_NEW_PLAYER_LEVEL=" + Player.instance.GetPlayerLevel () + "#");
		for (int i = 0; i < SoldiersManager.instance.soldiersList.Count; i++) {
			sb.Append ("GPGS_NEW_SOLDIERS_LEVEL" + SoldiersManager.instance.soldiersList [i].GetId () + "=" + SoldiersManager.instance.soldiersList [i].GetCurrentLevel () + "#");
		}
		// Only occupied slots are written, with the slot id as the value, so a soldier without an
		// ISHIRED entry comes back unhired.
		for (int i = 0; i < SlotManager.instance.slotList.Count; i++) {
			if (SlotManager.instance.slotList [i].IsOccupied ()) {
				sb.Append ("GPGS_NEW_SOLDIER_ISHIRED" + SlotManager.instance.slotList [i].GetAssociatedSoldierId () + "=" + SlotManager.instance.slotList [i].GetSlotId () + "#");
			}
		}
		sb.Append ("GPGS_NEW_ABILITY_ARTILLARY_LEVEL=" + Ability_ArtillaryStrike.instance.GetCurrentLevel () + "#");
		sb.Append ("GPGS_NEW_ABILITY_CHOCOLATE_LEVEL=" + Ability_Chocolate.instance.GetCurrentLevel () + "#");
		sb.Append ("GPGS_NEW_ABILITY_GODMODE_LEVEL=" + Ability_GodMode.instance.GetCurrentLevel () + "#");
		sb.Append ("GPGS_NEW_ABILITY_SPACERIDGE_LEVEL=" + Ability_SpaceRidge.instance.GetCurrentLevel () + "#");
		sb.Append ("ACH=" + AchievementsManager.instance.GetStringToSave ());
		PlayGamesPlatform.SaveGame ("SavedGame", sb.ToString ());
	}

	public void ApplyDownloadedSaveYesPressed()
	{
		// Each entry is routed by its key: "GPGS_NEW_PLAYER_LEVEL=5" becomes the int 5,
		// "GPGS_NEW_SOLDIER_ISHIRED<id>=2" stays the string "2", and the ACH value is kept for
		// Update.
		string[] entries = downloadedSave.Split ('#');
		for (int i = 0; i < entries.Length; i++) {
			string[] keyValue = entries [i].Split ('=');
			if (keyValue [0] == "ACH") {
				achDataToApply = keyValue [1];
			} else if (keyValue [0].StartsWith ("GPGS_NEW_SOLDIER_ISHIRED")) {
				PlayerPrefs.SetString (keyValue [0], keyValue [1]);
			} else {
				PlayerPrefs.SetInt (keyValue [0], int.Parse (keyValue [1]));
			}
		}
		applyDownloadedSaveBox.SetActive (false);
		goAheadByGPGS = true;
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void ApplyDownloadedSaveNoPressed()
	{
		applyDownloadedSaveBox.SetActive (false);
		// No writes nothing from the save, and goAheadByGPGS stays false until the warning's OK.
		warningOfDataLost.SetActive (true);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void WarningOfDataLostOKPressed()
	{
		warningOfDataLost.SetActive (false);
		goAheadByGPGS = true;
		SoundManager.instance.PlayButtonClickSFX ();
	}

	void Update()
	{
		// Cleared after the hand-over, so each applied save reaches AchievementsManager once.
		if (achDataToApply != null && AchievementsManager.instance != null) {
			AchievementsManager.instance.SetAchReadData (achDataToApply);
			achDataToApply = null;
		}
	}
}
