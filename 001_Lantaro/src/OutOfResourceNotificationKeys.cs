/// <summary>
/// One out-of-resource key, Money, its value matching its name.
/// </summary>
public static class OutOfResourceNotificationKeys
{
    public const string Money = "Money";

}
