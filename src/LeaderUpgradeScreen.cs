/*
 * Fills the ability upgrade panel with text and lock overlays for five abilities. Start reads each
 * ability's description from XML documents held by GeneralManager, and UpdateValues, run on every
 * enable, reads the ability singletons and Player.instance to set levels, stats, next-level costs
 * and "Unlocks at level" overlays. HighLightAbility clears all highlights and then turns on the
 * one for a page index. The cancel handler plays the click sound and slides the panel out through
 * PanelMoveInMoveOutAnimation.
 */
using UnityEngine;
using System.Xml;
using UnityEngine.UI;
using IronGiant;

public class LeaderUpgradeScreen : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so if more than one of these exists, the last one to wake is the one
	/// referenced.
	/// </summary>
	public static LeaderUpgradeScreen instance = null;

	/// <summary>
	/// UpdateValues fills the FastForward Text pairs with values from Ability_SpaceRidge.
	/// </summary>
	public Text abilityFastForward_val1_Title;
	public Text abilityFastForward_val1_Val;

	public Text abilityFastForward_val2_Title;
	public Text abilityFastForward_val2_Val;

	public Text abilityChocolate_val1_Title;
	public Text abilityChocolate_val1_Val;
	
	public Text abilityChocolate_val2_Title;
	public Text abilityChocolate_val2_Val;
	
	public Text abilityArtillary_val1_Title;
	public Text abilityArtillary_val1_Val;

	public Text abilityArtillary_val2_Title;
	public Text abilityArtillary_val2_Val;

	public Text abilityEMP_val1_Title;
	public Text abilityEMP_val1_Val;
	
	public Text abilityEMP_val2_Title;
	public Text abilityEMP_val2_Val;

	public Text abilityGodMode_val1_Title;
	public Text abilityGodMode_val1_Val;

	public Text abilityGodMode_val2_Title;
	public Text abilityGodMode_val2_Val;

	/// <summary>
	/// level_FastForward shows Ability_SpaceRidge's current level, and level_EMPBolt is always
	/// given the literal "1".
	/// </summary>
	public Text level_FastForward;
	public Text level_Chocolate;
	public Text level_Artillary;
	public Text level_EMPBolt;
	public Text level_GodMode;
	
	public Text nextLevelCost_SpaceRidge;
	public Text nextLevelCost_Chocolate;
	public Text nextLevelCost_Artillary;
	public Text nextLevelCost_EMPBolt;
	public Text nextLevelCost_GodMode;
	
	/// <summary>
	/// Each overlay is active only while the player level is below that ability's unlock level.
	/// </summary>
	public GameObject unlocksAtImage_SpaceRidge;
	public GameObject unlocksAtImage_Chocolate;
	public GameObject unlocksAtImage_Artillary;
	public GameObject unlocksAtImage_EMPBolt;
	public GameObject unlocksAtImage_GodMode;

	public Text unlocksAt_Text_SpaceRidge;
	public Text unlocksAt_Text_Chocolate;
	public Text unlocksAt_Text_Artillary;
	public Text unlocksAt_Text_EMPBolt;
	public Text unlocksAt_Text_GodMode;

	public Text des_SpaceRidge;
	public Text des_Chocolate;
	public Text des_Artillary;
	public Text des_EMPBolt;
	public Text des_GodMode;
	
	/// <summary>
	/// HighLightAbility maps page 0 to GoldRush, 1 to Artillary, 2 to EMP, 3 to SpaceRidge and 4 to
	/// GodMode.
	/// </summary>
	public GameObject abilityGoldRushHighLight;
	public GameObject abilityArtillaryHighLight;
	public GameObject abilityEMPHighLight;
	public GameObject abilitySpaceRidgeHighLight;
	public GameObject abilityGodModeHighLight;
	
	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		// SelectSingleNode returns null when a node is absent, so a missing root or Des node
		// throws NullReferenceException when InnerText is read.
		XmlNode nodeSpaceRidge = GeneralManager.instance.xmlAbilitySpaceRidge.SelectSingleNode("AbilitySpaceRidge");
		des_SpaceRidge.text = nodeSpaceRidge.SelectSingleNode("Des").InnerText;
		
		XmlNode nodeChocolate = GeneralManager.instance.xmlAbilityChocolate.SelectSingleNode("AbilityChocolate");
		des_Chocolate.text = nodeChocolate.SelectSingleNode("Des").InnerText;

		XmlNode nodeArtillary = GeneralManager.instance.xmlAbilityArtillary.SelectSingleNode("AbilityArtillary");
		des_Artillary.text = nodeArtillary.SelectSingleNode("Des").InnerText;
		
		// The EMP description comes from EMPBolt_Des under MainData in the general xmlDoc, not
		// from an ability document of its own.
		XmlNode node = GeneralManager.instance.xmlDoc.SelectSingleNode("MainData");
		des_EMPBolt.text = node.SelectSingleNode("EMPBolt_Des").InnerText;

		XmlNode nodeGodMode = GeneralManager.instance.xmlAbilityGodMode.SelectSingleNode("Ability_GodMode");
		des_GodMode.text = nodeGodMode.SelectSingleNode("Des").InnerText;
	}
	
	public void UnHighLightAbility()
	{
		abilityGoldRushHighLight.SetActive(false);
		abilityArtillaryHighLight.SetActive(false);
		abilityEMPHighLight.SetActive(false);
		abilitySpaceRidgeHighLight.SetActive(false);
		abilityGodModeHighLight.SetActive(false);
	}
	
	public void HighLightAbility(int currPage)
	{
		// Clearing first leaves at most one highlight on, and a page outside 0 to 4 leaves none
		// on.
		UnHighLightAbility();
		switch(currPage)
		{
		case 0:
			abilityGoldRushHighLight.SetActive(true);
			break;
		case 1:
			abilityArtillaryHighLight.SetActive(true);
			break;
		case 2:
			abilityEMPHighLight.SetActive(true);
			break;
		case 3:
			abilitySpaceRidgeHighLight.SetActive(true);
			break;
		case 4:
			abilityGodModeHighLight.SetActive(true);
			break;
		}
	}

	public void LeaderUpgradeMenuCancelPressed()
	{
		SoundManager.instance.PlayButtonClickSFX();
		// This needs a PanelMoveInMoveOutAnimation on this same GameObject, or GetComponent
		// returns null and the call throws.
		gameObject.GetComponent<PanelMoveInMoveOutAnimation>().PanelMoveOut();
	}

	public void UpdateValues()
	{
		// The check uses >=, so with player level 5 and unlock level 5 the overlay is hidden, and
		// with level 4 it shows "Unlocks at level 5". The text is only rewritten while the ability
		// is locked.
		if(Player.instance.GetPlayerLevel() >= Ability_SpaceRidge.instance.GetUnlockLevel())
		{
			unlocksAtImage_SpaceRidge.SetActive(false);
		}
		else
		{
			unlocksAt_Text_SpaceRidge.text = "Unlocks at level "+Ability_SpaceRidge.instance.GetUnlockLevel();
			unlocksAtImage_SpaceRidge.SetActive(true);
		}

		if(Player.instance.GetPlayerLevel() >= Ability_Chocolate.instance.GetUnlockLevel())
		{
			unlocksAtImage_Chocolate.SetActive(false);
		}
		else
		{
			unlocksAt_Text_Chocolate.text = "Unlocks at level "+Ability_Chocolate.instance.GetUnlockLevel();
			unlocksAtImage_Chocolate.SetActive(true);
		}

		if(Player.instance.GetPlayerLevel() >= Ability_ArtillaryStrike.instance.GetUnlockLevel())
		{
			unlocksAtImage_Artillary.SetActive(false);
		}
		else
		{
			unlocksAt_Text_Artillary.text = "Unlocks at level "+Ability_ArtillaryStrike.instance.GetUnlockLevel();
			unlocksAtImage_Artillary.SetActive(true);
		}


		if(Player.instance.GetPlayerLevel() >= Ability_EMPBolt.instance.GetUnlockLevel())
		{
			unlocksAtImage_EMPBolt.SetActive(false);
		}
		else
		{
			unlocksAt_Text_EMPBolt.text = "Unlocks at level "+Ability_EMPBolt.instance.GetUnlockLevel();
			unlocksAtImage_EMPBolt.SetActive(true);
		}
		
		if(Player.instance.GetPlayerLevel() >= Ability_GodMode.instance.GetUnlockLevel())
		{
			unlocksAtImage_GodMode.SetActive(false);
		}
		else
		{
			unlocksAt_Text_GodMode.text = "Unlocks at level "+Ability_GodMode.instance.GetUnlockLevel();
			unlocksAtImage_GodMode.SetActive(true);
		}

		level_FastForward.text = Ability_SpaceRidge.instance.GetCurrentLevel().ToString();
		level_Chocolate.text = Ability_Chocolate.instance.GetCurrentLevel().ToString();
		level_Artillary.text = Ability_ArtillaryStrike.instance.GetCurrentLevel().ToString();
		level_EMPBolt.text = "1";
		level_GodMode.text = Ability_GodMode.instance.GetCurrentLevel().ToString();

		abilityFastForward_val1_Title.text = "Bosses";
		// The boss count uses the current level, but the duration on the next line uses the next
		// level.
		abilityFastForward_val1_Val.text = Ability_SpaceRidge.instance.GetCurrentLevelBossSpawnCount().ToString();
		
		abilityFastForward_val2_Title.text = "Duration";
		abilityFastForward_val2_Val.text = Ability_SpaceRidge.instance.GetNextLevelAbilityDuration().ToString()+" Sec";


		abilityArtillary_val1_Title.text = "Duration";
		// Artillary shows its next-level duration with a "+" prefix, e.g. "+5 Sec".
		abilityArtillary_val1_Val.text = "+"+Ability_ArtillaryStrike.instance.GetNextLevelDuration().ToString()+" Sec";

		// The unused second rows for Artillary and EMP are set to empty strings so they show
		// nothing.
		abilityArtillary_val2_Title.text = "";
		abilityArtillary_val2_Val.text = "";
		

		abilityEMP_val1_Title.text = "Cost";
		// BigInteger values go through GeneralManager.ConvertBigIntegerToString. EMP shows its
		// current cost here, and this method never writes nextLevelCost_EMPBolt.
		abilityEMP_val1_Val.text = GeneralManager.instance.ConvertBigIntegerToString(Ability_EMPBolt.instance.GetCurrentCost());

		abilityEMP_val2_Title.text = "";
		abilityEMP_val2_Val.text = "";

		abilityGodMode_val1_Title.text = "Duration";
		abilityGodMode_val1_Val.text = Ability_GodMode.instance.GetDuration()+" Sec";


		abilityGodMode_val2_Title.text = "Damage Bonus";
		abilityGodMode_val2_Val.text = GeneralManager.instance.ConvertBigIntegerToString(Ability_GodMode.instance.GetCurrentTapDamagePercentIncrement())+"%";

		abilityChocolate_val1_Title.text = "Duration";
		// The Chocolate duration is fixed text, and only its gold percent comes from the ability.
		abilityChocolate_val1_Val.text = "30 Sec";

		abilityChocolate_val2_Title.text = "Gold Percent";
		abilityChocolate_val2_Val.text = Ability_Chocolate.instance.GetCurrentBonusPercent().ToString()+"%";
		
		nextLevelCost_SpaceRidge.text = GeneralManager.instance.ConvertBigIntegerToString(Ability_SpaceRidge.instance.GetNextLevelCost());
		nextLevelCost_Artillary.text = GeneralManager.instance.ConvertBigIntegerToString(Ability_ArtillaryStrike.instance.GetNextLevelCost());
		// Chocolate shows its current-level upgrade cost, while GodMode, SpaceRidge and Artillary
		// show next-level costs.
		nextLevelCost_Chocolate.text = GeneralManager.instance.ConvertBigIntegerToString(Ability_Chocolate.instance.GetCurrentLevelUpgradeCost());
		nextLevelCost_GodMode.text = GeneralManager.instance.ConvertBigIntegerToString(Ability_GodMode.instance.GetNextLevelUpgradeCost());
	}
	
	void OnEnable()
	{
		// In Unity the first OnEnable runs before Start, so Player.instance and every ability
		// singleton must already exist when this panel is first enabled.
		UpdateValues();
	}

	void Update ()
	{
	
	}
}
