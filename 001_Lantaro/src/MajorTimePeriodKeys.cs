/// <summary>
/// Six time-period keys ending in TimePeriod; NightTimePeriod has no matching Time entry in
/// GlobalEventMacroKeys, while the other five do.
/// </summary>
public static class MajorTimePeriodKeys
{
    public const string AfternoonTimePeriod = "AfternoonTimePeriod";
    public const string EveningOvertimeTimePeriod = "EveningOvertimeTimePeriod";
    public const string EveningTimePeriod = "EveningTimePeriod";
    public const string MorningTimePeriod = "MorningTimePeriod";
    public const string NightTimePeriod = "NightTimePeriod";
    public const string NoonTimePeriod = "NoonTimePeriod";

}
