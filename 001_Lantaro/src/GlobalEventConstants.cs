/*
 * String keys for global events, each a slash-separated path under GlobalEvent grouped into
 * Activity, Time and Live2D categories. Code elsewhere names an event through these fields instead
 * of retyping the path, so a path changes in one place. The fields are static readonly rather than
 * const, so their values are read at run time and cannot be used as switch case labels or
 * attribute arguments.
 */
using PRIBEVAN;

/// <summary>
/// Declaration order does not follow the categories; the category is carried only by the middle
/// path segment, so the prefix GlobalEvent/Time/ is what marks a time key, not where the field is
/// declared.
/// </summary>
public static class GlobalEventConstants
{
    /// <summary>
    /// Activity keys end in the activity name in PascalCase, e.g. ACTIVITY_BAKE maps to
    /// GlobalEvent/Activity/Bake.
    /// </summary>
    public static readonly string ACTIVITY_BAKE = "GlobalEvent/Activity/Bake";
    public static readonly string ACTIVITY_EAT = "GlobalEvent/Activity/Eat";
    /// <summary>
    /// Time keys name parts of the day, from Morning to EveningOvertime, and day, week and chapter
    /// transitions under GlobalEvent/Time/.
    /// </summary>
    public static readonly string TIME_MORNING = "GlobalEvent/Time/Morning";
    public static readonly string TIME_NOON = "GlobalEvent/Time/Noon";
    public static readonly string TIME_AFTERNOON = "GlobalEvent/Time/Afternoon";
    public static readonly string TIME_EVENING = "GlobalEvent/Time/Evening";
    public static readonly string TIME_EVENINGOVERTIME = "GlobalEvent/Time/EveningOvertime";
    public static readonly string TIME_DAYCHANGE = "GlobalEvent/Time/DayChange";
    /// <summary>
    /// Live2D keys name touch interactions; their Denied counterparts further down are separate
    /// keys with their own paths.
    /// </summary>
    public static readonly string LIVE2D_TICKLE = "GlobalEvent/Live2D/Tickle";
    public static readonly string LIVE2D_RUFFLEHAIR = "GlobalEvent/Live2D/RuffleHair";
    public static readonly string ACTIVITY_WORK = "GlobalEvent/Activity/Work";
    public static readonly string ACTIVITY_OVERTIMEWORK = "GlobalEvent/Activity/OvertimeWork";
    public static readonly string ACTIVITY_CRAFT = "GlobalEvent/Activity/Craft";
    public static readonly string ACTIVITY_CLEANTUB = "GlobalEvent/Activity/CleanTub";
    public static readonly string ACTIVITY_COMBHAIR = "GlobalEvent/Activity/CombHair";
    public static readonly string ACTIVITY_DINOHAIR = "GlobalEvent/Activity/DinoHair";
    public static readonly string ACTIVITY_DRESSUP = "GlobalEvent/Activity/DressUp";
    public static readonly string ACTIVITY_SHAKEPIGGYBANK = "GlobalEvent/Activity/ShakePiggyBank";
    public static readonly string ACTIVITY_XMASDECORATION = "GlobalEvent/Activity/XmasDecoration";
    public static readonly string ACTIVITY_CHANGECLOTHES = "GlobalEvent/Activity/ChangeClothes";
    public static readonly string ACTIVITY_NIGHTLIGHT = "GlobalEvent/Activity/NightLight";
    public static readonly string ACTIVITY_PLAYWITHBALL = "GlobalEvent/Activity/PlayWithBall";
    public static readonly string ACTIVITY_VIEWDRAWING = "GlobalEvent/Activity/ViewDrawing";
    public static readonly string ACTIVITY_WASHSINK = "GlobalEvent/Activity/WashSink";
    public static readonly string ACTIVITY_WASHTUB = "GlobalEvent/Activity/WashTub";
    public static readonly string ACTIVITY_SCHOOL = "GlobalEvent/Activity/School";
    public static readonly string ACTIVITY_APPLYBANDAGE = "GlobalEvent/Activity/ApplyBandage";
    public static readonly string ACTIVITY_READMAIL = "GlobalEvent/Activity/ReadMail";
    public static readonly string ACTIVITY_READSTORY = "GlobalEvent/Activity/ReadStory";
    public static readonly string ACTIVITY_HIDEANDSEEK = "GlobalEvent/Activity/HideAndSeek";
    public static readonly string ACTIVITY_DRAW = "GlobalEvent/Activity/Draw";
    public static readonly string ACTIVITY_FINDDRAWING = "GlobalEvent/Activity/FindDrawing";
    public static readonly string ACTIVITY_WRITELETTER = "GlobalEvent/Activity/WriteLetter";
    public static readonly string ACTIVITY_GETINBED = "GlobalEvent/Activity/GetInBed";
    public static readonly string ACTIVITY_TAPBOY = "GlobalEvent/Activity/TapBoy";
    /// <summary>
    /// The day change has four keys: plain DayChange plus the BeforeTween, DuringTween and
    /// AfterTween variants. They are distinct strings, so comparing for equality with one never
    /// matches another.
    /// </summary>
    public static readonly string TIME_DAYCHANGEDURINGTWEEN = "GlobalEvent/Time/DayChangeDuringTween";
    public static readonly string ACTIVITY_SNOWCRAFT = "GlobalEvent/Activity/SnowCraft";
    public static readonly string ACTIVITY_PICKUP = "GlobalEvent/Activity/PickUp";
    public static readonly string TIME_STANDARDDAY = "GlobalEvent/Time/StandardDay";
    public static readonly string TIME_SUNDAY = "GlobalEvent/Time/Sunday";
    public static readonly string ACTIVITY_FISH = "GlobalEvent/Activity/Fish";
    public static readonly string ACTIVITY_PLAYWITHWOODBOAT = "GlobalEvent/Activity/PlayWithWoodBoat";
    public static readonly string ACTIVITY_LATEFORWORK = "GlobalEvent/Activity/LateForWork";
    public static readonly string TIME_DAYCHANGEBEFORETWEEN = "GlobalEvent/Time/DayChangeBeforeTween";
    public static readonly string TIME_DAYCHANGEAFTERTWEEN = "GlobalEvent/Time/DayChangeAfterTween";
    public static readonly string TIME_ENDOFCHAPTER = "GlobalEvent/Time/EndOfChapter";
    public static readonly string TIME_STARTOFCHAPTER = "GlobalEvent/Time/StartOfChapter";
	/// <summary>
	/// The only key with four path segments: it nests Evening under the Sunday key's path, so
	/// GlobalEvent/Time/Sunday is a prefix of it.
	/// </summary>
	public static readonly string TIME_SUNDAY_EVENING = "GlobalEvent/Time/Sunday/Evening";
	public static readonly string LIVE2D_RUFFLEHAIRDENIED = "GlobalEvent/Live2D/RuffleHairDenied";
	public static readonly string LIVE2D_TICKLINGDENIED = "GlobalEvent/Live2D/TicklingDenied";
}
