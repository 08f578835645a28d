/// <summary>
/// Single memory notification key, Remember, whose value matches its name.
/// </summary>
public static class MemoryNotificationKeys
{
    public const string Remember = "Remember";

}
