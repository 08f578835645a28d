/// <summary>
/// Three hope thresholds: two warning stages and one game-losing stage.
/// </summary>
public static class HopeTresholdKeys
{
    public const string HopeFirstWarning = "HopeFirstWarning";
    public const string HopeLoseGame = "HopeLoseGame";
    public const string HopeSecondWarning = "HopeSecondWarning";
}
