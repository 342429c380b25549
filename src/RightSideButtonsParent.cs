/*
 * Registers six button images with RightSideButtonsManager. List indexes 0 to 5 become the slot
 * positions it hands out.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightSideButtonsParent : MonoBehaviour
{
    public Image buttonImage0;
    public Image buttonImage1;
    public Image buttonImage2;
    public Image buttonImage3;
    public Image buttonImage4;
    public Image buttonImage5;
    /// <summary>
    /// Relies on RightSideButtonsManager.instance already being set by its Awake. The order of the
    /// Add calls fixes which image each index maps to.
    /// </summary>
    void Start()
    {
        RightSideButtonsManager.instance.rightButtonsList.Add(buttonImage0);
        RightSideButtonsManager.instance.rightButtonsList.Add(buttonImage1);
        RightSideButtonsManager.instance.rightButtonsList.Add(buttonImage2);
        RightSideButtonsManager.instance.rightButtonsList.Add(buttonImage3);
        RightSideButtonsManager.instance.rightButtonsList.Add(buttonImage4);
        RightSideButtonsManager.instance.rightButtonsList.Add(buttonImage5);
        
    }
}
