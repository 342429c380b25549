/*
 * Opens the abilities upgrade menu after a one-second hold, timed by Update from the moment of
 * pointer-down until pointer-up.
 */
using UnityEngine;

public class AbilitySpaceRidgeMenuButton : MonoBehaviour {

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

            // Frame times are summed, so at 60 frames per second the menu opens after about 60
            // frames.
            if (tapTime >= 1)
            {
                tapTime = 0;
                MenuController.instance.ShowAbilitiesUpgradeMenu();
                isPointerDown = false;
            }
        }
	}
}
