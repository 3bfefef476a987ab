/// <summary>
/// Notification ids for MyNotificationManager.SetOneTimeNotificationFromApp.
/// </summary>
public static class NOTIFICATION_TYPE {
	public const int CHANCE = 1;
}
