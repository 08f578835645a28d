/// <summary>
/// Holds fifty event paths of the form GlobalEvent/Category/Name, grouped under Activity, Live2D
/// and Time, with each identifier spelling its path with underscores in place of slashes. All
/// values are const strings, so callers embed them at compile time; a renamed identifier leaves the
/// path unchanged, while an edited path changes what every rebuilt caller passes.
/// </summary>
public static class GlobalEventMacroKeys
{
    /// <summary>
    /// The thirty-two Activity entries run from here to XmasDecoration, in alphabetical order of
    /// their final segment.
    /// </summary>
    public const string GlobalEvent_Activity_ApplyBandage = "GlobalEvent/Activity/ApplyBandage";
    public const string GlobalEvent_Activity_Bake = "GlobalEvent/Activity/Bake";
    public const string GlobalEvent_Activity_ChangeClothes = "GlobalEvent/Activity/ChangeClothes";
    public const string GlobalEvent_Activity_CleanTub = "GlobalEvent/Activity/CleanTub";
    public const string GlobalEvent_Activity_CombHair = "GlobalEvent/Activity/CombHair";
    public const string GlobalEvent_Activity_Craft = "GlobalEvent/Activity/Craft";
    public const string GlobalEvent_Activity_DinoHair = "GlobalEvent/Activity/DinoHair";
    public const string GlobalEvent_Activity_Draw = "GlobalEvent/Activity/Draw";
    public const string GlobalEvent_Activity_DressUp = "GlobalEvent/Activity/DressUp";
    public const string GlobalEvent_Activity_Eat = "GlobalEvent/Activity/Eat";
    public const string GlobalEvent_Activity_FindDrawing = "GlobalEvent/Activity/FindDrawing";
    public const string GlobalEvent_Activity_Fish = "GlobalEvent/Activity/Fish";
    public const string GlobalEvent_Activity_GetInBed = "GlobalEvent/Activity/GetInBed";
    public const string GlobalEvent_Activity_HideAndSeek = "GlobalEvent/Activity/HideAndSeek";
    public const string GlobalEvent_Activity_LateForWork = "GlobalEvent/Activity/LateForWork";
    public const string GlobalEvent_Activity_NightLight = "GlobalEvent/Activity/NightLight";
    public const string GlobalEvent_Activity_OvertimeWork = "GlobalEvent/Activity/OvertimeWork";
    public const string GlobalEvent_Activity_PickUp = "GlobalEvent/Activity/PickUp";
    public const string GlobalEvent_Activity_PlayWithBall = "GlobalEvent/Activity/PlayWithBall";
    public const string GlobalEvent_Activity_PlayWithWoodBoat = "GlobalEvent/Activity/PlayWithWoodBoat";
    public const string GlobalEvent_Activity_ReadMail = "GlobalEvent/Activity/ReadMail";
    public const string GlobalEvent_Activity_ReadStory = "GlobalEvent/Activity/ReadStory";
    public const string GlobalEvent_Activity_School = "GlobalEvent/Activity/School";
    public const string GlobalEvent_Activity_ShakePiggyBank = "GlobalEvent/Activity/ShakePiggyBank";
    public const string GlobalEvent_Activity_SnowCraft = "GlobalEvent/Activity/SnowCraft";
    public const string GlobalEvent_Activity_TapBoy = "GlobalEvent/Activity/TapBoy";
    public const string GlobalEvent_Activity_ViewDrawing = "GlobalEvent/Activity/ViewDrawing";
    public const string GlobalEvent_Activity_WashSink = "GlobalEvent/Activity/WashSink";
    public const string GlobalEvent_Activity_WashTub = "GlobalEvent/Activity/WashTub";
    public const string GlobalEvent_Activity_Work = "GlobalEvent/Activity/Work";
    public const string GlobalEvent_Activity_WriteLetter = "GlobalEvent/Activity/WriteLetter";
    public const string GlobalEvent_Activity_XmasDecoration = "GlobalEvent/Activity/XmasDecoration";
    /// <summary>
    /// The four Live2D entries pair each action with a Denied variant, RuffleHair with
    /// RuffleHairDenied and Tickle with TicklingDenied, and the second pair's stems differ (Tickle
    /// versus Tickling), so a prefix test on Tickle does not match TicklingDenied.
    /// </summary>
    public const string GlobalEvent_Live2D_RuffleHair = "GlobalEvent/Live2D/RuffleHair";
    public const string GlobalEvent_Live2D_RuffleHairDenied = "GlobalEvent/Live2D/RuffleHairDenied";
    public const string GlobalEvent_Live2D_Tickle = "GlobalEvent/Live2D/Tickle";
    public const string GlobalEvent_Live2D_TicklingDenied = "GlobalEvent/Live2D/TicklingDenied";
    /// <summary>
    /// The fourteen Time entries follow, sorted alphabetically rather than by time of day, so
    /// Afternoon precedes Morning.
    /// </summary>
    public const string GlobalEvent_Time_Afternoon = "GlobalEvent/Time/Afternoon";
    /// <summary>
    /// DayChange has three tween variants, Before, During and After, each a separate string; an
    /// exact match on DayChange does not catch them, though a prefix test on the DayChange path
    /// would.
    /// </summary>
    public const string GlobalEvent_Time_DayChange = "GlobalEvent/Time/DayChange";
    public const string GlobalEvent_Time_DayChangeAfterTween = "GlobalEvent/Time/DayChangeAfterTween";
    public const string GlobalEvent_Time_DayChangeBeforeTween = "GlobalEvent/Time/DayChangeBeforeTween";
    public const string GlobalEvent_Time_DayChangeDuringTween = "GlobalEvent/Time/DayChangeDuringTween";
    public const string GlobalEvent_Time_EndOfChapter = "GlobalEvent/Time/EndOfChapter";
    public const string GlobalEvent_Time_Evening = "GlobalEvent/Time/Evening";
    /// <summary>
    /// EveningOvertime and Evening are distinct strings; MajorTimePeriodKeys has the matching
    /// EveningOvertimeTimePeriod and EveningTimePeriod entries.
    /// </summary>
    public const string GlobalEvent_Time_EveningOvertime = "GlobalEvent/Time/EveningOvertime";
    public const string GlobalEvent_Time_Morning = "GlobalEvent/Time/Morning";
    public const string GlobalEvent_Time_Noon = "GlobalEvent/Time/Noon";
    public const string GlobalEvent_Time_StandardDay = "GlobalEvent/Time/StandardDay";
    public const string GlobalEvent_Time_StartOfChapter = "GlobalEvent/Time/StartOfChapter";
    /// <summary>
    /// Sunday is itself a full path, and Sunday/Evening nests one level below it, so a prefix test
    /// on the Sunday path matches both.
    /// </summary>
    public const string GlobalEvent_Time_Sunday = "GlobalEvent/Time/Sunday";
    /// <summary>
    /// This is the only value with four slash-separated segments, so splitting it on '/' gives four
    /// parts where every other entry gives three; its identifier keeps an underscore between Sunday
    /// and Evening.
    /// </summary>
    public const string GlobalEvent_Time_Sunday_Evening = "GlobalEvent/Time/Sunday/Evening";

}
