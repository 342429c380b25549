using UnityEngine;
using System.Xml;
using IronGiant;

public class GeneralManager : MonoBehaviour {
	public static GeneralManager instance = null;

	public XmlDocument xmlDoc;
	public XmlDocument xmlDocRobotHpAndRewards;
	public XmlDocument xmlDocSoldiersUpgradeData;
	public XmlDocument xmlDocAchievements;
	public XmlDocument xmlRateUsData;
	public XmlDocument xmlAbilityArtillary;
	public XmlDocument xmlAbilityChocolate;
	public XmlDocument xmlAbilityGodMode;
	public XmlDocument xmlAbilitySpaceRidge;
	public XmlDocument xmlEmpBolt;
	public XmlDocument xmlLeaderData;

	// One per loaded document; SplashScreen waits for all 11.
	public int xmlLoadCounter = 0;

	public Vector3 screenCenterPos;
	public GameObject crossPromotionObject;

	// The letter of each power of 1000, from 1000^1 (K) to 1000^30 (zz).
	string[] letters = { Constants.LETTER_K, Constants.LETTER_M, Constants.LETTER_B, Constants.LETTER_T, Constants.AA, Constants.BB, Constants.CC, Constants.DD, Constants.EE, Constants.FF, Constants.GG, Constants.HH, Constants.II, Constants.JJ, Constants.KK, Constants.LL, Constants.MM, Constants.NN, Constants.OO, Constants.PP, Constants.QQ, Constants.RR, Constants.SS, Constants.TT, Constants.UU, Constants.VV, Constants.WW, Constants.XX, Constants.YY, Constants.ZZ };

	void Awake () {
		instance = this;
		screenCenterPos = new Vector3 (Screen.width / 2f, Screen.height / 2f, 0f);
	}

	// Start runs after every Awake, so RateUsManager.instance is set by now.
	void Start () {
		xmlDoc = LoadXml ("MainData");
		xmlDocRobotHpAndRewards = LoadXml ("RobotHPAndReward");
		xmlDocSoldiersUpgradeData = LoadXml ("SoldiersData");
		xmlDocAchievements = LoadXml ("Achievements");
		xmlRateUsData = LoadXml ("RateUsData");
		RateUsManager.instance.LoadXML ();
		xmlAbilityArtillary = LoadXml ("AbilityArtillary");
		xmlAbilityChocolate = LoadXml ("AbilityChocolate");
		xmlAbilityGodMode = LoadXml ("Ability_GodMode");
		xmlAbilitySpaceRidge = LoadXml ("AbilitySpaceRidge");
		xmlEmpBolt = LoadXml ("AbilityEMPBolt");
		xmlLeaderData = LoadXml ("LeaderData");
	}

	XmlDocument LoadXml (string name) {
		XmlDocument doc = new XmlDocument ();
		doc.LoadXml (Resources.Load<TextAsset> (name).text);
		xmlLoadCounter++;
		return doc;
	}

	public bool IsInternetConnected () {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	// The iron total is saved as a decimal string.
	public BigInteger GetTotalIronBigInteger () {
		return new BigInteger (PlayerPrefs.GetString ("TOTAL_COINS", "0"));
	}

	public string GetTotalIronString () {
		return ConvertBigIntegerToString (GetTotalIronBigInteger ());
	}

	public void AddToTotalIron (BigInteger amount) {
		PlayerPrefs.SetString ("TOTAL_COINS", (GetTotalIronBigInteger () + amount).ToString ());
		AchievementsManager.instance.UpdatTotalIronOnScreen ();
	}

	public void SubtractFromTotalIron (BigInteger amount) {
		PlayerPrefs.SetString ("TOTAL_COINS", (GetTotalIronBigInteger () - amount).ToString ());
		AchievementsManager.instance.UpdatTotalIronOnScreen ();
	}

	// Below 1000 the plain digits; else the whole part in the highest power of 1000, up to two
	// decimals (cut, trailing zeros dropped) and its letter: 1500 is "1.5K", 1234567 "1.23M",
	// 10^15 "1aa". Past zz the whole part grows: 10^93 is "1000zz".
	public string ConvertBigIntegerToString (BigInteger number) {
		string digits = number.ToString ();
		if (digits.Length <= 3)
			return digits;
		int power = Mathf.Min ((digits.Length - 1) / 3, letters.Length);
		int whole = digits.Length - power * 3;
		string fraction = digits.Substring (whole, 2).TrimEnd ('0');
		return digits.Substring (0, whole) + (fraction.Length > 0 ? "." + fraction : "") + letters [power - 1];
	}

	// Reads plain digits and the form above: "1.5K" is 1500.
	public BigInteger ConvertToBigInteger (string number) {
		string letter = number.TrimStart ("-0123456789.".ToCharArray ());
		if (letter.Length == 0)
			return new BigInteger (number);
		string[] parts = number.Substring (0, number.Length - letter.Length).Split ('.');
		string fraction = parts.Length > 1 ? parts [1] : "";
		return new BigInteger (parts [0] + fraction.PadRight ((System.Array.IndexOf (letters, letter) + 1) * 3, '0'));
	}

	// floor (number × multiplier), with the float taken at its decimal value: 10 × 1.15f is 11.
	public BigInteger Multiply_BigIntergerAndFloat_ReturnBigInteger (BigInteger number, float multiplier) {
		return new BigInteger (GetBigNumberFloorString (new BigNumbers.BigNumber (number.ToString ()) * new BigNumbers.BigNumber (multiplier)));
	}

	public string GetBigNumberFloorString (BigNumbers.BigNumber number) {
		return number.Floor ().ToString ();
	}
}
