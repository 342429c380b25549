/*
 * Holds the game's background music and sound-effect sources and plays them on request, each
 * effect only while SettingsManager reports effects as enabled. Awake publishes the static
 * instance, keeps the object across scene loads, sets fixed starting volumes and then plays the
 * war-start effect. Music is handled differently: PlayNormalBGMusic starts the track if it is
 * idle, then mutes or restores it from the ENABLE_MUSIC preference through SetMusicVolume.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager instance = null;     //Static instance of SoundManager which allows it to be accessed by any other script.

	public AudioSource normalBGMusic;

	public AudioSource tauntSFX;
	public AudioSource buttonClickSFX;
	public AudioSource coinsBurstSFX;
	public AudioSource coinsAnimationSFX;
	public AudioSource upgradeSFX;
	public AudioSource helicoptorSFX;
	public AudioSource warstartSFX;

	/// <summary>
	/// Base volume for effects, which Awake scales for some sources: button click gets 0.1 × 3 =
	/// 0.3 and coin burst gets 0.1 × 0.75 = 0.075.
	/// </summary>
	const float VOLUME_SFX = 0.1f;
	const float VOLUME_MUSIC = 0.1f;


	public const float VOLUME_GUNFIRE_RANGE_START = 0.1f;
	public const float VOLUME_GUNFIRE_RANGE_END = 0.2f;

	public const float VOLUME_LEADER_GUNFIRE_RANGE_START = 0.2f;
	public const float VOLUME_LEADER_GUNFIRE_RANGE_END = 0.4f;

	void Start()
	{
	}


	public void PlayWarStartSFX()
	{

		if (SettingsManager.IsSFXEnabled())
			warstartSFX.Play();
	}

	public void PlayHelicoptorSFX()
	{

		if (SettingsManager.IsSFXEnabled())
			helicoptorSFX.Play();
	}
	
	public void PlayCoinBurstSFX()
	{
		if (SettingsManager.IsSFXEnabled())
		{
			coinsBurstSFX.Play();
			coinsAnimationSFX.Play();
		}
	}
	
	public void PlayUpgradeSFX()
	{
		if (SettingsManager.IsSFXEnabled())
			upgradeSFX.Play();
	}
	
	public void PlayButtonClickSFX()
	{
		if (SettingsManager.IsSFXEnabled())
			buttonClickSFX.Play();
	}
	
	public void PlayTauntSFX()
	{
		if (SettingsManager.IsSFXEnabled())
			tauntSFX.Play();
	}

	void Awake()
	{
		instance = this;
		// Keeps this object across scene changes, so the instance set just above stays usable
		// after a new scene loads.
		DontDestroyOnLoad(this);

		normalBGMusic.volume = VOLUME_MUSIC;

		tauntSFX.volume = VOLUME_SFX;
		buttonClickSFX.volume = VOLUME_SFX * 3;
		coinsBurstSFX.volume = VOLUME_SFX * 0.75f;
		coinsAnimationSFX.volume = VOLUME_SFX;
		upgradeSFX.volume = VOLUME_SFX;


		// Played last, after the volumes are set; helicoptorSFX and warstartSFX are not given a
		// volume in this method.
		PlayWarStartSFX();

	}


	public void PlayNormalBGMusic()
	{


		if (!normalBGMusic.isPlaying)
			normalBGMusic.Play();

		// A missing key reads as 0, so music stays muted until ENABLE_MUSIC is stored as 1; the
		// track keeps playing even while muted.
		if(PlayerPrefs.GetInt("ENABLE_MUSIC",0) == 1)
			instance.SetMusicVolume(1f);
		else
			instance.SetMusicVolume(0f);
	}


	public void SetMusicVolume(float volume)
	{

		// Any value above 0.99 counts as full and maps to VOLUME_MUSIC, so SetMusicVolume(1f)
		// gives 0.1, not 1; lower values, including 0, pass through unchanged.
		if (volume > 0.99f)
			normalBGMusic.volume = VOLUME_MUSIC;
		else
			normalBGMusic.volume = volume;
	}

	public void SetSFXVolume(float volume)
	{
	}

	public void PlayBossMusic()
	{
	}

	void Update()
	{
		
	}
}
