/*
 * Registers six slot Images with LeftSideButtonsManager in Start, in order, so list index i is
 * slot i. This needs the manager's instance to be set by its Awake first, and runs again on each
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftSideButtonsParent : MonoBehaviour
{
	public Image buttonImage0;
	public Image buttonImage1;
	public Image buttonImage2;
	public Image buttonImage3;
	public Image buttonImage4;
	public Image buttonImage5;

	void Start()
	{
		LeftSideButtonsManager.instance.leftButtonsList.Add(buttonImage0);
		LeftSideButtonsManager.instance.leftButtonsList.Add(buttonImage1);
		LeftSideButtonsManager.instance.leftButtonsList.Add(buttonImage2);
		LeftSideButtonsManager.instance.leftButtonsList.Add(buttonImage3);
		LeftSideButtonsManager.instance.leftButtonsList.Add(buttonImage4);
		LeftSideButtonsManager.instance.leftButtonsList.Add(buttonImage5);
	}
}
