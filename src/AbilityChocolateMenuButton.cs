/*
 * Opens the abilities upgrade menu once a press has been held for one second. The pointer handlers
 * start and stop a timer, and Update adds frame time to it.
 */
using UnityEngine;

public class AbilityChocolateMenuButton : MonoBehaviour {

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

            // Clearing isPointerDown here stops the menu from reopening every frame while the
            // finger stays down.
            if (tapTime >= 1)
            {
                tapTime = 0;
                MenuController.instance.ShowAbilitiesUpgradeMenu();
                isPointerDown = false;
            }
        }
    }
}
