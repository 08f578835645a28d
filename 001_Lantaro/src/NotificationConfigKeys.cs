/// <summary>
/// Eight notification type keys; Mail, Memory, Note and OutOfResource share their stems with the
/// NotificationKeys classes in this set, and the other four do not.
/// </summary>
public static class NotificationConfigKeys
{
    public const string AchievementNotification = "AchievementNotification";
    public const string ActivityPromptNotification = "ActivityPromptNotification";
    public const string GameAlertNotification = "GameAlertNotification";
    public const string MailNotification = "MailNotification";
    public const string MemoryNotification = "MemoryNotification";
    public const string NoteNotification = "NoteNotification";
    public const string OutOfResourceNotification = "OutOfResourceNotification";
    public const string TutorialNotification = "TutorialNotification";

}
