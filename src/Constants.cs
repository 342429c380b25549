/*
 * Holds string constants shared across the game: upper-case key names, mixed-case names and text
 * shown to the player. The class derives from MonoBehaviour, but its Start and Update are empty.
 * Its const members are read as Constants.NAME without any instance.
 */
using UnityEngine;

public class Constants : MonoBehaviour {
	/// <summary>
	/// Most constants carry their own name as their value, but not all of them, so compare the
	/// value rather than the name when matching strings.
	/// </summary>
	public const string CURRENT_LEVEL_COST = "CURRENT_LEVEL_COST";
	public const string SOLDIER_DAMAGE = "SOLDIER_DAMAGE";
	/// <summary>
	/// The value carries a suffix that the name lacks, so any code comparing against it sees the
	/// suffixed string.
	/// </summary>
	public const string XMLS_SAVED = "XMLS_SAVED_1";
	/// <summary>
	/// ATTACK through ATTACK_START hold mixed-case names, unlike the upper-case keys around them.
	/// </summary>
	public const string ATTACK = "Attack";
	public const string RELOAD = "Reload";
	public const string ATTACK_END = "AttackEnd";
	public const string ATTACK_START = "AttackStart";
	/// <summary>
	/// The trailing underscore is part of the value, so anything appended to it follows directly
	/// after that separator.
	/// </summary>
	public const string SOLDIER_LEVEL = "SOLDIER_LEVEL_";
	public const string SOLDIERS_DATA = "SoldiersData";
	/// <summary>
	/// Follows Unity's shader property naming with a leading underscore, as used for a Material's
	/// color property.
	/// </summary>
	public const string COLOR = "_Color";
	public const string LETTER_C = "C";
	public const string LETTER_D = "D";
	public const string LETTER_S = "S";
	public const string LETTER_L = "L";
	/// <summary>
	/// Ends in an underscore, like the other prefix-style values in this class.
	/// </summary>
	public const string VAL = "Val_";
	public const string DI = "DI";
	public const string INDEX_OF_BOSS_HEALTH_MULTIPLIERS = "INDEX_OF_BOSS_HEALTH_MULTIPLIERS";
	// Artillary
	public const string IS_COOLING_DOWN_ARTILLARY = "IS_COOLING_DOWN_ARTILLARY";
	/// <summary>
	/// Each ability group pairs an IS_COOLING_DOWN_ key with an UNLOCK_TIME_ key. The artillary,
	/// chocolate, EMP, god mode and space ridge groups all follow this pattern.
	/// </summary>
	public const string UNLOCK_TIME_ARTILLARY = "UNLOCK_TIME_ARTILLARY";
	public const string ABILITY_ARTILLARY = "AbilityArtillary";
	public const string ABILITY_ARTILLARY_LEVEL = "ABILITY_ARTILLARY_LEVEL";
	/// <summary>
	/// ABILITY_LEVEL is a mixed-case prefix, while ABILITY_ARTILLARY_LEVEL above is a separate full
	/// key, so the two values never produce the same string.
	/// </summary>
	public const string ABILITY_LEVEL = "AbilityLevel_";
	/// <summary>
	/// Player-facing text sits among the keys; changing its wording changes the message wherever it
	/// is shown.
	/// </summary>
	public const string NO_ENOUGH_COINS = "No Enough Coins";

	// Chocolate
	public const string MAIN_DATA = "MainData";
	public const string CHOCOLATE_CURRENT_BONUS_PERCENT = "CHOCOLATE_CURRENT_BONUS_PERCENT";
	public const string CHOCOLATE_CURRENT_LEVEL_UPGRADE_COST = "CHOCOLATE_CURRENT_LEVEL_UPGRADE_COST";
	public const string IS_COOLING_DOWN_CHOCOLATE = "IS_COOLING_DOWN_CHOCOLATE";
	public const string UNLOCK_TIME_CHOCOLATE = "UNLOCK_TIME_CHOCOLATE";
	public const string CHOCOLATE_COUNT = "CHOCOLATE_COUNT";
	public const string ABILITY_CHOCOLATE_LEVEL = "ABILITY_CHOCOLATE_LEVEL";
	public const string NO_MORE_CHOCOLATES = "No More Chocolates";
	public const string ABILITY_CHOCOLATE = "AbilityChocolate";

	// EmpBolt
	public const string IS_COOLING_DOWN_EMP = "IS_COOLING_DOWN_EMP";
	public const string UNLOCK_TIME_EMP = "UNLOCK_TIME_EMP";

	// Godmode
	public const string IS_COOLING_DOWN_GODMODE = "IS_COOLING_DOWN_GODMODE";
	public const string UNLOCK_TIME_GODMODE = "UNLOCK_TIME_GODMODE";
	public const string ABILITY_GODMODE = "Ability_GodMode";

	/// <summary>
	/// ABILITY_EMPBOLT and ABILITY_GOD_MODE_COST sit outside their commented groups, so the group
	/// comments here are only loose labels.
	/// </summary>
	public const string ABILITY_EMPBOLT = "AbilityEMPBolt";
	public const string ABILITY_GOD_MODE_COST = "ABILITY_GOD_MODE_COST";

	public const string LEVEL = "Level_";
	public const string UPGRADE_COST_PERCENT_INCREMENT = "UpgradeCostPercent";
	public const string CRITICAL_DAMAGE_PERCENT_INCREMENT = "CriticalDamage_PercentIncrement";
	public const string TAP_DAMAGE_PERCENT_INCREMENT = "TapDamage_PercentIncrement";
	public const string COUNT_FOR_ACHIEVEMENTS_ICON = "COUNT_FOR_ACHIEVEMENTS_ICON";

	// SpaceRidge
	public const string SPACERIDGE_CURRENT_DURATION = "SPACERIDGE_CURRENT_DURATION";
	public const string SPACERIDGE_CURRENT_COST = "SPACERIDGE_CURRENT_COST";
	/// <summary>
	/// These two constants name the EMP bolt but are listed under the SpaceRidge label.
	/// </summary>
	public const string EMPBOLT_CURRENT_COST = "EMPBOLT_CURRENT_COST";
	public const string EMPBOLT_COOLDOWN_TIME = "EMPBOLT_COOLDOWN_TIME";
	public const string SPACERIDGE_CURRENT_BOSSCOUNT = "SPACERIDGE_CURRENT_BOSSCOUNT";
	public const string UNLOCK_TIME_SPACERIDGE = "UNLOCK_TIME_SPACERIDGE";
	public const string IS_COOLING_DOWN_SPACERIDGE = "IS_COOLING_DOWN_SPACERIDGE";
	public const string BASE_BOSS_COUNT = "BaseBossCount";
	public const string BASE_COST = "BaseCost";
	public const string ABILITY_SPACE_RIDGE = "AbilitySpaceRidge";
	public const string ABILITY_SPACERIDGE_LEVEL = "ABILITY_SPACERIDGE_LEVEL";
	// Abilities ends

	// Stats
	public const string TOTAL_TAP_COUNTER = "TOTAL_TAP_COUNTER";
	public const string TOTAL_CHOCOLATES_USED = "TOTAL_CHOCOLATES_USED";
	public const string TOTAL_MEGA_BOSS_KILLED = "TOTAL_MEGA_BOSS_KILLED";
	public const string TOTAL_ROBOTS_KILLED = "TOTAL_ROBOTS_KILLED";
	public const string SOLDIERS_UPGRADE_COUNT = "SOLDIERS_UPGRADE_COUNT";

	/// <summary>
	/// The value differs from the name in both word order and case.
	/// </summary>
	public const string BOOST_3HRS_END_TIME = "Hrs3Boost_EndTime";
	public const string LAST_GAME_TIME = "LAST_GAME_TIME";
	public const string NUM_OF_MINS_ELAPSED = "NUM_OF_MINS_ELAPSED";
	/// <summary>
	/// This is a message string, not a key.
	/// </summary>
	public const string DURATION_IS_INCREASED_BY_3_HOURS = "Duration increased by 3 hours.";

	public const string IS_DRONE_ACTIVATED = "isDroneActivated";
	// Drone 
	public const string EXIT = "Exit";
	public const string OPEN = "Open";
	public const string ENTER = "Enter";
	public const string MOVE1 = "Move1";
	public const string MOVE2 = "Move2";
	public const string MOVE3 = "Move3";
	//FTUE
	// First Tutorial Section
	public const string FTUE_TAP_TO_ATTACK = "FTUE_TAP_TO_ATTACK";
	// ends

	// sec ftue messages
	public const string IS_DISMISS_BUTTON_FTUE_MESSAGE_SHOWN = "IsDismissButtonFTUEMessageShown";
	// Hire
	public const string UNLOCKED_SOLDIER_COUNT_FTUE = "UNLOCKED_SOLDIER_COUNT_FTUE";
	// Upgrade
	public const string IS_UPGRADE_BUTTON_FOR_LEADER_ARROW_SHOWN = "IsUpgradeButtonForLeaderArrowShown";
	/// <summary>
	/// The IS_ keys in this block have mixed-case values, unlike most of the IS_ keys elsewhere.
	/// </summary>
	public const string IS_HIRE_BUTTON_ARROW_SHOWN = "IsHireButtonArrowShown";
	public const string IS_DISMISS_BUTTON_ARROW_SHOWN = "IsDismissButtonArrowShown";
	// ftue ends

	// Day7Rewards 
	public const string REWARD_AMOUNT_DAY0 = "REWARD_AMOUNT_DAY0";
	public const string REWARD_AMOUNT_DAY1 = "REWARD_AMOUNT_DAY1";
	public const string REWARD_AMOUNT_DAY2 = "REWARD_AMOUNT_DAY2";
	public const string REWARD_AMOUNT_DAY3 = "REWARD_AMOUNT_DAY3";
	public const string REWARD_AMOUNT_DAY4 = "REWARD_AMOUNT_DAY4";
	public const string REWARD_AMOUNT_DAY5 = "REWARD_AMOUNT_DAY5";
	public const string REWARD_AMOUNT_DAY6 = "REWARD_AMOUNT_DAY6";
	// Day7Rewards End

	// Ability stuff
	public const string COOL_DOWN_DURATION = "CoolDownDuration";
	public const string ABILITY_ACTIVE_TIME = "AbilityActiveTime";
	/// <summary>
	/// Display text, and the one constant that holds the game title.
	/// </summary>
	public const string GAME_TITLE = "Iron Giants";
	public const string TICKER = "Ticker";
	public const string TOTAL_COINS = "TOTAL_COINS";

	public const string LETTER_K = "K";
	public const string LETTER_B = "B";
	public const string LETTER_M = "M";
	public const string LETTER_T = "T";
	public const string LETTER_BK = "BK";
	/// <summary>
	/// AA to ZZ form 26 constants, each a doubled lowercase letter, in alphabetical order.
	/// </summary>
	public const string AA = "aa";
	public const string BB = "bb";
	public const string CC = "cc";
	public const string DD = "dd";
	public const string EE = "ee";
	public const string FF = "ff";
	public const string GG = "gg";
	public const string HH = "hh";
	public const string II = "ii";
	public const string JJ = "jj";
	public const string KK = "kk";
	public const string LL = "ll";
	public const string MM = "mm";
	public const string NN = "nn";
	public const string OO = "oo";
	public const string PP = "pp";
	public const string QQ = "qq";
	public const string RR = "rr";
	public const string SS = "ss";
	public const string TT = "tt";
	public const string UU = "uu";
	public const string VV = "vv";
	public const string WW = "ww";
	public const string XX = "xx";
	public const string YY = "yy";
	public const string ZZ = "zz";
	// Sound Stuf
	public const string ENABLE_SFX = "ENABLE_SFX";
	public const string ENABLE_MUSIC = "ENABLE_MUSIC";

	// UserProfile
	public const string PLAYER_NAME = "PLAYER_NAME";
	public const string SAVED_PROFILE_POP_UP_SHOWN = "SAVED_PROFILE_POP_UP_SHOWN";
	public const string IS_THIS_GPGS_SIGNIN_ONLAUNCH = "IS_THIS_GPGS_SIGNIN_ONLAUNCH";


	/// <summary>
	/// Player-facing message only; nothing here grants the reward it names.
	/// </summary>
	public const string ONE_CHOCOLATE_REWARDED = "1 Gold Rush rewarded";

	//Sound 
	public const string DEATH_SYMBOL = "DeathSymbol";

	// Soldier slot
	public const string SLOT = "Slot";
	public const string SOLDIER = "Soldier";
	public const string LEADER = "Leader";
	public const string DRONE = "Drone";
	public const string TAP_DAMAGE = "TAP_DAMAGE";

	// Leader
	public const string LEADER_DATA = "LeaderData";
	public const string LEADER_LEVEL = "LEADER_LEVEL";
	/// <summary>
	/// Ends with a space, so text appended to it reads as a separate word.
	/// </summary>
	public const string UNLOCKS_AT_LEVEL = "Unlocks at level ";
	public const string TOTAL_UNLOCKED_SOLDIERS = "TOTAL_UNLOCKED_SOLDIERS";

	// User Profile
	public const string PLEASE_ENTER_NAME = "Please enter name";
	/// <summary>
	/// The quest keys share the QUEST_ prefix and have values equal to their names;
	/// ACTIVE_QUEST_IDS and COMPLETED sit in the same block.
	/// </summary>
	public const string QUEST_REHIRE_SOLDIER = "QUEST_REHIRE_SOLDIER";
	public const string QUEST_LEAVE_BOSS_FIGHT = "QUEST_LEAVE_BOSS_FIGHT";
	public const string QUEST_FIGHT_BOSS = "QUEST_FIGHT_BOSS";
	public const string QUEST_KILL_BOSS = "QUEST_KILL_BOSS";
	public const string QUEST_KILL_MINION= "QUEST_KILL_MINION";
	public const string QUEST_COLLECT_DRONE_REWARD = "QUEST_COLLECT_DRONE_REWARD";
	public const string QUEST_HEAL_SOLDIER= "QUEST_HEAL_SOLDIER";
	public const string QUEST_REVIVE_SOLDIER= "QUEST_REVIVE_SOLDIER";
	public const string QUEST_DISMISS_SOLDIER= "QUEST_DISMISS_SOLDIER";
	public const string QUEST_UPGRADE_SOLDIER= "QUEST_UPGRADE_SOLDIER";
	public const string ACTIVE_QUEST_IDS= "ACTIVE_QUEST_IDS";
	public const string QUEST_HIRE_NEW_SOLDIER = "QUEST_HIRE_NEW_SOLDIER";
	public const string COMPLETED = "COMPLETED";
	public const string ROBOT_SEQUENCE_INDEX = "ROBOT_SEQUENCE_INDEX";
	// Robot stuff
	public const string ROBOT_HP_AND_KILL_REWARD = "RobotHPAndReward";
	public const string CURRENT_LEVEL_MINION_HP = "CURRENT_LEVEL_MINION_HP";
	public const string CURRENT_LEVEL_BOSS_HP = "CURRENT_LEVEL_BOSS_HP";
	public const string CURRENT_LEVEL_MEGABOSS_HP = "CURRENT_LEVEL_MEGABOSS_HP";

	public const string CURRENT_LEVEL_MINION_KILLREWARD = "CURRENT_LEVEL_MINION_KILLREWARD";
	public const string CURRENT_LEVEL_BOSS_KILLREWARD = "CURRENT_LEVEL_BOSS_KILLREWARD";
	public const string CURRENT_LEVEL_MEGABOSS_KILLREWARD = "CURRENT_LEVEL_MEGABOSS_KILLREWARD";

	// mega boss increment
	public const string IS_THIS_FIRST_BOSS= "IS_THIS_FIRST_BOSS";
	public const string BOSS_APPEARANCE_COUNTER= "BOSS_APPEARANCE_COUNTER";
	// Playe saved status
	public const string CURR_ROBOT_HEALTH = "CURR_ROBOT_HEALTH";
	public const string NEXT_BOSS_TIME = "NEXT_BOSS_TIME";

	/// <summary>
	/// The leading underscore marks a suffix, the counterpart of the trailing-underscore prefixes
	/// above.
	/// </summary>
	public const string PROGRESS = "_Progress";

	public const string OCCUPIED_BY = "OccupiedBy";
	public const string SLOT_IS_LOCKED = "Slot is locked";

	public const string IS_STORY_SHOWN = "IS_STORY_SHOWN";

	public const string BASE_DAMAGE = "BaseDamage";

	// FTUE
	// phase 1
	public const string IS_HIRE_4TH_SOLDIER_FTUE_DONE = "IS_HIRE_4TH_SOLDIER_FTUE_DONE";
	public const string IS_UPGRADE_1ST_SOLDIER_FTUE_DONE = "IS_UPGRADE_1ST_SOLDIER_FTUE_DONE";
	public const string IS_UPGRADE_2ND_SOLDIER_FTUE_DONE = "IS_UPGRADE_2ND_SOLDIER_FTUE_DONE";
	public const string IS_UPGRADE_3RD_SOLDIER_FTUE_DONE = "IS_UPGRADE_3RD_SOLDIER_FTUE_DONE";
	public const string IS_UPGRADE_4TH_SOLDIER_FTUE_DONE = "IS_UPGRADE_4TH_SOLDIER_FTUE_DONE";

	public const string CURRENT_FTUE_STATE = "CURRENT_FTUE_STATE";
	// FTUE ENDS

	// Offer
	public const string LAUNCH_COUNTER = "LAUNCH_COUNTER";
	public const string LAST_OFFER_PURCHASE_TIME = "LAST_OFFER_PURCHASE_TIME";

	/// <summary>
	/// Mixed-case, like the other data-set names MAIN_DATA, SOLDIERS_DATA and LEADER_DATA.
	/// </summary>
	public const string RATE_US_XML = "RateUsXML";

	/// <summary>
	/// Start and Update are empty, so attaching this component to an object does nothing at
	/// runtime.
	/// </summary>
	void Start () {
	
	}

	void Update () {
	
	}
}
