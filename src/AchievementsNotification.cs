/*
 * Shows achievement pop-ups: other code calls ShowNotification on the shared instance, and the
 * message text is passed to the NotificationAnim for display.
 */
using UnityEngine;

public class AchievementsNotification : MonoBehaviour 
{
    public static AchievementsNotification instance = null;
    public NotificationAnim notificationAnim;

    void Awake()
    {
        // Whichever instance wakes last becomes the shared one.
        instance = this;
    }

    // Use this for initialization
    void Start() 
    {

	}
    
	public void ShowNotification(string message)
    {
        notificationAnim.ShowAnim(message);
    }

	// Update is called once per frame
	void Update() 
    {

	}



}
