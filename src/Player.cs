/*
 * Holds the player's level, loading it lazily from PlayerPrefs and, on every change, saving it,
 * sending a OneSignal tag and logging an analytics event.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public static Player instance=null;
	const string PLAYER_LEVEL="PLAYER_LEVEL";
	private int playerLevel=-1;

	void Awake()
	{
		instance = this;
	}
	
	public int GetPlayerLevel()
	{
		// -1 means not yet loaded. A pending GPGS_NEW_PLAYER_LEVEL value takes priority, is saved
		// through SetPlayerLevel and then deleted so it applies once; otherwise the saved level is
		// used, or 1 if none is saved.
		if (playerLevel < 1) 
		{
			if (PlayerPrefs.HasKey ("GPGS_NEW_PLAYER_LEVEL")) 
			{				
				playerLevel = PlayerPrefs.GetInt ("GPGS_NEW_PLAYER_LEVEL");
				SetPlayerLevel (playerLevel);
				PlayerPrefs.DeleteKey ("GPGS_NEW_PLAYER_LEVEL");
				return playerLevel;
			}
			playerLevel= PlayerPrefs.GetInt (PLAYER_LEVEL, 1);
		}

		return playerLevel;
	}

	public void SetPlayerLevel(int level)
	{
		PlayerPrefs.SetInt (PLAYER_LEVEL,level );
		playerLevel = level;	
        PlayerPrefs.Save();
        OneSignalManager.SendTag("PlayerLevel", level.ToString());
        AnalyticsManager.instance.LogDesignEvent("PlayerLevelUp",level);
    }

	// Use this for initialization
	void Start () {
        
    }
	
	void Update () {
        
    }
}
