/*
 * Toggles sound effects and music through the PlayerPrefs flags ENABLE_SFX and ENABLE_MUSIC, and
 * shows each as ON or OFF. A missing ENABLE_SFX counts as on but a missing ENABLE_MUSIC as off, so
 * the two defaults differ.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour {

	public Text sfxStatusText;
	public Text musicStatusText;

	public static bool IsSFXEnabled()
	{
		return PlayerPrefs.GetInt ("ENABLE_SFX", 1) == 1;
	}

	void OnEnable()
	{
		// Runs each time the panel opens, so the labels match flags changed elsewhere.
		UpdateSwitches ();
	}

	public void SFXButtonPressed()
	{
		if (IsSFXEnabled ()) {
			PlayerPrefs.SetInt ("ENABLE_SFX", 0);
		} else {
			PlayerPrefs.SetInt ("ENABLE_SFX", 1);
		}
		UpdateSwitches ();
		SoundManager.instance.PlayButtonClickSFX ();
	}

	// Music is off unless ENABLE_MUSIC is 1, as SoundManager.PlayNormalBGMusic reads it.
	public void MusicButtonPressed()
	{
		if (PlayerPrefs.GetInt ("ENABLE_MUSIC", 0) == 1) {
			PlayerPrefs.SetInt ("ENABLE_MUSIC", 0);
			SoundManager.instance.SetMusicVolume (0f);
		} else {
			PlayerPrefs.SetInt ("ENABLE_MUSIC", 1);
			SoundManager.instance.SetMusicVolume (1f);
		}
		UpdateSwitches ();
		SoundManager.instance.PlayButtonClickSFX ();
	}

	public void CancelPressed()
	{
		GetComponent<PanelMoveInMoveOutAnimation> ().PanelMoveOut ();
		SoundManager.instance.PlayButtonClickSFX ();
	}

	void UpdateSwitches()
	{
		sfxStatusText.text = IsSFXEnabled () ? "ON" : "OFF";
		musicStatusText.text = PlayerPrefs.GetInt ("ENABLE_MUSIC", 0) == 1 ? "ON" : "OFF";
	}
}
