/// <summary>
/// Hands the game's notifications to whoever listens to NewNotification.
/// </summary>
public class NotificationManager {

    /// <summary>
    /// Created on the first read of Instance and then shared by every caller.
    /// </summary>
    private static NotificationManager _instance;

    /// <summary>
    /// Private, so Instance is the only way to get one.
    /// </summary>
    private NotificationManager() { }

    public static NotificationManager Instance {
        get {
            if (_instance == null) {
                _instance = new NotificationManager();
            }
            return _instance;
        }
    }

    public delegate void NotificationHandler(Notification notification);
    public event NotificationHandler NewNotification;

    public void InvokeNotification(string title, string content) {
        // With no listener the event is null and nothing is built; Icon is never set here, so it
        // stays null.
        if (NewNotification != null)
            NewNotification(new Notification { Title = title, Content = content });
    }
}
