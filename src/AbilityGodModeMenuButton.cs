/*
 * Opens the abilities upgrade menu after a one-second hold. The pointer handlers set a flag and
 * reset a timer, and Update advances the timer each frame.
 */
using UnityEngine;

public class AbilityGodModeMenuButton : MonoBehaviour {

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

            // The timer and flag are reset here, so a hold of several seconds opens the menu only
            // once.
            if (tapTime >= 1)
            {
                tapTime = 0;
                MenuController.instance.ShowAbilitiesUpgradeMenu();
                isPointerDown = false;
            }
        }
    }
}
