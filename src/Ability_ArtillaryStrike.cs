/*
 * Runs an unlockable timed ability that stays locked until the player's level reaches a threshold
 * read from XML, then cycles through READY_TO_USE, ENABLED and COOLING_DOWN back to READY_TO_USE.
 * While ENABLED, Update drains the fill bars over the current duration and AddToDamage accumulates
 * damage, which OnExplosion shows and applies to the robot when called. When the duration runs
 * out, a coroutine launches three missiles and starts the cooldown. The cooldown end time and a
 * cooling flag are saved in PlayerPrefs so Start can restore them in a later session. Level, cost
 * and duration are also saved there, and upgrades grow cost and duration by per-level percentages
 * from XML and deduct iron.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.UI;
using System.Text;
using IronGiant;

public class Ability_ArtillaryStrike : MonoBehaviour 
{
	/// <summary>
	/// PlayerPrefs keys for the upgraded duration and cost; Start seeds them from XML only when
	/// they are absent.
	/// </summary>
	private const string ARTILLARY_CURRENT_DURATION	=	"ARTILLARY_CURRENT_DURATION";
	private const string ARTILLARY_CURRENT_COST	=	"ARTILLARY_CURRENT_COST";

	/// <summary>
	/// Active time in seconds, copied from GetCurrentDuration at activation so an upgrade during a
	/// strike does not change the running timer.
	/// </summary>
	private int duration	= 10;
	/// <summary>
	/// Seconds since activation, built from Time.deltaTime and reset at activation and when the
	/// duration is exceeded.
	/// </summary>
	private float elapsedTime;

	public Text artillaryStikeButtonText;
	public Image abilityFrame;
	public Image icon;
	public Image fillBar;
	public GameObject lockSymbol;
	public Text unlocksAtText;

	[HideInInspector]
	public AbilityManager.ABILITY_STATE	state	= AbilityManager.ABILITY_STATE.LOCKED;

	private bool isLocked	= true;
	private string unlocksAtLevelText	= string.Empty;
	/// <summary>
	/// Cached cooldown end that Update counts down against. GetCoolDownTime is called whenever the
	/// stored time changes, and its return value is ignored, just to refresh this field.
	/// </summary>
	private DateTime unlockTime;
	/// <summary>
	/// Cooldown length in minutes, because SetUnlockTime passes it to AddMinutes.
	/// </summary>
	private int coolDownDuration;

	public GameObject artillaryStrikeUIObject;
	public Text	tapCounter;
	[HideInInspector]
	public int tapCounterInt;
	public Text	percentTimeText;
	public Image circularfillBar;
	public Image abililyButtonWithLight;
	public Image abililyButtonWithoutLight;
	private Vector3 TapCounterPunchScale	= new Vector3(1,1,1);

	private StringBuilder tapCounterSb = new StringBuilder();
	/// <summary>
	/// Pop scale of the tap counter text: UpdateTapCounter sets it to 2 and Update shrinks it by
	/// 0.2 per frame, back to about 1 within roughly five frames.
	/// </summary>
	private float tapCounterScale = 2f;
	private float tapTime;
	private bool isPointerDown;
	/// <summary>
	/// Counts frames held past the 0.4 s threshold, and every fourth such frame triggers an
	/// upgrade; it is not reset on pointer down, so a partial count carries into the next hold.
	/// </summary>
	private int upgradeCount;

	/// <summary>
	/// -1 means the level has not been loaded yet; GetCurrentLevel fills it lazily from
	/// PlayerPrefs.
	/// </summary>
	private int	currentLevel	= -1;

	/// <summary>
	/// Span of about two hours, made from two reads of the clock, that ReduceCoolDownTime subtracts
	/// from the saved unlock time.
	/// </summary>
	private System.TimeSpan ts_2Hours = (System.DateTime.Now.AddHours(2) - System.DateTime.Now);
	/// <summary>
	/// Damage collected during one strike; cleared at activation and spent in OnExplosion.
	/// </summary>
	private BigInteger	damageToAdd	= new BigInteger(0);

	/// <summary>
	/// Shared by the cooldown text in Update and the upgrade analytics string; each use clears it
	/// first.
	/// </summary>
	StringBuilder sb = new StringBuilder();

	void Awake()
	{
		instance = this;
		// GetUnlockLevel reads GeneralManager's XML here, so that document must already be loaded
		// when Awake runs.
		unlocksAtLevelText	= "Unlocks at level " + GetUnlockLevel();
		artillaryStrikeUIObject.SetActive(false);
		tapCounterInt	=	0;
	}

	void EnableLightOnButton()
	{
		abililyButtonWithLight.enabled		=	true;
		abililyButtonWithoutLight.enabled	=	false;
	}

	void DisableLightOnButton()
	{
		abililyButtonWithLight.enabled		=	false;
		abililyButtonWithoutLight.enabled	=	true;
	}

	public static Ability_ArtillaryStrike instance = null;

	public void UpdateTapCounter()
	{
		// Reuses the builder, so a count of 7 renders as "7x HIT!!!" without allocating a new
		// builder.
		tapCounterSb.Remove(0, tapCounterSb.Length);
		tapCounterSb.Append(tapCounterInt.ToString());
		tapCounterSb.Append("x HIT!!!");
		tapCounter.text	=	tapCounterSb.ToString();
		tapCounterScale	=	2.0f; 
		tapCounter.gameObject.transform.localScale	=	new Vector3(tapCounterScale, tapCounterScale, tapCounterScale);
	}

	public bool IsCoolingDown()
	{
		return state == AbilityManager.ABILITY_STATE.COOLING_DOWN;
	}

	public int GetUnlockLevel()
	{
		// int.Parse throws if the node is missing or is not an integer.
		int level		= int.Parse(GeneralManager.instance.xmlDoc.SelectSingleNode("MainData").SelectSingleNode("Artillary_Unlock_At").InnerText);
		return level;
	}

	public void CheckForAbilityUnlock()
	{
		// The isLocked guard makes the unlock happen once; later calls do nothing.
		if(isLocked && Player.instance.GetPlayerLevel() >= GetUnlockLevel())
		{
			isLocked = false;
			unlocksAtText.gameObject.SetActive(false);
			EnableLightOnButton();
			lockSymbol.SetActive(false);
			icon.gameObject.SetActive(true);
			fillBar.gameObject.SetActive(false);
			state = AbilityManager.ABILITY_STATE.READY_TO_USE;
			
			OneSignalManager.SendTag("ArtillaryAbilityAvailable", "true");
			icon.gameObject.SetActive(true);
			
			// Clearing the flag sends the next session's Start down the ready path.
			PlayerPrefs.SetInt("IS_COOLING_DOWN_ARTILLARY", 0);
		}
	}

	void Start () 
	{
		XmlNode abilityArtillaryStrike	=	GeneralManager.instance.xmlAbilityArtillary.SelectSingleNode("AbilityArtillary");

		//If below the unlock level, set ability state to locked.
		//Else the ability is unlocked.
		if(Player.instance.GetPlayerLevel() < GetUnlockLevel())
		{
			isLocked = true;
			state = AbilityManager.ABILITY_STATE.LOCKED;	
			unlocksAtText.gameObject.SetActive(true);
			DisableLightOnButton();
			lockSymbol.SetActive(true);
			unlocksAtText.text	=	unlocksAtLevelText;
			icon.gameObject.SetActive(false);
			fillBar.gameObject.SetActive(false);
		}
		else
		{
			isLocked	=	false;
			unlocksAtText.gameObject.SetActive(false);
			lockSymbol.SetActive(false);
			icon.gameObject.SetActive(true);
			fillBar.gameObject.SetActive(false);
			// Flag value 1 means a cooldown end time was saved in an earlier activation.
			if(PlayerPrefs.GetInt("IS_COOLING_DOWN_ARTILLARY", 0) ==  1)
			{
				// The string was written with DateTime.ToString, so it is parsed back by
				// Convert.ToDateTime under the same culture rules.
				unlockTime = Convert.ToDateTime(PlayerPrefs.GetString("UNLOCK_TIME_ARTILLARY"));
				if(unlockTime < DateTime.Now) 
				{
					state = AbilityManager.ABILITY_STATE.READY_TO_USE;
					EnableLightOnButton();
					OneSignalManager.SendTag("ArtillaryAbilityAvailable", "true");
					icon.gameObject.SetActive(true);
					PlayerPrefs.SetInt("IS_COOLING_DOWN_ARTILLARY", 0);
				}
				else
				{
					//Cooling down
					artillaryStikeButtonText.gameObject.SetActive(true);
					lockSymbol.SetActive(true);
					state = AbilityManager.ABILITY_STATE.COOLING_DOWN;
					DisableLightOnButton();
					icon.gameObject.SetActive(false);
					// Called only to load unlockTime for Update's countdown.
					GetCoolDownTime();
				}
			}
			else
			{
				state = AbilityManager.ABILITY_STATE.READY_TO_USE;
				EnableLightOnButton();
				OneSignalManager.SendTag("ArtillaryAbilityAvailable", "true");
				icon.gameObject.SetActive(true);
				PlayerPrefs.SetInt("IS_COOLING_DOWN_ARTILLARY", 0);
			}
		}

		//Get other values from XML.
		coolDownDuration		= int.Parse(abilityArtillaryStrike.SelectSingleNode("CoolDownDuration").InnerText);
		// Seeding only when the key is absent keeps upgraded values across sessions.
		if(!PlayerPrefs.HasKey(ARTILLARY_CURRENT_DURATION))
		{
			int durationValue			= int.Parse(abilityArtillaryStrike.SelectSingleNode("AbilityActiveTime").InnerText);
			SetCurrentDuration(durationValue);
		}

		if(!PlayerPrefs.HasKey(ARTILLARY_CURRENT_COST))
		{
			string costInString			= abilityArtillaryStrike.SelectSingleNode("BaseCost").InnerText;
			BigInteger cost	=	GeneralManager.instance.ConvertToBigInteger(costInString);
			SetCurrentCost(cost.ToString());
		}

	}

	/// <summary>
	/// Gets the next level percent increment for duration.
	/// </summary>
	/// <returns>The next level percent increment.</returns>
	public int GetNextLevelDurationPercentIncrement()
	{
		XmlNode currentAbilityAttacker	= GeneralManager.instance.xmlAbilityArtillary.SelectSingleNode("AbilityArtillary");
		int currentLevel				= GetCurrentLevel();
		int nextLevel					= currentLevel + 1;

		// Capping at 100 means any level of 100 or more keeps reading the AbilityLevel_100 node.
		if(nextLevel > 100) 
			nextLevel					= 100;

		string nextLevelKey				= "AbilityLevel_" + nextLevel.ToString();
		XmlNode nextAbilityAttacker		= currentAbilityAttacker.SelectSingleNode(nextLevelKey);
		// The "D" child holds the duration percent; the cost method reads "C" from the same node.
		int nextPercentIncrement		= int.Parse(nextAbilityAttacker.SelectSingleNode("D").InnerText);

		return nextPercentIncrement;
	}

	/// <summary>
	/// Gets the next level percent increment for cost
	/// </summary>
	/// <returns>The next level percent increment.</returns>
	public int GetNextLevelCostPercentIncrement()
	{
		XmlNode currentAbilityAttacker	= GeneralManager.instance.xmlAbilityArtillary.SelectSingleNode("AbilityArtillary");
		int currentLevel				= GetCurrentLevel();
		int nextLevel					= currentLevel + 1;
		
		if(nextLevel > 100) 
			nextLevel					= 100;
		
		string nextLevelKey				= "AbilityLevel_" + nextLevel.ToString();
		XmlNode nextAbilityAttacker		= currentAbilityAttacker.SelectSingleNode(nextLevelKey);
		int nextPercentIncrement		= int.Parse(nextAbilityAttacker.SelectSingleNode("C").InnerText);
		
		return nextPercentIncrement;
	}

	/// <summary>
	/// Gets the next level cost.
	/// </summary>
	/// <returns>The next level cost.</returns>
	public BigInteger GetNextLevelCost()
	{
		int increment				= GetNextLevelCostPercentIncrement();
		string currentCost			= GetCurrentCost();
		BigNumbers.BigNumber	bigNumberCurrentCost = new BigNumbers.BigNumber(currentCost);        
		// The percent becomes a fraction: with 15 and a current cost of 200, the increment is 30,
		// floored, so the next cost is 230.
		BigNumbers.BigNumber	bigNumberIncrement	=	new BigNumbers.BigNumber(increment / 100.0f);        
		BigNumbers.BigNumber	Increment	=	bigNumberIncrement * bigNumberCurrentCost;        
		BigInteger	nextLevelCost	=	new BigInteger(currentCost) + new BigInteger(GeneralManager.instance.GetBigNumberFloorString(Increment));

		return nextLevelCost;
	}

	/// <summary>
	/// Gets the next level duration.
	/// </summary>
	/// <returns>The next level duration.</returns>
	public int GetNextLevelDuration()
	{
		int increment			= GetNextLevelDurationPercentIncrement();
		int currentDuration		= GetCurrentDuration();
		// With a duration of 10 and an increment of 15, the result is 10 + 1.5 = 11.5, which the
		// cast truncates to 11.
		int nextLevelDuration	= (int)(currentDuration + (increment/100.0f) * currentDuration);
		
		return nextLevelDuration;
	}

	/// <summary>
	/// Sets the current duration of ability.
	/// </summary>
	/// <param name="duration">Duration.</param>
	public void SetCurrentDuration(int duration)
	{
		PlayerPrefs.SetInt(ARTILLARY_CURRENT_DURATION, duration);
	}

	/// <summary>
	/// Gets the current duration of ability.
	/// </summary>
	/// <returns>The current duration.</returns>
	public int GetCurrentDuration()
	{
		// Default 5 applies only if Start has not seeded the key yet.
		return PlayerPrefs.GetInt(ARTILLARY_CURRENT_DURATION, 5);
	}

	public void SetCurrentCost(string cost)
	{
		PlayerPrefs.SetString(ARTILLARY_CURRENT_COST, cost);
	}

	/// <summary>
	/// Gets the current cost of ability.
	/// </summary>
	/// <returns>The current cost.</returns>
	public string GetCurrentCost()
	{
		return PlayerPrefs.GetString(ARTILLARY_CURRENT_COST, "0");
	}

	public void Ability_ArtillaryStrike_PointerDown()
	{
		// Starts the hold timer, which Update advances while isPointerDown stays true.
		tapTime	=	0.0f;	
		isPointerDown	=	true;
	}

	public void ActivateAbility()
	{
		// Presses in any other state are ignored.
		if(state == AbilityManager.ABILITY_STATE.READY_TO_USE)
		{
			fillBar.gameObject.SetActive(true);
			fillBar.rectTransform.localScale = new Vector3(1,1,1);
			state = AbilityManager.ABILITY_STATE.ENABLED;
			artillaryStrikeUIObject.SetActive(true);
			
			tapCounterInt	=	0;			
			UpdateTapCounter();			
			fillBar.gameObject.SetActive(true);
			
			//Save lockTime
			PlayerPrefs.SetInt("IS_COOLING_DOWN_ARTILLARY", 1);
			SetUnlockTime();
			duration		= GetCurrentDuration();
			damageToAdd		= 0;
			elapsedTime		= 0;
			AnalyticsManager.instance.LogDesignEvent("AbilitiesUsedPerLevel:Level_" + Player.instance.GetPlayerLevel() + ":Ability:ArtillaryStrike");		
			OneSignalManager.SendTag("ArtillaryAbilityAvailable", "false");
    		SoundManager.instance.PlayButtonClickSFX();
		}
	}

	public void Ability_ArtillaryStrike_PointerUp()
	{
		// Clearing isPointerDown here also stops Update from counting the hold.
		if(FTUEManager.instance.IsScreenLocked()) { isPointerDown = false; return; }
		if(!isPointerDown) return;
		// A release before 0.4 s counts as a single tap upgrade; longer holds have already
		// upgraded repeatedly in Update.
		if(tapTime < 0.4f)
		{
			UpgradeArtillaryAblility();
		}
		isPointerDown	=	false;
	}

	public int GetCoolDownTime()
	{
		unlockTime = Convert.ToDateTime(PlayerPrefs.GetString("UNLOCK_TIME_ARTILLARY"));
		// Whole seconds left, truncated, and negative once the unlock time has passed.
		return ((int)((unlockTime - DateTime.Now).TotalSeconds));
	}
	
	public void SetUnlockTime()
	{	
		DateTime unlockTime = DateTime.Now;
		unlockTime = unlockTime.AddMinutes(coolDownDuration);
		PlayerPrefs.SetString("UNLOCK_TIME_ARTILLARY", unlockTime.ToString());
	}

	public void AddToDamage(BigInteger damage)
	{
		damageToAdd	+=	damage;
	}

	public bool IsAbilityArtillaryStrikeActivated()
	{
		return state == AbilityManager.ABILITY_STATE.ENABLED;
	}

	public void SetCurrentLevel(int level)
	{
		currentLevel	= level;
		PlayerPrefs.SetInt("ABILITY_ARTILLARY_LEVEL", level);
	}

	public int GetCurrentLevel()
	{		
		if(currentLevel < 0)
		{
			// A value under this key takes precedence: it is copied to the regular level key and
			// deleted, so it is used only once.
			if(PlayerPrefs.HasKey("GPGS_NEW_ABILITY_ARTILLARY_LEVEL"))
			{
				currentLevel	= PlayerPrefs.GetInt("GPGS_NEW_ABILITY_ARTILLARY_LEVEL", 1);
				SetCurrentLevel(currentLevel);
				PlayerPrefs.DeleteKey("GPGS_NEW_ABILITY_ARTILLARY_LEVEL");
			}
			else
			{
				currentLevel	= PlayerPrefs.GetInt("ABILITY_ARTILLARY_LEVEL", 1);	
			}
		}

		return currentLevel;
	}

	public void OnExplosion()
	{
		//Show the impact.
		string strExpectedDamage    =   GeneralManager.instance.ConvertBigIntegerToString(damageToAdd);
		// Shows the damage text and hit animation first, then reduces robot health by the same
		// amount.
		RobotsManager.instance.ShowNextTapDamageText(strExpectedDamage, true);
		RobotsManager.instance.ShowHitAnimation();
		RobotsManager.instance.ReduceHealthOnAttack(damageToAdd);			
	}

	IEnumerator BombardArtillaryShells()
	{
		artillaryStrikeUIObject.SetActive(false);
		// Three missiles start 5 units above the leader, 0.1 s apart: centre, 3 units left yawed
		// 45, then 3 units right yawed -45. Only the last one passes true.
		F3DMissileLauncher.instance.StartMissile(Leader.instance.transform.position + (new Vector3(0, 5, 0)), Quaternion.Euler(0, 0, 0), transform, false);
		
		F3DAudioController.instance.MissileFlyBy(Leader.instance.transform.position);
		
		//Wait for some time.
		yield return new WaitForSeconds(0.1f);
		
		//Launch more missiles.
		F3DMissileLauncher.instance.StartMissile(Leader.instance.transform.position + (new Vector3(0, 5, 0)) + 
		                                         (new Vector3(-1, 0, 0) * 3), Quaternion.Euler(0, 45, 0), transform, false);
		F3DAudioController.instance.MissileFlyBy(Leader.instance.transform.position);
		
		//Wait for some time.
		yield return new WaitForSeconds(0.1f);
		
		//Launch more missiles.
		F3DMissileLauncher.instance.StartMissile(Leader.instance.transform.position + (new Vector3(0, 5, 0)) + 
		                                         (new Vector3(1, 0, 0) * 3), Quaternion.Euler(0, -45, 0), transform, true);
		F3DAudioController.instance.MissileFlyBy(Leader.instance.transform.position);

		// The ability stays ENABLED during this one-second wait and the missile delays before
		// switching to cooldown.
		yield return new WaitForSeconds(1.0f);
		state	=	AbilityManager.ABILITY_STATE.COOLING_DOWN;
		artillaryStikeButtonText.gameObject.SetActive(true);		
		lockSymbol.SetActive(true);
		DisableLightOnButton();
		icon.gameObject.SetActive(false);
		
		//Save lockTime
		PlayerPrefs.SetInt("IS_COOLING_DOWN_ARTILLARY", 1);
		// Restarts the cooldown from the end of the strike, then refreshes the cached unlockTime.
		SetUnlockTime();
		GetCoolDownTime();
		
		//Disable artillary image.
		fillBar.gameObject.SetActive(false);
		fillBar.rectTransform.localScale = new Vector3(1,1,1);
		tapCounterInt	=	0;
	}

	public void ReduceCoolDownTime()
	{
		if(state == AbilityManager.ABILITY_STATE.COOLING_DOWN)
		{
			DateTime unlockTime = Convert.ToDateTime(PlayerPrefs.GetString("UNLOCK_TIME_ARTILLARY"));

			// Moves the unlock two hours earlier: 3 h remaining becomes 1 h and is saved, while
			// 1.5 h remaining makes the ability ready at once.
			DateTime unlockTimeSubtracted = unlockTime.Subtract(ts_2Hours);
	
			if(unlockTimeSubtracted <= DateTime.Now)
			{
				state = AbilityManager.ABILITY_STATE.READY_TO_USE;
				EnableLightOnButton();
				
				OneSignalManager.SendTag("ArtillaryAbilityAvailable", "true");
				
				artillaryStikeButtonText.gameObject.SetActive(false);
				lockSymbol.SetActive(false);
				icon.gameObject.SetActive(true);
				
				PlayerPrefs.SetInt("IS_COOLING_DOWN_ARTILLARY", 0);
			}
			else
			{			
				PlayerPrefs.SetString("UNLOCK_TIME_ARTILLARY", unlockTimeSubtracted.ToString());
				GetCoolDownTime();
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if(tapCounterScale > 1)
		{
			tapCounterScale	-=	0.2f;
			tapCounter.gameObject.transform.localScale	=	new Vector3(tapCounterScale, tapCounterScale, tapCounterScale);
		}

		if(isPointerDown)
		{
			tapTime	+=	Time.deltaTime;
			// Past 0.4 s, the hold counts frames toward repeated upgrades.
			if(tapTime >= 0.4f)
			{
				upgradeCount ++;
				if(upgradeCount > 3)
				{
					upgradeCount	=	0;
					UpgradeArtillaryAblility();
				}
			}
		}
		switch(state)
		{
		case AbilityManager.ABILITY_STATE.ENABLED:
			elapsedTime += Time.deltaTime;
			// The fraction goes from 0 to 1, so the bars drain from full: with a duration of 10
			// and 2.5 s elapsed, both show 0.75.
			float percent = elapsedTime/duration;
			fillBar.fillAmount = 1 - percent;
			circularfillBar.fillAmount	= (1 - percent);
			if(elapsedTime > duration)
			{
				//Done with attack.
				elapsedTime								=	0;
				fillBar.gameObject.SetActive(false);
				StartCoroutine(BombardArtillaryShells());	
			}

			// Shows whole seconds left, truncated.
			percentTimeText.text	= ((int)(duration - elapsedTime)).ToString();
			break;
		case AbilityManager.ABILITY_STATE.COOLING_DOWN:

			// Uses the cached unlockTime, which GetCoolDownTime keeps in step with the saved
			// value.
			TimeSpan ts	=	unlockTime - DateTime.Now;

			sb.Remove(0, sb.Length);
			// ts.Hours excludes whole days; 1 h 5 m 9 s renders as "01:05:09".
			sb.Append(ts.Hours.ToString("D2"));
			sb.Append(":");
			sb.Append(ts.Minutes.ToString("D2"));
			sb.Append(":");
			sb.Append(ts.Seconds.ToString("D2"));
			artillaryStikeButtonText.text = sb.ToString();
			
			if(ts.TotalSeconds <= 0)
			{
				state = AbilityManager.ABILITY_STATE.READY_TO_USE;
				EnableLightOnButton();
				OneSignalManager.SendTag("ArtillaryAbilityAvailable", "true");
				icon.gameObject.SetActive(true);
				PlayerPrefs.SetInt("IS_COOLING_DOWN_ARTILLARY", 0);
				artillaryStikeButtonText.gameObject.SetActive(false);
				lockSymbol.SetActive(false);
			}
			break;
		}	
	}

	public void UpgradeArtillaryAblility()
	{
		if(FTUEManager.instance.IsScreenLocked()) return;
		// Cost and the next duration are both read before the level is raised, because each looks
		// up the percent for GetCurrentLevel() + 1; raising the level first would apply the
		// following level's percent.
		BigInteger nextLevelCost	= GetNextLevelCost();
		if(GeneralManager.instance.GetTotalIronBigInteger() >= nextLevelCost)
		{
			GeneralManager.instance.SubtractFromTotalIron(nextLevelCost);
			int nextLevelDuration				=	GetNextLevelDuration();
			SetCurrentLevel(GetCurrentLevel() + 1);
			SetCurrentCost(nextLevelCost.ToString());
			SetCurrentDuration(nextLevelDuration);
			LeaderUpgradeScreen.instance.UpdateValues();
			sb.Remove(0, sb.Length);
			sb.Append("Upgrade:Ability:ArtillaryStrike:");
			sb.Append(Player.instance.GetPlayerLevel().ToString());
			AnalyticsManager.instance.LogDesignEvent(sb.ToString());
			
		}
		else
		{
			// Insufficient iron leaves level, cost and duration unchanged.
			GenericNotification.instance.ShowNotification("No Enough Coins");
		}
	}

}
