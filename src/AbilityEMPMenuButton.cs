/*
 * Opens the abilities upgrade menu after a one-second hold. ButtonPointerDown restarts the timer
 * and ButtonPointerUp cancels it before that second is reached.
 */
using UnityEngine;

public class AbilityEMPMenuButton : MonoBehaviour {

    float tapTime = 0;
    bool isPointerDown = false;

    // Use this for initialization
    void Start ()
    {
	}

    public void ButtonPointerDown()
    {
        tapTime = 0;
        isPointerDown = true;
    }

    public void ButtonPointerUp()
    {
        if (!isPointerDown)
        {
            return;
        }

        isPointerDown = false;
    }

    // Update is called once per frame
    void Update ()
    {
        if (isPointerDown)
        {
            tapTime += Time.deltaTime;

            // If the press is released at 0.8 seconds, ButtonPointerUp stops the count and nothing
            // opens.
            if (tapTime >= 1)
            {
                tapTime = 0;
                MenuController.instance.ShowAbilitiesUpgradeMenu();
                isPointerDown = false;
            }
        }
    }
}
