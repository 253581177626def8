using UnityEngine;

/// <summary>
/// One in-game notification, as NotificationBehaviour shows it.
/// </summary>
public class Notification
{
    public string Title { get; set; }
    public string Content { get; set; }
    public Sprite Icon { get; set; }
}
