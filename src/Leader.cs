/*
 * Holds the leader's tap damage, level and upgrade price, built from the LeaderData XML that
 * GeneralManager loaded and from values saved in PlayerPrefs. Awake must run before the other
 * members are used: it sets the static instance, loads the saved damage and rebuilds the next
 * cost. UpgradeLeader charges that cost in iron, multiplies damage by the current level's D and
 * cost by its C, then raises and saves the level and damage.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;
using IronGiant;

public class Leader : MonoBehaviour {

	public static Leader instance = null;

	public GameObject highlight;
	// Carries SoldierUpgradeEffect, which hides it again
	public GameObject upgradeEffect;

	private int currentLevel = -1;
	private BigInteger currentTapDamage;
	private BigInteger nextLevelUpgradeCost;
	private int criticalDamageFactor;
	private XmlNode leaderData;

	void Awake()
	{
		instance = this;
		leaderData = GeneralManager.instance.xmlLeaderData.SelectSingleNode ("LeaderData");
		criticalDamageFactor = int.Parse (leaderData.SelectSingleNode ("CriticalDamageFactor").InnerText);
		// A saved TAP_DAMAGE, written by UpgradeLeader as decimal digits, takes precedence;
		// BaseDamage counts only before the first upgrade.
		currentTapDamage = new BigInteger (PlayerPrefs.GetString ("TAP_DAMAGE", leaderData.SelectSingleNode ("BaseDamage").InnerText));
		// The cost of the next level is BaseCost raised by the C of every level already bought
		nextLevelUpgradeCost = new BigInteger (leaderData.SelectSingleNode ("BaseCost").InnerText);
		// At saved level 3 the loop runs for levels 1 and 2, giving BaseCost × C1 × C2, the value
		// UpgradeLeader reached when those levels were bought; at level 1 it does not run.
		for (int level = 1; level < GetCurrentLevel (); level++)
		{
			nextLevelUpgradeCost = GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger (nextLevelUpgradeCost, GetMultiplier (level, "C"));
		}
	}

	// C (cost) or D (damage) multiplier of node L<level>; levels past 40 use L40
	float GetMultiplier(int level, string letter)
	{
		if (level >= 40)
		{
			level = 40;
		}
		return float.Parse (leaderData.SelectSingleNode ("L" + level.ToString ()).SelectSingleNode (letter).InnerText, CultureInfo.InvariantCulture);
	}

	public int GetCurrentLevel()
	{
		// currentLevel starts at -1, so the first call reads LEADER_LEVEL (1 when absent), and
		// later calls use the cached value that UpgradeLeader keeps in step with the save.
		if (currentLevel < 1)
		{
			currentLevel = PlayerPrefs.GetInt ("LEADER_LEVEL", 1);
		}
		return currentLevel;
	}

	public BigInteger GetCurrentTapDamageBigInteger()
	{
		return currentTapDamage;
	}

	// Plain decimal digits
	public string GetCurrentTapDamageString()
	{
		return currentTapDamage.ToString ();
	}

	public BigInteger GetNextLevelDamageValue()
	{
		return GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger (currentTapDamage, GetMultiplier (GetCurrentLevel (), "D"));
	}

	public BigInteger GetNextLevelUpgradeCost()
	{
		return nextLevelUpgradeCost;
	}

	// Percent added to the tap damage on a critical hit
	public int GetCriticalDamageFactor()
	{
		return criticalDamageFactor;
	}

	// Pays for the next level, then raises level, tap damage and the next cost
	public void UpgradeLeader()
	{
		GeneralManager.instance.SubtractFromTotalIron (nextLevelUpgradeCost);
		// Damage and cost both use the level before the increment below; moving the increment up
		// would apply the next level's D and C instead.
		currentTapDamage = GetNextLevelDamageValue ();
		nextLevelUpgradeCost = GeneralManager.instance.Multiply_BigIntergerAndFloat_ReturnBigInteger (nextLevelUpgradeCost, GetMultiplier (GetCurrentLevel (), "C"));
		currentLevel = GetCurrentLevel () + 1;
		PlayerPrefs.SetInt ("LEADER_LEVEL", currentLevel);
		PlayerPrefs.SetString ("TAP_DAMAGE", currentTapDamage.ToString ());
	}

	public void ShowUpgradeEffect()
	{
		upgradeEffect.SetActive (false);
		upgradeEffect.SetActive (true);
	}

	public void HighlightSlot()
	{
		highlight.SetActive (true);
	}

	public void UnHighlightSlot()
	{
		highlight.SetActive (false);
	}

	public void Attack(bool isCritical)
	{
		if (isCritical)
			iTween.PunchScale (gameObject, new Vector3 (0.3f, 0.3f, 0.3f), 0.3f);
		else
			iTween.PunchScale (gameObject, new Vector3 (0.1f, 0.1f, 0.1f), 0.2f);
	}

	public void PlayReloadAnimation()
	{
		iTween.PunchRotation (gameObject, new Vector3 (0f, 0f, 15f), 0.5f);
	}

	public void Shake()
	{
		iTween.ShakePosition (gameObject, new Vector3 (0.1f, 0.1f, 0f), 0.5f);
	}
}
