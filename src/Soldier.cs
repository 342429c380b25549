/*
 * Models one hireable soldier that, once bound to a slot model, fires at the active robot on a
 * timer and keeps its progress in PlayerPrefs. Awake builds per-id PlayerPrefs keys, and
 * ConfigureAttachedSoldier binds a scene model and slot; after that Update counts time, calls
 * Attack once per attack period, and periodically shows or hides the slot's upgrade arrow. Attack
 * aims a helper object at the robot's hit target and, by soldier id, spawns effects, plays
 * animations or starts a fire coroutine. Each fire coroutine spreads the tap damage over
 * half-second parts. Upgrades take cost and damage multipliers from the upgrade XML by level, and
 * level, damage, cost, health and death state are lazily loaded from PlayerPrefs behind -1
 * sentinels.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Globalization;
using UnityEngine.UI;
using IronGiant;

/// <summary>
/// Most persisted values live twice, as a cached field and as a PlayerPrefs entry; fields start at
/// -1 (or below 1 for the level) so the first getter call loads from PlayerPrefs, and setters write
/// both together so they stay in step.
/// </summary>
public class Soldier : MonoBehaviour {

	/// <summary>
	/// Set in the inspector; Awake builds every PlayerPrefs key from it and Attack switches on it,
	/// so it must be correct before Awake runs.
	/// </summary>
	public SoldiersManager.SOLDIER_ID UniqueId;
	/// <summary>
	/// Gates every "Reload" clip call except in the single-shot-plus-reload helper, so models
	/// without that clip are never asked to play it in those paths.
	/// </summary>
	public bool hasReloadAnimation;

	/// <summary>
	/// Length in seconds of one full attack cycle; divisor in CalculateDPS and multiplier in
	/// GetNextLevelDamageValue.
	/// </summary>
	private float TIME_PER_ATTACK=0.0f;
	/// <summary>
	/// Kept as TIME_PER_ATTACK minus animationTimeDuration, so Update's threshold idleTime +
	/// animationTimeDuration adds back to one attack period.
	/// </summary>
	private float idleTime;
	private float animationTimeDuration;

	private int cost;
	private string title;
	private int unlockAtLevel;

	private bool isHired;

	/// <summary>
	/// Taken from the model in ConfigureAttachedSoldier and cleared in DeConfigureAttachedSoldier;
	/// the animation helpers test it for null so they do nothing while no model is bound.
	/// </summary>
	private new Animation animation;
	private GameObject soldierModel;
	/// <summary>
	/// Fire coroutines check this on every bullet, so clearing it in DeConfigureAttachedSoldier
	/// ends any running burst at its next iteration.
	/// </summary>
	private bool isSoldierModelAttached;

	/// <summary>
	/// Empty object created in Awake; Attack places it half a unit above the model and the fire
	/// loops turn it toward the robot, and its rotation is the base aim for every shot.
	/// </summary>
	private GameObject aimGo;
	/// <summary>
	/// Holds the continuous effect (flame or plasma beam) returned by the effects controller, so
	/// DeConfigureAttachedSoldier can despawn it.
	/// </summary>
	private Transform effect;

	public Transform muzzlePos;

	/// <summary>
	/// Used only by FireDualSMG, which fires odd-numbered bullets from this muzzle.
	/// </summary>
	[Header("Only for DualSMG")]
	public Transform muzzlePos2;

	[HideInInspector]
	public string SOLDIER_COST;
	/// <summary>
	/// Parsed from a decimal string in SetBaseCost; hire cost is baseCost times level and revive
	/// cost five times that.
	/// </summary>
	private BigInteger baseCost;

	/// <summary>
	/// Formatted copy of DPS_BigInteger; both are rewritten together by CalculateDPS whenever tap
	/// damage is set.
	/// </summary>
	private string DPS_String="0";
	private BigInteger DPS_BigInteger=0;

	private string currentTapDamage_String = string.Empty;
	/// <summary>
	/// A value of -1 means not yet loaded; GetCurrentTapDamageBigInteger replaces it from
	/// PlayerPrefs on first use.
	/// </summary>
	private BigInteger currentTapDamage_BigInteger=-1;
	private BigInteger currentDamagePerShot_BigInteger=-1;

	private string currentLevelCost_String=string.Empty;
	/// <summary>
	/// -1 means not yet loaded; both current-level-cost getters fill it from PlayerPrefs, falling
	/// back to the hire cost.
	/// </summary>
	private BigInteger currentLevelCost_BigInteger=-1;

	private string hireCost_String=string.Empty;
	private BigInteger hireCost_BigInteger=-1;

	private string reviveCost_String=string.Empty;
	private BigInteger reviveCost_BigInteger=-1;

	/// <summary>
	/// Maximum health in blocks, 10 until SetBlockHealth replaces it; current health is clamped to
	/// the range 0 to this value.
	/// </summary>
	private float totalHealthBarBlocks=10.0f;
	private bool isThisSoldierDead=false;

	[HideInInspector]
	public SlotManager.SLOT_ID attachedSlotId;

	/// <summary>
	/// PlayerPrefs key holding 1 while the soldier is dead and 0 while alive, read back in
	/// ConfigureAttachedSoldier.
	/// </summary>
	private string IS_THIS_DEAD_STR;
	private string SOLDIER_HEALTH_STR=string.Empty;
	/// <summary>
	/// -1 marks not yet loaded; any negative value makes GetCurrentHealthBarBlocks read PlayerPrefs
	/// again.
	/// </summary>
	private float currentHealth=-1;

	/// <summary>
	/// Attack animation length fetched when a model is attached; each fire coroutine divides it
	/// among its bullets and into half-second damage parts.
	/// </summary>
	private float animTime;

	/// <summary>
	/// Its first material is tinted red for half a second on each robot hit.
	/// </summary>
	public SkinnedMeshRenderer soldierRenderer;

	/// <summary>
	/// Keys built from the soldier id; the first three are set in Awake, while the time-per-attack
	/// key is built in Start.
	/// </summary>
	private string CURRENT_LEVEL_COST_PLUS_ID=string.Empty;
	private string SOLDIER_DAMAGE_PLUS_ID=string.Empty;
	private string SOLDIER_LEVEL_PLUS_ID=string.Empty;
	private string ID_PLUS_TIME_PER_ATTACK=string.Empty;

	/// <summary>
	/// Local position that Update gives the slot's green arrow before showing it.
	/// </summary>
	private Vector3 upgradeArrowPos;

	private string initialDamage=string.Empty;

	/// <summary>
	/// Price of the next level; recomputed on attach and after every upgrade, and compared against
	/// total iron in Update.
	/// </summary>
	private BigInteger nextLevelUpgradeCost;

	private BigInteger FIVE = new BigInteger (5L);

	#region HealthBar

	/// <summary>
	/// Reads currentHealth as it stands, without the lazy load in GetCurrentHealthBarBlocks; with 7
	/// of 10 blocks it returns 70.
	/// </summary>
	public float GetHealthInPercent()
	{
		return ((currentHealth / totalHealthBarBlocks)*100);
	}

	public void RechargeHealthFull()
	{
		SetCurrentHealthBarBlocks (totalHealthBarBlocks);
	}

	/// <summary>
	/// Clamps to the range 0 to the total before saving; with a total of 10, a value of 12 is
	/// stored as 10 and -2 as 0.
	/// </summary>
	public void SetCurrentHealthBarBlocks(float blocks)
	{
		if (totalHealthBarBlocks < blocks)
			blocks = totalHealthBarBlocks;
		if (blocks < 0)
			blocks = 0;
		PlayerPrefs.SetFloat(SOLDIER_HEALTH_STR, blocks);
		// Reads back the value just stored, so the field always equals the saved entry; the
		// default is never used here because the key was just written.
		currentHealth = PlayerPrefs.GetFloat(SOLDIER_HEALTH_STR, totalHealthBarBlocks);
	}

	public float GetCurrentHealthBarBlocks()
	{
		// A negative value marks health not yet loaded; a missing saved entry counts as full
		// health.
		if (currentHealth < 0)
			currentHealth = PlayerPrefs.GetFloat(SOLDIER_HEALTH_STR, totalHealthBarBlocks);
		return currentHealth;
	}

	public void SetHealthFillBarScale()
	{
		// Passes a fraction from 0 to 1, so attachedSlotId must already name a real slot index.
		float percentHealth = GetCurrentHealthBarBlocks () / totalHealthBarBlocks;
		SlotManager.instance.slotList [(int)attachedSlotId].SetHealthFillBarScale(percentHealth);
	}

	#endregion

	#region IDLE_TIME+ID

	public float GetIdleTime()
	{
		return idleTime;
	}

	public void SetIdleTime(float time)
	{
		idleTime = time;
	}

	public SoldiersManager.SOLDIER_ID GetId()
	{
		return UniqueId;
	}

	#endregion

	#region HIRED

	public bool IsHired()
	{
		return isHired;
	}

	public void SetIsHired(bool hired)
	{
		isHired = hired;
	}

	#endregion

	#region COST

	//Base cost as specified in InitLevelVariables 'SetSoldierListValues' 
	public void SetBaseCost(string cost)
	{
		// The string must be a plain decimal integer, since both hire and revive cost multiply
		// this value.
		baseCost = new BigInteger (cost);
	}
		
	#endregion

	#region DEATH

	public bool IsThisSoldierDead()
	{
		return isThisSoldierDead;
	}

	//if Status== TRUE it represents 'death' and if 'FALSE' then 'alive'
	public void SetIsSoldierDead(bool status)
	{
		// A death request only takes effect once health is 0 or below; above that the call changes
		// nothing, which lets HitSoldierByRobot request death on every hit.
		if (status) {
			if (GetCurrentHealthBarBlocks () <= 0) {
				isThisSoldierDead = true;
				// Hiding the model stops Update from attacking, because Update also checks
				// isThisSoldierDead, and the slot shows the death symbol with the upgrade arrow
				// hidden.
				soldierModel.SetActive (false);
				SlotManager.instance.slotList [(int)attachedSlotId].deathSymbol.SetActive (true);
				SlotManager.instance.slotList [(int)attachedSlotId].greenArrow.SetActive (false);
				// Persisted so ConfigureAttachedSoldier can restore the dead state later.
				PlayerPrefs.SetInt (IS_THIS_DEAD_STR, 1);
				// After this death, the health boost button is disabled when the manager reports
				// that soldier health is not below half.
				if (!SoldiersManager.instance.IsHealthBelow50Percent())
				{
					SoldiersManager.instance.DisableSoldierHealthBoostButton ();
				}
			}
		} else {
			// Revival resets only the flag, model and death symbol; health is not refilled here,
			// so callers such as DeConfigureAttachedSoldier call RechargeHealthFull separately.
			isThisSoldierDead = false;
			soldierModel.SetActive (true);
			SlotManager.instance.slotList [(int)attachedSlotId].deathSymbol.SetActive (false);
			PlayerPrefs.SetInt (IS_THIS_DEAD_STR, 0);
		}
	}

	#endregion

	#region HIT_BY_ROBOT

	/// <summary>
	/// A boss hit removes 3 blocks and any other hit 1; with 2 blocks left a boss hit gives -1,
	/// clamped to 0, and the SetIsSoldierDead call that follows marks the soldier dead.
	/// </summary>
	public void HitSoldierByRobot(bool isAttackByBoss)
	{
		if (GetCurrentHealthBarBlocks () > 0) {
			if(isAttackByBoss)
				SetCurrentHealthBarBlocks (GetCurrentHealthBarBlocks () - 3);
			else
				SetCurrentHealthBarBlocks (GetCurrentHealthBarBlocks () - 1);
			SetHealthFillBarScale ();
		}
		// Runs even when health was already 0, so a soldier at 0 that is not yet flagged dead
		// becomes dead on the next hit.
		SetIsSoldierDead (true);
		StartCoroutine (ShowRed());
	}

	/// <summary>
	/// Tints the first material red and back to white after 0.5 s of scaled game time.
	/// </summary>
	IEnumerator ShowRed()
	{
		soldierRenderer.materials [0].SetColor ("_Color", Color.red);
		yield return new WaitForSeconds (0.5f);
		soldierRenderer.materials[0].SetColor("_Color",Color.white);
	}

	#endregion

	#region UPGRADE SOLDIER

	public void SetNextLevelUpgradeCost(BigInteger b)
	{
		nextLevelUpgradeCost = b;
	}

	public BigInteger GetNextLevelUpgradeCost()
	{
		return nextLevelUpgradeCost;
	}

	/// <summary>
	/// Order matters: next damage is read while the level and DPS are still the old ones, the
	/// precomputed next cost becomes the current cost, the level rises, and only then is the next
	/// cost worked out from the new level and cost. Example: at level 3 with a next cost of 150,
	/// the current cost becomes 150, the level becomes 4, and the next cost becomes 150 times the
	/// S4 C multiplier.
	/// </summary>
	public void UpgradeSoldier()
	{
		SetCurrentTapDamage (GetNextLevelDamageValue());
		SetCurrentLevelCost (GetNextLevelUpgradeCost());
		SetCurrentLevel (GetCurrentLevel () + 1);
		SetNextLevelUpgradeCost (CalculateNextLevelUpgradeCost ());
		// SetCurrentTapDamage has already updated this soldier's DPS, so the manager's total sees
		// the new value.
		SoldiersManager.instance.CalculateSoldiersTotalDPS ();
		AchievementsManager.instance.SetSoldiersUpgradeCount (AchievementsManager.instance.GetSoldiersUpgradeCount () + 1);
	}

	#endregion

	#region DPS

	private void CalculateDPS()
	{
		// Divides tap damage by the attack period as big decimals; for example, damage 100 with a
		// period of 1.5 s gives 66.67, floored to 66 on the next line.
		BigNumbers.BigNumber dmg= new BigNumbers.BigNumber (GetCurrentTapDamageBigInteger ().ToString ()) /new BigNumbers.BigNumber( GetTIME_PER_ATTACK ());
		DPS_BigInteger = new BigInteger (GeneralManager.instance.GetBigNumberFloorString(dmg));
		DPS_String = GeneralManager.instance.ConvertBigIntegerToString(DPS_BigInteger);
	}
		
	public BigInteger GetReviveCost_BigInteger()
	{
		// Revive cost is baseCost × level × 5; with a base of 20 at level 3 it is 300. The string
		// cache is refreshed along the way.
		reviveCost_BigInteger = baseCost * new BigInteger ((long)(GetCurrentLevel ())) * 5;
		reviveCost_String = GeneralManager.instance.ConvertBigIntegerToString(reviveCost_BigInteger);
		return reviveCost_BigInteger;
	}

	public string GetReviveCost_String()
	{
		reviveCost_BigInteger = baseCost * new BigInteger ((long)(GetCurrentLevel ())) * 5;
		reviveCost_String = GeneralManager.instance.ConvertBigIntegerToString(reviveCost_BigInteger);
		return reviveCost_String;
	}
		
	#endregion

	#region HIRE COST

	//Return the cost of the soldier at this level
	//refer SetNextLevelUpgradeCost() also

	public void SetCurrentLevelCost(BigInteger cost)
	{
		// The raw decimal is what gets saved; only the display string goes through
		// GeneralManager's formatting.
		currentLevelCost_BigInteger = cost;
		currentLevelCost_String = GeneralManager.instance.ConvertBigIntegerToString(currentLevelCost_BigInteger);
		PlayerPrefs.SetString (CURRENT_LEVEL_COST_PLUS_ID, currentLevelCost_BigInteger.ToString ());
	}

	//Cost to hire a soldier at level 0 
	public BigInteger GetHireCostBigInteger()
	{
		// Multiplies by the current level, which GetCurrentLevel defaults to 1, so on a first load
		// this equals baseCost.
		hireCost_BigInteger = baseCost * new BigInteger ((long)GetCurrentLevel ());
		hireCost_String = GeneralManager.instance.ConvertBigIntegerToString(hireCost_BigInteger);
		return hireCost_BigInteger;
	}

	//Cost to hire a soldier at level 0 in String
	public string GetHireCostString()
	{
		hireCost_BigInteger = baseCost * new BigInteger ((long)GetCurrentLevel ());
		hireCost_String = GeneralManager.instance.ConvertBigIntegerToString(hireCost_BigInteger);
		return hireCost_String;
	}

	public BigInteger GetCurrentLevelCostBigInteger()
	{
		// The fallback is only computed when nothing has been saved, so a soldier that has never
		// been upgraded reports its hire cost as its level cost.
		if (currentLevelCost_BigInteger < 0) {
			currentLevelCost_BigInteger = new BigInteger (PlayerPrefs.GetString (CURRENT_LEVEL_COST_PLUS_ID, GetHireCostBigInteger().ToString ()));
			currentLevelCost_String = GeneralManager.instance.ConvertBigIntegerToString(currentLevelCost_BigInteger);
		}
		return currentLevelCost_BigInteger;
	}

	public string GetCurrentLevelCost_String()
	{
		if (currentLevelCost_BigInteger < 0) {
			currentLevelCost_BigInteger = new BigInteger (PlayerPrefs.GetString (CURRENT_LEVEL_COST_PLUS_ID, GetHireCostBigInteger().ToString ()));
			currentLevelCost_String = GeneralManager.instance.ConvertBigIntegerToString(currentLevelCost_BigInteger);
		}
		return currentLevelCost_String;
	}
		
	/// <summary>
	/// Looks up node "S" + level under SoldiersData and multiplies the current level cost by its C
	/// value; for example, cost 200 with C = 1.15 gives about 230, with rounding left to
	/// GeneralManager.
	/// </summary>
	public BigInteger CalculateNextLevelUpgradeCost()
	{
		XmlNode root = GeneralManager.instance.xmlDocSoldiersUpgradeData.SelectSingleNode ("SoldiersData");
		int level = GetCurrentLevel ();
		//Till level 41 as defined in the XML containing the data
		if (level>=40) 
		{ 
			//Level is 40 because in XML node 41 is S40
			level = 40;
		}
		string str = "S" + level.ToString ();
		XmlNode node = root.SelectSingleNode (str);
		// The invariant culture makes a dot-decimal value in the XML parse the same under any
		// device locale.
		float costIncrementIndex =  float.Parse(node.SelectSingleNode ("C").InnerText, CultureInfo.InvariantCulture);
		return GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger (GetCurrentLevelCostBigInteger (), costIncrementIndex);
	}
		
	#endregion

	#region DAMAGE(DPS+TIME_PER_ATTACK)

	public string GetCurrentDamage_String()
	{
		return currentTapDamage_String;
	}

	/// <summary>
	/// Scales the current DPS by the D multiplier for this level and multiplies back by the attack
	/// period to get per-attack damage. Example: DPS 66, D 1.2 and a period of 1.5 give about 79
	/// and then about 118. Because DPS was floored, the result can differ slightly from the old
	/// damage times D.
	/// </summary>
	public BigInteger GetNextLevelDamageValue()
	{
		XmlNode root = GeneralManager.instance.xmlDocSoldiersUpgradeData.SelectSingleNode ("SoldiersData");
		int level = GetCurrentLevel ();
		//Till level 41 as defined in the XML containing the data
		if (level>=40) 
		{ 
			//Level is 40 because in XML node 41 is S40
			level = 40;
		}
		string str = "S" + level.ToString ();
		XmlNode node = root.SelectSingleNode (str);
		float incrementIndex =  float.Parse(node.SelectSingleNode ("D").InnerText, CultureInfo.InvariantCulture);
		BigInteger dpsIncr = GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger (DPS_BigInteger, incrementIndex);
		return GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger (dpsIncr, GetTIME_PER_ATTACK ());
	}

	#endregion

	#region SOLDIER ATTACHMENT

	//Called from SlotManager.cs
	public void ConfigureAttachedSoldier(GameObject Model, SlotManager.SLOT_ID slotId)
	{
		// The slot id must be set first, because SetHealthFillBarScale and SetIsSoldierDead index
		// the slot list with it.
		attachedSlotId = slotId;
		soldierModel = Model;
		SetHealthFillBarScale ();
		animation = soldierModel.GetComponent<Animation>();
		// Fetched here because the fire coroutines split this duration across their bullets.
		animTime = SoldiersManager.instance.SoldierAnimationTimeDuration (GetId ());
		isSoldierModelAttached = true;
		// Faces the model along its slot's Y angle; SetRotation can later turn it to face the
		// robot.
		soldierModel.transform.rotation = Quaternion.Euler(0,SlotManager.instance.GetSlotRotationYAngle(slotId),0);
		if (hasReloadAnimation) 
		{
			animation.Play ("Reload");
		}

		// Restores the saved death state; a saved death only sticks if saved health is also 0 or
		// below, because of the check in SetIsSoldierDead.
		if (PlayerPrefs.GetInt (IS_THIS_DEAD_STR, 0) == 0) {
			SetIsSoldierDead (false);
		} else {
			SetIsSoldierDead(true);
		}
		// Computed here so Update's upgrade-arrow check has a value to compare from the first
		// frame.
		SetNextLevelUpgradeCost (CalculateNextLevelUpgradeCost ());
	}

	public void SetRotation()
	{
		// Turns the model to look at the robot position held by RobotsManager, including any
		// height difference.
		Vector3 direction = RobotsManager.instance.ROBOT_POSITION1 - soldierModel.transform.position;
		Quaternion rot = Quaternion.LookRotation (direction);
		soldierModel.transform.rotation = rot;
	}

	//Called when the Soldier is to be deleted
	public void DeConfigureAttachedSoldier()
	{
		// Revival and refill run while soldierModel and attachedSlotId are still set, since
		// SetIsSoldierDead uses both; after this the next soldier in the slot starts at full
		// health.
		SetIsSoldierDead (false);
		RechargeHealthFull ();
		soldierModel = null;
		animation.Stop ();
		animation = null;
		isSoldierModelAttached = false;
		// The arrow is hidden before the slot id is set to NONE, because after that the slot can
		// no longer be indexed.
		SlotManager.instance.slotList [(int)attachedSlotId].greenArrow.SetActive (false);
		attachedSlotId = SlotManager.SLOT_ID.NONE;

		// Continuous effects are removed through whichever of the two despawn components the
		// effect object carries.
		if (effect != null) {
			if (effect.gameObject.GetComponent<F3DDespawn> () != null) {
				effect.gameObject.GetComponent<F3DDespawn> ().Despawn ();
			} else if (effect.gameObject.GetComponent<F3DFlameThrower>() != null) {
				effect.gameObject.GetComponent<F3DFlameThrower> ().DeSpawn ();
			}
		}
	}
		
	#endregion

	#region TAP_DAMAGE

	public string GetDPS_String()
	{
		return DPS_String;
	}

	public BigInteger GetDPS_BigInteger()
	{
		return DPS_BigInteger;
	}

	#endregion

	#region SOLDIER_LEVEL

	/// <summary>
	/// Values below 1 mean not loaded, so GetCurrentLevel reads PlayerPrefs again until a level of
	/// 1 or more is held.
	/// </summary>
	private int currentLevel=-1;

	public void SetCurrentLevel(int level)
	{
		currentLevel = level;
		PlayerPrefs.SetInt (SOLDIER_LEVEL_PLUS_ID, level);
	}

	public int GetCurrentLevel()
	{
		if (currentLevel < 1) {
			// If the alternate level key exists, its value is adopted, saved under the normal key
			// and deleted, so it is applied only once.
			if (PlayerPrefs.HasKey ("GPGS_NEW_SOLDIERS_LEVEL" + GetId ())) {
				currentLevel = PlayerPrefs.GetInt ("GPGS_NEW_SOLDIERS_LEVEL" + GetId (), 1);
				SetCurrentLevel (currentLevel);
				PlayerPrefs.DeleteKey ("GPGS_NEW_SOLDIERS_LEVEL" + GetId ());
			} else {
				// A missing entry gives level 1, so a new soldier starts at level 1.
				currentLevel = PlayerPrefs.GetInt (SOLDIER_LEVEL_PLUS_ID, 1);
			}
		} 
		return currentLevel;
	}

	#endregion
		
	#region TIME_PUR_ATTACK

	/// <summary>
	/// Saves the period, then works out the idle gap; with a period of 2.0 s and a 0.8 s animation,
	/// idleTime is 1.2. Even if the animation is longer than the period, Update still fires once
	/// per period, since it adds the two back together.
	/// </summary>
	public void SetTIME_PER_ATTACK(float timePerAttack)
	{
		TIME_PER_ATTACK = timePerAttack;
		PlayerPrefs.SetFloat (ID_PLUS_TIME_PER_ATTACK, TIME_PER_ATTACK);
		animationTimeDuration = SoldiersManager.instance.SoldierAnimationTimeDuration (GetId ());
		idleTime = TIME_PER_ATTACK - animationTimeDuration;
	}

	public float GetTIME_PER_ATTACK()
	{
		return TIME_PER_ATTACK;
	}
	
	#endregion

	#region HEALTH

	public void SetBlockHealth(int blocks)
	{
		// Changes the maximum, then reloads current health with the new maximum as the default for
		// a soldier with no saved health.
		totalHealthBarBlocks = blocks;
		currentHealth = PlayerPrefs.GetFloat(SOLDIER_HEALTH_STR, totalHealthBarBlocks);
	}

	public float GetTotalBlockHealth()
	{
		return totalHealthBarBlocks;
	}

	public void SetUnlockAtLevel(int unlockLevel)
	{
		unlockAtLevel = unlockLevel;
	}

	#endregion

	#region DAMAGE_PER_TAP

	public void SetInitialDamage(string di)
	{
		// This decimal string is the tap damage until any damage has been saved for this soldier.
		initialDamage = di;
	}

	#endregion

	#region Testing

	public int GetUnlockAtLevel()
	{
		return unlockAtLevel;
	}

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string title1)
	{
		title = title1;
	}

	public void SetCost(int cost1)
	{
		cost = cost1;
	}

	#endregion

	#region CLICK_LISTENER

	public void SoldierPressed()
	{
		// The pressed id and the hiring-screen page are both set before the menu is opened.
		MenuController.instance.pressedSoldierId = UniqueId;
		SoldiersManager.instance.currentPageInHiringScreen = SoldiersManager.instance.MapSoldierIdToCurrentPage (MenuController.instance.pressedSoldierId);
		MenuController.instance.ShowSoldierHiringMenu (MenuController.instance.pressedSoldierId);
	}

	#endregion

	#region SOLDIER_ANIMATIONS
	
	public void PlaySingleAttackAnimation()
	{
		// Stop first so Attack restarts from its first frame even if it was already playing.
		if (animation != null) {
			animation.Stop ();
			animation.Play ("Attack");
		} 
	}

	public void PlaySingleAttackAndReloadAnimation()
	{
		if (animation != null) {
			animation.Stop ();
			animation.Play ("Attack");
			// Reload is queued to begin when Attack finishes, without checking hasReloadAnimation.
			animation.PlayQueued ("Reload");
		}
	}

	//Must be followed by PlayAttackEndAndReloadAnimation()
	public void PlayAttackStartAnimation()
	{
		if (animation != null) {
			animation.Stop (); 
			// Used by the beam and flame weapons in Attack.
			animation.Play ("AttackStart");
		}
	}

	//Must be followed by PlayAttackStartAnimation()
	public void PlayAttackEndAndReloadAnimation()
	{
		if (animation != null) {
			// No Stop call here, so the end clip is simply started with Play.
			animation.Play ("AttackEnd");
			if (hasReloadAnimation) {
				animation.PlayQueued ("Reload");
			}
		}
	}

	public void StopAnimation()
	{
		if (animation != null)
			animation.Stop ();
	}

	public void StopAttackAndPlayReloadAnimation()
	{
		// Called when every fire coroutine ends, which returns looping weapons to Reload or to
		// rest.
		if (animation != null) {
			animation.Stop ();
			if (hasReloadAnimation)
				animation.Play ("Reload");
		}
	}

	#endregion

	#region ATTACK

	public void Attack()
	{
		//if Robot is NOT active
		if(RobotsManager.instance.activeRobot == null)
			return;
		// No shot is taken while the EMP bolt is active or while the robot is detached, dying or
		// appearing.
		if (Ability_EMPBolt.instance.IsEMPBoltActivated () || !RobotsManager.instance.activeRobot.GetIsRobotAttached () || RobotsManager.instance.activeRobot.IsDyingOrAppearing () )
			return;
		// Aiming from half a unit above the model's origin, toward the robot's hit-target object.
		aimGo.transform.position = soldierModel.transform.position+Vector3.up*0.5f;
		aimGo.transform.LookAt (RobotsManager.instance.activeRobot.hitTargetGO.transform);
		Quaternion rot = aimGo.transform.rotation;
		// Beam and flame ids keep their effect in `effect`; single-shot ids spawn one projectile
		// with a random 0–4 degree integer offset on pitch and yaw; rapid-fire ids start a
		// coroutine. Only the coroutines call ReduceHealthOnAttack in this class.
		switch(GetId())
		{
		case SoldiersManager.SOLDIER_ID.MALE_FLAME_THROWER:
			Quaternion flameRot;
			Vector3 flameAngles = rot.eulerAngles;
			// Subtracting 13 from the X angle tilts the flame upward from the aim line.
			flameRot = Quaternion.Euler (flameAngles.x-13.0f, flameAngles.y, flameAngles.z);
			PlayAttackStartAnimation ();
			effect = F3DFXController.instance.FlameRed (muzzlePos.position, flameRot, soldierModel.transform);
			break;
		case SoldiersManager.SOLDIER_ID.FEMALE_LONG_RANGE_PLASMA_CANON:
			PlayAttackStartAnimation ();
			effect = F3DFXController.instance.PlasmaBeam (muzzlePos.position, rot, soldierModel.transform,GetId());
			break;
		case SoldiersManager.SOLDIER_ID.MALE_RAILGUN:
			F3DFXController.instance.RailGun (muzzlePos.position, rot, soldierModel.transform,GetId());
			PlaySingleAttackAndReloadAnimation ();
			break;
		case SoldiersManager.SOLDIER_ID.FEMALE_PLASMA_TORCH:
			PlayAttackStartAnimation ();
			effect = F3DFXController.instance.PlasmaBeamHeavy (muzzlePos.position, rot, soldierModel.transform,GetId());
			break;
		case SoldiersManager.SOLDIER_ID.MALE_SNIPER:
			Vector3 angles = rot.eulerAngles;
			Quaternion shotRot;
			// The projectile is spawned after a delay by DelaySniperFire, while the animation
			// starts right away.
			shotRot = Quaternion.Euler (angles.x+Random.Range (0,5), angles.y+Random.Range (0,5), angles.z);
			StartCoroutine(DelaySniperFire(shotRot));
			PlaySingleAttackAndReloadAnimation ();
			break;
		case SoldiersManager.SOLDIER_ID.MALE_PLASMA_GUN:
			StartCoroutine(FirePlasmaGun(muzzlePos.position,soldierModel.transform));
			PlaySingleAttackAnimation ();
			break;
		case SoldiersManager.SOLDIER_ID.MALE_PLASMA_MINIGUN:
			PlaySingleAttackAnimation ();
			StartCoroutine(FirePlasmaMiniGun(muzzlePos.position,soldierModel.transform));
			break;
		case SoldiersManager.SOLDIER_ID.FEMALE_BAZOOKA:
			angles = rot.eulerAngles;
			shotRot = Quaternion.Euler (angles.x+Random.Range (0,5), angles.y+Random.Range (0,5), angles.z);
			F3DFXController.instance.SeekerForBazooka (muzzlePos.position, shotRot, soldierModel.transform);
			PlaySingleAttackAndReloadAnimation ();
			break;
		case SoldiersManager.SOLDIER_ID.FEMALE_QUAD_ROCKET_LAUNCHER:
			F3DFXController.instance.SeekerForQuadRocketLauncher (muzzlePos.position, rot, soldierModel.transform);
			PlaySingleAttackAndReloadAnimation ();
			break;
		case SoldiersManager.SOLDIER_ID.MALE_LASER_PISTOL:
			angles = rot.eulerAngles;
			shotRot = Quaternion.Euler (angles.x+Random.Range (0,5), angles.y+Random.Range (0,5), angles.z);
			F3DFXController.instance.LaserImpulse_LaserPistol (muzzlePos.position, shotRot, soldierModel.transform);
			PlaySingleAttackAndReloadAnimation ();
			break;
		case SoldiersManager.SOLDIER_ID.MALE_LASER_SNIPER:
			angles = rot.eulerAngles;
			shotRot = Quaternion.Euler (angles.x+Random.Range (0,5), angles.y+Random.Range (0,5), angles.z);
			StartCoroutine(DelayLaserSniperFire(shotRot));
			PlaySingleAttackAnimation ();
			break;
		case SoldiersManager.SOLDIER_ID.MALE_MACHINE_GUN:
			StartCoroutine (FireMachineGun (muzzlePos.position, soldierModel.transform));
			PlaySingleAttackAnimation ();
			break;
		case SoldiersManager.SOLDIER_ID.MALE_MINIGUN:
			StartCoroutine (FireMiniGun (muzzlePos.position, soldierModel.transform));
			PlaySingleAttackAnimation ();
			break;
		case SoldiersManager.SOLDIER_ID.MALE_GRANADE_LAUNCHER:
			// The grenade launcher spawns 0.15 units ahead of the muzzle, and its coroutine plays
			// the attack animation on each shot, so no animation is started here.
			StartCoroutine (FireGranadeLauncher (muzzlePos.position+soldierModel.transform.forward*0.15f, soldierModel.transform));
			break;
		case SoldiersManager.SOLDIER_ID.MALE_HUNTING_RIFLE:
			angles = rot.eulerAngles;
			shotRot = Quaternion.Euler (angles.x+Random.Range (0,5), angles.y+Random.Range (0,5), angles.z);
			StartCoroutine(DelayHuntingRifleFire(shotRot));
			PlaySingleAttackAndReloadAnimation ();
			break;
		case SoldiersManager.SOLDIER_ID.FEMALE_TASER:
			angles = rot.eulerAngles;
			shotRot = Quaternion.Euler (angles.x+Random.Range (0,5), angles.y+Random.Range (0,5), angles.z);
			F3DFXController.instance.LightningGun(muzzlePos.position,shotRot,soldierModel.transform);
			PlaySingleAttackAndReloadAnimation ();
			break;
		case SoldiersManager.SOLDIER_ID.FEMALE_CROSSBOW:
			angles = rot.eulerAngles;
			shotRot = Quaternion.Euler (angles.x+Random.Range (0,5), angles.y+Random.Range (0,5), angles.z);
			F3DFXController.instance.FireCrossBow(muzzlePos.position,shotRot,soldierModel.transform);
			PlaySingleAttackAndReloadAnimation ();
			break;

		case SoldiersManager.SOLDIER_ID.MALE_ASSAULT_RIFLE:
			StartCoroutine (FireAssaultRifle (muzzlePos.position, soldierModel.transform));
			PlaySingleAttackAnimation ();
			break;
		case SoldiersManager.SOLDIER_ID.FEMALE_SMG:
			StartCoroutine (FireSMG (muzzlePos.position,soldierModel.transform));
			PlaySingleAttackAnimation ();
			break;
		case SoldiersManager.SOLDIER_ID.FEMALE_DUAL_SMG:
			PlaySingleAttackAnimation ();
			// Both muzzle positions are captured now, so bullets keep spawning from the spots the
			// muzzles had at this moment.
			StartCoroutine (FireDualSMG (muzzlePos.position,muzzlePos2.position,soldierModel.transform));
			break;
		}
	}

	#endregion

	#region EXCEPTION_LOGIC

	IEnumerator DelaySniperFire(Quaternion shotRot)
	{
		// The delayed shot is skipped if the model was detached during the wait; the rotation is
		// the one captured when Attack ran.
		yield return new WaitForSeconds (0.65f);
		if(soldierModel!=null)
			F3DFXController.instance.Sniper (muzzlePos.position, shotRot, soldierModel.transform,GetId());
	}

	IEnumerator DelayHuntingRifleFire(Quaternion shotRot)
	{
		// Same as the sniper's delay but shorter, 0.5 s.
		yield return new WaitForSeconds (0.5f);
		if(soldierModel!=null)
			F3DFXController.instance.Sniper (muzzlePos.position, shotRot, soldierModel.transform,GetId());
	}

	IEnumerator DelayLaserSniperFire(Quaternion shotRot)
	{
		// Shortest of the delayed shots, 0.25 s.
		yield return new WaitForSeconds (0.25f);
		if(soldierModel!=null)
			F3DFXController.instance.LaserImpulse_LaserSniper (muzzlePos.position, shotRot, soldierModel.transform);
	}
	#endregion

	#region FIRE_QUEUED

	/// <summary>
	/// The burst takes animTime: each of the shots waits animTime/shots, and damage is applied in
	/// floor(animTime/0.5) parts. Example: animTime 1.6, 8 shots and 100 damage give 0.2 s per
	/// bullet, 3 parts and 33 per part. Parts fire after bullets 3 and 6 (33 + 33), and the
	/// remaining 34 is applied after the loop.
	/// </summary>
	IEnumerator FireSMG(Vector3 pos,Transform prnt)
	{
		int shots = SoldiersManager.SOLDIER_FEMALE_SMG_SHOTS;
		float timePerBullet = animTime / shots;
		int i = 0;

		float partTime = 0.50f;
		int totalParts = (int)(animTime / partTime);
		int partsOver = 0;

		//Health = Damage per tap by the soldier
		BigInteger totalDamage = SoldiersManager.instance.soldiersList [(int)SoldiersManager.SOLDIER_ID.FEMALE_SMG].GetCurrentTapDamageBigInteger ();
		// Integer division; the remainder is not lost, because it stays in totalDamage and is
		// applied as the last portion.
		BigInteger partHealth = totalDamage / new BigInteger((long)totalParts);
		float elapsedTime = 0.0f;

		//If robot and soldier are still in place continue the for loop
		while (i < shots && isSoldierModelAttached && !isThisSoldierDead && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() ) 
		{
			// Re-aims every bullet, so the stream follows the robot as it moves.
			aimGo.transform.LookAt (RobotsManager.instance.activeRobot.hitTargetGO.transform);
			Quaternion rot = aimGo.transform.rotation;
			Vector3 angles = rot.eulerAngles;
			// The spread is wider on yaw (0–8 degrees) than on pitch (0–5 degrees).
			Quaternion shotRot = Quaternion.Euler (angles.x + Random.Range (0,6), angles.y + Random.Range (0,9), angles.z);
			F3DFXController.instance.RailGunSMG (pos, shotRot, soldierModel.transform,GetId());
			yield return new WaitForSeconds (timePerBullet);
			i++;

			//Reduce health of the robot after every '0.5 seconds'
			elapsedTime+=timePerBullet;
			// elapsedTime resets to 0 rather than keeping the overshoot, so with bullet times that
			// don't divide 0.5 evenly, parts come later than every 0.5 s.
			if(elapsedTime>=partTime)
			{
				elapsedTime = 0.0f;
				partsOver++;
				//till after the for loop is over subtract a part of the health after every 0.5 seconds
				if (partsOver < totalParts) {
					if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
						RobotsManager.instance.ReduceHealthOnAttack(partHealth);
					// The part counts as spent even when the robot was not attached at that
					// moment, so that damage is not applied later.
					totalDamage-= partHealth;
				} 
				//After for loop is over subtract the rest of health (<0.5 seconds) AS A WHOLE
				else if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
				{
					RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
					totalDamage = 0;
				}
			}
		}

		//If anything is left to deduct then deduct that here!
		if(totalDamage>0 && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
		{
			RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
		}
		StopAttackAndPlayReloadAnimation ();
	}

	/// <summary>
	/// Same timing and damage split as FireSMG, alternating two muzzles.
	/// </summary>
	IEnumerator FireDualSMG(Vector3 pos1,Vector3 pos2,Transform prnt)
	{
		int shots = SoldiersManager.SOLDIER_FEMALE_DUAL_SMG_SHOTS;
		float timePerBullet = animTime / shots;
		int i = 0;

		float partTime = 0.50f;
		int totalParts = (int)(animTime / partTime);
		int partsOver = 0;

		//Health = Damage per tap by the soldier
		BigInteger totalDamage = SoldiersManager.instance.soldiersList [(int)SoldiersManager.SOLDIER_ID.FEMALE_DUAL_SMG].GetCurrentTapDamageBigInteger ();
		BigInteger partHealth = totalDamage / new BigInteger((long)totalParts);
		float elapsedTime = 0.0f;

		//If robot and soldier are still in place continue the for loop
		while (i < shots && isSoldierModelAttached && !isThisSoldierDead && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() ) 
		{
			aimGo.transform.LookAt (RobotsManager.instance.activeRobot.hitTargetGO.transform);
			Quaternion rot = aimGo.transform.rotation;
			Vector3 angles = rot.eulerAngles;
			Quaternion shotRot = Quaternion.Euler (angles.x + Random.Range (0,5), angles.y + Random.Range (0,5), angles.z);
			// Even-numbered bullets come from the first muzzle and odd-numbered from the second.
			if (i%2==0) {
				F3DFXController.instance.RailGunDualSMG (pos1, shotRot, soldierModel.transform,GetId());
			} else {
				F3DFXController.instance.RailGunDualSMG (pos2, shotRot, soldierModel.transform,GetId());
			}
			yield return new WaitForSeconds (timePerBullet);
			i++;

			//Reduce health of the robot after every '0.5 seconds'
			elapsedTime+=timePerBullet;
			if(elapsedTime>=partTime)
			{
				elapsedTime = 0.0f;
				partsOver++;
				//till after the for loop is over subtract a part of the health after every 0.5 seconds
				if (partsOver < totalParts) {
					if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
						RobotsManager.instance.ReduceHealthOnAttack(partHealth);
					totalDamage-= partHealth;
				} 
				//After for loop is over subtract the rest of health (<0.5 seconds) AS A WHOLE
				else if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
				{
					RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
					totalDamage = 0;
				}
			}
		}
		//If anything is left to deduct then deduct that here!
		if(totalDamage>0 && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
		{
			RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
		}
		StopAttackAndPlayReloadAnimation ();
	}

	/// <summary>
	/// Same burst pattern as FireSMG, using the plasma gun's shot count and effect.
	/// </summary>
	IEnumerator FirePlasmaGun(Vector3 pos,Transform prnt)
	{
		int shots = SoldiersManager.SOLDIER_MALE_PLASMA_GUN_SHOTS;
		float timePerBullet = animTime / shots;
		int i = 0;

		float partTime = 0.50f;
		int totalParts = (int)(animTime / partTime);
		int partsOver = 0;

		//Health = Damage per tap by the soldier
		BigInteger totalDamage = SoldiersManager.instance.soldiersList [(int)SoldiersManager.SOLDIER_ID.MALE_PLASMA_GUN].GetCurrentTapDamageBigInteger ();
		BigInteger partHealth = totalDamage / new BigInteger((long)totalParts);
		float elapsedTime = 0.0f;

		//If robot and soldier are still in place continue the for loop
		while (i < shots && isSoldierModelAttached && !isThisSoldierDead && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() ) 
		{
			aimGo.transform.LookAt (RobotsManager.instance.activeRobot.hitTargetGO.transform);
			Quaternion rot = aimGo.transform.rotation;
			Vector3 angles = rot.eulerAngles;
			Quaternion shotRot = Quaternion.Euler (angles.x + Random.Range (0,5), angles.y + Random.Range (0,5), angles.z);
			F3DFXController.instance.PlasmaGun (pos, shotRot, soldierModel.transform);
			yield return new WaitForSeconds (timePerBullet);
			i++;

			//Reduce health of the robot after every '0.5 seconds'
			elapsedTime+=timePerBullet;
			if(elapsedTime>=partTime)
			{
				elapsedTime = 0.0f;
				partsOver++;
				//till after the for loop is over subtract a part of the health after every 0.5 seconds
				if (partsOver < totalParts) {
					if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
						RobotsManager.instance.ReduceHealthOnAttack(partHealth);
					totalDamage-= partHealth;
				} 
				//After for loop is over subtract the rest of health (<0.5 seconds) AS A WHOLE
				else if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
				{
					RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
					totalDamage = 0;
				}
			}
		}

		//If anything is left to deduct then deduct that here!
		if(totalDamage>0 && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
		{
			RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
		}
		StopAttackAndPlayReloadAnimation ();
	}

	/// <summary>
	/// Same burst pattern; Attack starts the animation before this coroutine, so the first bullet
	/// comes after the clip has started.
	/// </summary>
	IEnumerator FirePlasmaMiniGun(Vector3 pos,Transform prnt)
	{
		int shots = SoldiersManager.SOLDIER_MALE_PLASMA_MINIGUN_SHOTS;
		float timePerBullet = animTime / shots;

		float partTime = 0.50f;
		int totalParts = (int)(animTime / partTime);
		int partsOver = 0;

		//Health = Damage per tap by the soldier
		BigInteger totalDamage = SoldiersManager.instance.soldiersList [(int)SoldiersManager.SOLDIER_ID.MALE_PLASMA_MINIGUN].GetCurrentTapDamageBigInteger ();
		BigInteger partHealth = totalDamage / new BigInteger((long)totalParts);
		int i = 0;
		float elapsedTime = 0.0f;

		//If robot and soldier are still in place continue the for loop
		while (i < shots && isSoldierModelAttached && !isThisSoldierDead && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() ) 
		{
			aimGo.transform.LookAt (RobotsManager.instance.activeRobot.hitTargetGO.transform);
			Vector3 angles = aimGo.transform.rotation.eulerAngles;
			Quaternion shotRot = Quaternion.Euler(angles.x+Random.Range (0,5),angles.y+Random.Range (0,5),angles.z);
            F3DFXController.instance.PlasmaMiniGun(pos,shotRot,soldierModel.transform);
			yield return new WaitForSeconds (timePerBullet);
			i++;

			//Reduce health of the robot after every '0.5 seconds'
			elapsedTime+=timePerBullet;
			if(elapsedTime>=partTime)
			{
				elapsedTime = 0.0f;
				partsOver++;
				//till after the for loop is over subtract a part of the health after every 0.5 seconds
				if (partsOver < totalParts) {
					if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
						RobotsManager.instance.ReduceHealthOnAttack(partHealth);
					totalDamage-= partHealth;
				} 
				//After for loop is over subtract the rest of health (<0.5 seconds) AS A WHOLE
				else if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
				{
					RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
					totalDamage = 0;
				}
			}
		}

		//If anything is left to deduct then deduct that here!
		if(totalDamage>0 && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
		{
			RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
		}
		StopAttackAndPlayReloadAnimation ();
	}

	/// <summary>
	/// Same burst pattern, but each grenade restarts the attack animation before waiting.
	/// </summary>
	IEnumerator FireGranadeLauncher(Vector3 pos,Transform prnt)
	{
		int i = 0;
		int shots = SoldiersManager.SOLDIER_MALE_GRANADE_LAUNCHER_SHOTS;
		float timePerBullet = animTime / shots;

		float partTime = 0.50f;
		int totalParts = (int)(animTime / partTime);
		int partsOver = 0;
		
		//Health = Damage per tap by the soldier
		BigInteger totalDamage = SoldiersManager.instance.soldiersList [(int)SoldiersManager.SOLDIER_ID.MALE_GRANADE_LAUNCHER].GetCurrentTapDamageBigInteger ();
		BigInteger partHealth = totalDamage / new BigInteger((long)totalParts);
		float elapsedTime = 0.0f;

		//If robot and soldier are still in place continue the for loop
		while (i < shots && isSoldierModelAttached && !isThisSoldierDead && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() ) 
		{
			aimGo.transform.LookAt (RobotsManager.instance.activeRobot.hitTargetGO.transform);
			Quaternion rot = aimGo.transform.rotation;
			Vector3 angles = rot.eulerAngles;
			Quaternion shotRot = Quaternion.Euler (angles.x + Random.Range (0,5), angles.y + Random.Range (0,5), angles.z);
			F3DFXController.instance.GranadeLauncher (pos, shotRot, prnt);
			// Restarting the clip per shot makes every grenade show a full firing motion.
			PlaySingleAttackAnimation ();
			yield return new WaitForSeconds (timePerBullet);
			i++;

			//Reduce health of the robot after every '0.5 seconds'
			elapsedTime+=timePerBullet;
			if(elapsedTime>=partTime)
			{
				elapsedTime = 0.0f;
				partsOver++;
				//till after the for loop is over subtract a part of the health after every 0.5 seconds
				if (partsOver < totalParts) {
					if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
						RobotsManager.instance.ReduceHealthOnAttack(partHealth);
					totalDamage-= partHealth;
				} 
				//After for loop is over subtract the rest of health (<0.5 seconds) AS A WHOLE
				else if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
				{
					RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
					totalDamage = 0;
				}
			}
		}

		//If anything is left to deduct then deduct that here!
		if(totalDamage>0 && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
		{
			RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
		}
		StopAttackAndPlayReloadAnimation ();
	}

	/// <summary>
	/// Same burst pattern; the parent transform passed in is the model, so the shots follow it.
	/// </summary>
	IEnumerator FireAssaultRifle(Vector3 pos,Transform prnt)
	{
		int i = 0;
		int shots = SoldiersManager.SOLDIER_MALE_ASSAULT_RIFLE_SHOTS;
		float timePerBullet = animTime / shots;


		float partTime = 0.50f;
		int totalParts = (int)(animTime / partTime);
		int partsOver = 0;

		//Health = Damage per tap by the soldier
		BigInteger totalDamage = SoldiersManager.instance.soldiersList [(int)SoldiersManager.SOLDIER_ID.MALE_ASSAULT_RIFLE].GetCurrentTapDamageBigInteger ();
		BigInteger partHealth = totalDamage / new BigInteger((long)totalParts);
		float elapsedTime = 0.0f;

		//If robot and soldier are still in place continue the for loop
		while (i < shots && isSoldierModelAttached && !isThisSoldierDead && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() ) 
		{
			aimGo.transform.LookAt (RobotsManager.instance.activeRobot.hitTargetGO.transform);
			Quaternion rot = aimGo.transform.rotation;
			Vector3 angles = rot.eulerAngles;
			Quaternion shotRot = Quaternion.Euler (angles.x + Random.Range (0,5), angles.y + Random.Range (0,5), angles.z);
			F3DFXController.instance.VulcanForAssaultRifle (pos, shotRot, prnt);
			yield return new WaitForSeconds (timePerBullet);
			i++;

			//Reduce health of the robot after every '0.5 seconds'
			elapsedTime+=timePerBullet;
			if(elapsedTime>=partTime)
			{
				elapsedTime = 0.0f;
				partsOver++;
				//till after the for loop is over subtract a part of the health after every 0.5 seconds
				if (partsOver < totalParts) {
					if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
						RobotsManager.instance.ReduceHealthOnAttack(partHealth);
					totalDamage-= partHealth;
				} 
				//After for loop is over subtract the rest of health (<0.5 seconds) AS A WHOLE
				else if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
				{
					RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
					totalDamage = 0;
				}
			}
		}

		//If anything is left to deduct then deduct that here!
		if(totalDamage>0 && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
		{
			RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
		}
		StopAttackAndPlayReloadAnimation ();
	}

	/// <summary>
	/// Same burst pattern with the minigun's shot count and effect.
	/// </summary>
	IEnumerator FireMiniGun(Vector3 pos ,Transform prnt)
	{
		int shots = SoldiersManager.SOLDIER_MALE_MINIGUN_SHOTS;
		float timePerBullet = animTime / shots;
		int i = 0;

		float partTime = 0.50f;
		int totalParts = (int)(animTime / partTime);
		int partsOver = 0;

		//Health = Damage per tap by the soldier
		BigInteger totalDamage = SoldiersManager.instance.soldiersList [(int)SoldiersManager.SOLDIER_ID.MALE_MINIGUN].GetCurrentTapDamageBigInteger ();
		BigInteger partHealth = totalDamage / new BigInteger((long)totalParts);
		float elapsedTime = 0.0f;

		//If robot and soldier are still in place continue the for loop
		while ( i < shots && isSoldierModelAttached && !isThisSoldierDead && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() ) 
		{
			aimGo.transform.LookAt (RobotsManager.instance.activeRobot.hitTargetGO.transform);
			Quaternion rot = aimGo.transform.rotation;
			Vector3 angles = rot.eulerAngles;
			Quaternion shotRot = Quaternion.Euler (angles.x + Random.Range (0,5), angles.y + Random.Range (0,5), angles.z);
			F3DFXController.instance.VulcanForMiniGun (pos, shotRot, prnt);
			yield return new WaitForSeconds (timePerBullet);
			i++;

			//Reduce health of the robot after every '0.5 seconds'
			elapsedTime+=timePerBullet;
			if(elapsedTime>=partTime)
			{
				elapsedTime = 0.0f;
				partsOver++;
				//till after the for loop is over subtract a part of the health after every 0.5 seconds
				if (partsOver < totalParts) {
					if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
						RobotsManager.instance.ReduceHealthOnAttack(partHealth);
					totalDamage-= partHealth;
				} 
				//After for loop is over subtract the rest of health (<0.5 seconds) AS A WHOLE
				else if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
				{
					RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
					totalDamage = 0;
				}
			}
		}

		//If anything is left to deduct then deduct that here!
		if(totalDamage>0 && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
		{
			RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
		}
		StopAttackAndPlayReloadAnimation ();
	}

	/// <summary>
	/// Same burst pattern with the machine gun's shot count and effect.
	/// </summary>
	IEnumerator FireMachineGun(Vector3 pos ,Transform prnt)
	{
		int shots = SoldiersManager.SOLDIER_MALE_MACHINE_GUN_SHOTS;
		float timePerBullet = animTime / shots;
		int i = 0;

		float partTime = 0.50f;
		int totalParts = (int)(animTime / partTime);
		int partsOver = 0;

		//Health = Damage per tap by the soldier
		BigInteger totalDamage = SoldiersManager.instance.soldiersList [(int)SoldiersManager.SOLDIER_ID.MALE_MACHINE_GUN].GetCurrentTapDamageBigInteger ();
		BigInteger partHealth = totalDamage / new BigInteger((long)totalParts);
		float elapsedTime = 0.0f;

		//If robot and soldier are still in place continue the for loop
		while (  i < shots && isSoldierModelAttached && !isThisSoldierDead && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() ) 
		{
			aimGo.transform.LookAt (RobotsManager.instance.activeRobot.hitTargetGO.transform);
			Quaternion rot = aimGo.transform.rotation;
			Vector3 angles = rot.eulerAngles;
			Quaternion shotRot = Quaternion.Euler (angles.x + Random.Range (0,5), angles.y + Random.Range (0,5), angles.z);
			F3DFXController.instance.VulcanForMachineGun (pos, shotRot, prnt);
			yield return new WaitForSeconds (timePerBullet);
			i++;

			//Reduce health of the robot after every '0.5 seconds'
			elapsedTime+=timePerBullet;
			if(elapsedTime>=partTime)
			{
				elapsedTime = 0.0f;
				partsOver++;
				//till after the for loop is over subtract a part of the health after every 0.5 seconds
				if (partsOver < totalParts) {
					if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
						RobotsManager.instance.ReduceHealthOnAttack(partHealth);
					totalDamage-= partHealth;
				} 
				//After for loop is over subtract the rest of health (<0.5 seconds) AS A WHOLE
				else if(RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
				{
					RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
					totalDamage = 0;
				}
			}
		}

		//If anything is left to deduct then deduct that here!
		if(totalDamage>0 && RobotsManager.instance.activeRobot.GetIsRobotAttached() && !RobotsManager.instance.activeRobot.IsDyingOrAppearing() )
		{
			RobotsManager.instance.ReduceHealthOnAttack (totalDamage);
		}
		StopAttackAndPlayReloadAnimation ();
	}
	#endregion

	#region UNITY_FUNCTIONS

	void Awake()
	{
		// All PlayerPrefs keys used by the health, death, level, cost and damage getters are built
		// here, so none of those getters may run before Awake.
		IS_THIS_DEAD_STR = "IsThisSoldierDead" + GetId ();
		SOLDIER_HEALTH_STR = "HEALTH_" + GetId ();
		elapsedTime = 0;
		animation = null;
		// Creates a new empty scene object that serves only as the aiming pivot for this soldier.
		aimGo = new GameObject ();
		SOLDIER_COST = "SoldierCost" + GetId ();
		CURRENT_LEVEL_COST_PLUS_ID = "CURRENT_LEVEL_COST" + GetId ();
		SOLDIER_DAMAGE_PLUS_ID = "SOLDIER_DAMAGE" + GetId ();
		SOLDIER_LEVEL_PLUS_ID = "SOLDIER_LEVEL_" + GetId ();
	}

	public BigInteger GetCurrentTapDamageBigInteger()
	{
		// While the sentinel is set and nothing is saved, the initial damage string is parsed
		// fresh on every call and not cached; Start then saves it through SetCurrentTapDamage.
		if (currentTapDamage_BigInteger < 0) {
			if (!PlayerPrefs.HasKey (SOLDIER_DAMAGE_PLUS_ID))
				return new BigInteger (initialDamage);
			currentTapDamage_BigInteger = new BigInteger (PlayerPrefs.GetString (SOLDIER_DAMAGE_PLUS_ID, "1"));
			currentTapDamage_String = GeneralManager.instance.ConvertBigIntegerToString(currentTapDamage_BigInteger);
			// Per-shot damage is tap damage divided by the shot count with integer division; for
			// example, 100 over 8 shots gives 12.
			currentDamagePerShot_BigInteger = currentTapDamage_BigInteger / new BigInteger ((long)(SoldiersManager.instance.GetNumOfShots (GetId ())));
		}
		return currentTapDamage_BigInteger;
	}

	/// <summary>
	/// Sets the cache, the display string and the saved entry together, then recomputes DPS so
	/// GetNextLevelDamageValue and the manager totals see the new value.
	/// </summary>
	public void SetCurrentTapDamage(BigInteger total)
	{
		currentTapDamage_BigInteger = total;
		currentTapDamage_String = GeneralManager.instance.ConvertBigIntegerToString(currentTapDamage_BigInteger);
		PlayerPrefs.SetString (SOLDIER_DAMAGE_PLUS_ID, currentTapDamage_BigInteger.ToString ());
		CalculateDPS ();
	}

	void Start()
	{
		// Start runs after every Awake, so SoldiersManager can supply the id string for this key.
		ID_PLUS_TIME_PER_ATTACK = SoldiersManager.instance.GetSoldierIdString (UniqueId) + "TIME_PER_ATTACK";
		// On a first run this saves the initial damage and fills the DPS fields; later it reloads
		// and rewrites the saved value.
		SetCurrentTapDamage (GetCurrentTapDamageBigInteger ());
		SoldiersManager.instance.CalculateSoldiersTotalDPS ();
		upgradeArrowPos = SoldiersManager.instance.GetSoldierUpgradeArrowPos (GetId ());
	}

	public void StopAndPlayReloadAnimation()
	{
		// Restarts Reload only when it is not already playing, so repeated calls don't rewind it.
		if (hasReloadAnimation && animation.IsPlaying ("Reload") == false) {
			animation.Stop ();
			animation.Play ("Reload");
		}
	}

	/// <summary>
	/// Attack timer, reset in Awake and after each attack; it only advances while a live model is
	/// attached.
	/// </summary>
	float elapsedTime;
	/// <summary>
	/// Frame counter that throttles the upgrade-arrow check.
	/// </summary>
	int cnt =0;
	float newIdleTime;
	void Update()
	{
		if (isSoldierModelAttached && !isThisSoldierDead) {
			newIdleTime = idleTime;
			elapsedTime += Time.deltaTime;
			// Fires once per TIME_PER_ATTACK, since idleTime plus animationTimeDuration adds back
			// to the period; with period 2.0 the timer resets after about 2 s.
			if (elapsedTime >= newIdleTime+animationTimeDuration) {
				elapsedTime = 0;
				Attack ();
			}
			// The check passes once cnt exceeds 20; after the first check at the 22nd frame it
			// repeats every 20 frames.
			if (cnt > 20) 
			{
				cnt = 0;
				// At level 1000 and above the arrow is always hidden; below that it shows only
				// when total iron covers the next upgrade cost.
				if (GetCurrentLevel () < 1000) {
					if (GetNextLevelUpgradeCost () <= GeneralManager.instance.GetTotalIronBigInteger ()) {
						SlotManager.instance.slotList [(int)attachedSlotId].greenArrow.transform.localPosition = upgradeArrowPos;
						SlotManager.instance.slotList [(int)attachedSlotId].greenArrow.SetActive (true);
					} else {
						SlotManager.instance.slotList [(int)attachedSlotId].greenArrow.SetActive (false);
					}
				} else {
					SlotManager.instance.slotList [(int)attachedSlotId].greenArrow.SetActive (false);
				}
			}
			cnt++;
		}
	}

	#endregion
}
