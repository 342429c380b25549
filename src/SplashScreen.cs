/*
 * Drives the loading screen: each frame it advances a fill bar over LOADING_TIME seconds and shows
 * a frames-per-second count. It waits until GeneralManager's load counter reaches 11, three
 * seconds have passed and GPGSManager gives the go-ahead. It then runs a one-time version check
 * against values in GeneralManager's XML document, which may open a forced or optional upgrade
 * panel. Once the check is done, it activates the main object through a coroutine. The two check
 * flags let the check run once while Update keeps polling for its completion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using System.Xml;

public class SplashScreen : MonoBehaviour
{
	float LOADING_TIME = 3f;
	bool isWaitingToStart = true;
	public GameObject main;
	public static SplashScreen instance = null;
	public Image loadingBar;

	public Text FPSText;

	private AsyncOperation asyn;

	float elapsedTime;
	float fpsElapsedTime;
	int frameCounter;

	public GameObject versionUpgradeForcedPanel;
	public Text versionUpgradeForcedText;

	public GameObject versionUpgradeOptionalPanel;
	public Text versionUpgradeOptionalText;

	void Start()
	{
		instance = this;
		PlayerPrefs.SetInt("IS_STORY_SHOWN", 1);
	}

	IEnumerator GotoMainMenu()
	{
		yield return null;
	}

	public void GoToMainScene()
	{
	}

	IEnumerator GotoNewScene()
	{
		yield return null;
		
		main.SetActive(true);
	}


	bool checkForUpdateIsDone;

	public void VersionUpgradeNowPressed()
	{
		AnalyticsManager.instance.LogDesignEvent("UpgradeVersion:UpgradeNowPressed");

		// Opens the Android store page for this app's bundle identifier; checkForUpdateIsDone is
		// not set here, so loading does not go on after this press.
		Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
	}

	public void VersionUpgradeNotNowPressed()
	{
		versionUpgradeForcedPanel.SetActive(false);
		versionUpgradeOptionalPanel.SetActive(false);

		checkForUpdateIsDone = true;

		AnalyticsManager.instance.LogDesignEvent("UpgradeVersion:UpgradeNotNowPressed");
	}

	bool checkForUpdateIsCalled;

	public void CheckForVersionUpdate()
	{
		checkForUpdateIsCalled = true;

		string appVersion = Application.version;
		// int.Parse throws if the node text is not an integer, and a missing node makes
		// SelectSingleNode return null, which breaks the chain.
		int isThisForcedUpdate = int.Parse(GeneralManager.instance.xmlDoc.SelectSingleNode("MainData").SelectSingleNode("IsThisForcedUpdate").InnerText);
		string latestAppVersion = GeneralManager.instance.xmlDoc.SelectSingleNode("MainData").SelectSingleNode("LatestAppVersion").InnerText;

		// The strings must match exactly: "1.2" against "1.2.0" counts as different and takes the
		// update path.
		if (appVersion.Equals(latestAppVersion))
		{
			checkForUpdateIsDone = true;
		}
		else
		{
			if (isThisForcedUpdate == 1)
			{
				versionUpgradeForcedText.text = GeneralManager.instance.xmlDoc.SelectSingleNode("MainData").SelectSingleNode("UpgradeVersionText_Forced").InnerText;
				versionUpgradeForcedPanel.SetActive(true);
			}
			else
			{
				//check if already shown
				if (!PlayerPrefs.HasKey("NewVersionOptionalUpdateShown" + latestAppVersion))
				{
					PlayerPrefs.SetInt("NewVersionOptionalUpdateShown" + latestAppVersion, 1);
					versionUpgradeOptionalText.text = GeneralManager.instance.xmlDoc.SelectSingleNode("MainData").SelectSingleNode("UpgradeVersionText_Optional").InnerText;
					versionUpgradeOptionalPanel.SetActive(true);
				}
				else
				{
					checkForUpdateIsDone = true;
				}
			}
		}
	}


	void Update()
	{
		elapsedTime += Time.deltaTime;
		fpsElapsedTime += Time.deltaTime;

		if (fpsElapsedTime >= 1.0f)
		{
			FPSText.text = frameCounter.ToString();
			// Both are reset every second, so the text shows the number of frames counted in
			// roughly the last second.
			fpsElapsedTime = 0f;
			frameCounter = 0;
		}
		frameCounter++;

		// Not clamped here: progress goes above 1 after three seconds, while Image.fillAmount
		// itself stays within 0 to 1.
		float progress = elapsedTime / LOADING_TIME;
		loadingBar.fillAmount = progress;

		if (isWaitingToStart && GeneralManager.instance.xmlLoadCounter >= 11 && elapsedTime >= LOADING_TIME && GPGSManager.instance.goAheadByGPGS)
		{

			if (!checkForUpdateIsCalled)
				CheckForVersionUpdate();

			if (checkForUpdateIsDone)
			{
				// Clearing both flags means the scene coroutine starts only once.
				checkForUpdateIsDone = false;
				StartCoroutine(GotoNewScene());
				isWaitingToStart = false;
			}

		}
	}
}
