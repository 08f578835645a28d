namespace PRIBEVAN.GameTime
{
    /// <summary>
    /// Names of the minor steps within a major time period; the values are the step numbers, which
    /// start at 1.
    /// </summary>
    public enum MinorTimeOfDayPeriod
    {
        Early = 1,
        Middle = 2,
        MiddleLate = 3,
        Late = 4
    }
}
