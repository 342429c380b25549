/*
 * Opens the abilities upgrade menu once a press on this button has been held for one second. The
 * pointer-down and pointer-up handlers start and stop a timer, and Update advances it every frame.
 */
using UnityEngine;

public class AbilityArtillaryMenuButton : MonoBehaviour {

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

            // When the timer reaches one second it clears the pointer flag, so each hold opens the
            // menu only once.
            if (tapTime >= 1)
            {
                tapTime = 0;
                MenuController.instance.ShowAbilitiesUpgradeMenu();
                isPointerDown = false;
            }
        }
	}
}
