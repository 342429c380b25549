/// <summary>
/// Publishes this component through a static field that Awake sets, so other code can reach it as
/// LocalNotificationsIOS.instance.
/// </summary>
public class LocalNotificationsIOS : UnityEngine.MonoBehaviour
{
  /// <summary>
  /// Stays null until an instance's Awake runs; if several exist, the last to wake overwrites it,
  /// and nothing here clears it when that object is destroyed.
  /// </summary>
  public static LocalNotificationsIOS instance = null;

  private void Awake()
  {
    instance = this;
  }
  
  private void OnEnable()
  {
  }

  private void Start()
  {
  }

  public void RegisterNotificationSettings()
  {
  }

  public void CheckNotificationRegistered()
  {
  }

  public void SetNotification(string message, System.DateTime dt)
  {
  }


  public void OpenApplicationSettings()
  {
  }

  public void CancelAllNotifications()
  {
  }

  void OnApplicationPause(bool isPause)
  {
  }
}
