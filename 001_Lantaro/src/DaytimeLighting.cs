/// <summary>
/// The lighting of a scene by time of day; the value is the Animator's "DayLighting" parameter.
/// </summary>
public enum DaytimeLighting
{
    Morning,
    Noon,
    Evening,
    Night
}
