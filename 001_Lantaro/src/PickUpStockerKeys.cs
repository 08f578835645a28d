/// <summary>
/// Four stocking keys, one per season, each value equal to its name.
/// </summary>
public static class PickUpStockerKeys
{
    public const string AutumnStocking = "AutumnStocking";
    public const string SpringStocking = "SpringStocking";
    public const string SummerStocking = "SummerStocking";
    public const string WinterStocking = "WinterStocking";

}
