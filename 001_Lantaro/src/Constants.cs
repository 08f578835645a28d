/// <summary>
/// Static string keys: three lowercase values, followed by names whose values equal their own field
/// names. Being static fields rather than const, they are read at runtime and any code can reassign
/// them.
/// </summary>
public class Constants
{
    /// <summary>
    /// "hygiene"
    /// </summary>
    public static string Hygiene = "hygiene";
    /// <summary>
    /// "hunger"
    /// </summary>
    public static string Hunger = "hunger";
    /// <summary>
    /// "sleep"
    /// </summary>
    public static string Sleep = "sleep";

    public static string FinishedBathing = "FinishedBathing";
    public static string FinishedEating = "FinishedEating";

    public static string HomeFromSchool = "HomeFromSchool";
    public static string GoingToSchool = "GoingToSchool";

    public static string GoingToBed = "GoingToBed";

    public static string FinishedPatching = "FinishedPatching";

    public static string Bath = "Bath";
    public static string Bed = "Bed";
    public static string Kitchen = "Kitchen";
    public static string Livingroom = "Livingroom";
}
