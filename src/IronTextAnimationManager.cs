using UnityEngine;
using IronGiant;

public class IronTextAnimationManager : MonoBehaviour {

	public static IronTextAnimationManager instance = null;

	void Awake()
	{
		instance = this;
	}

	// Credits a kill reward: adds it to the iron total, shows the earn text and flies coins from the robot to the iron counter
	public void ShowIronAddAnimation(BigInteger reward)
	{
		GeneralManager.instance.AddToTotalIron (reward);
		RobotsManager.instance.ShowIronEarnTexts ("+" + GeneralManager.instance.ConvertBigIntegerToString (reward));
		IngameCoinAnimationMainParent.instance.StartAnimation (GameManager.instance.mainCam.WorldToScreenPoint (RobotsManager.instance.activeRobot.hitTargetGO.transform.position), GameManager.instance.totalIronText.rectTransform.position, 5);
	}
}
