/*
 * Collects tutorial notification keys as string constants, sorted alphabetically ignoring case.
 * Each value is the same text as its member name, so a key string and its constant stay
 * interchangeable. Because they are const, code using them embeds the value at compile time, so a
 * changed value reaches callers only once they are rebuilt.
 */
using UnityEngine;

/// <summary>
/// Declared outside any namespace, so code references it without a using directive.
/// </summary>
public static class TutorialNotificationKeys
{
    public const string Ball = "Ball";
    public const string Bathroom = "Bathroom";
    public const string Bedroom = "Bedroom";
    public const string Book = "Book";
    public const string Closet = "Closet";
    public const string Comfort = "Comfort";
    public const string Cooking = "Cooking";
    public const string Counter = "Counter";
    public const string DayOff = "DayOff";
    public const string DemandKeepChildAway = "DemandKeepChildAway";
    public const string EndOfDemo = "EndOfDemo";
    public const string FatherInformation = "FatherInformation";
    public const string Forest = "Forest";
    public const string FreeTime = "FreeTime";
    public const string GoToSchool = "GoToSchool";
    public const string GoToWork = "GoToWork";
    public const string Journal = "Journal";
    public const string Kitchen = "Kitchen";
    public const string Lamp = "Lamp";
    public const string LebensbornPapers = "LebensbornPapers";
    public const string Mail = "Mail";
    public const string MailArrived = "MailArrived";
    public const string Mending = "Mending";
    public const string MendSchoolItem = "MendSchoolItem";
    public const string NeedJob = "NeedJob";
    public const string Outside = "Outside";
    public const string Photoalbum = "Photoalbum";
    /// <summary>
    /// The QA_ members form one group; their values keep the prefix, so any lookup must include it.
    /// </summary>
    public const string QA_Diary = "QA_Diary";
    public const string QA_PhotoAlbum = "QA_PhotoAlbum";
    public const string QA_PreGoToForest = "QA_PreGoToForest";
    public const string QA_PreGoToShop = "QA_PreGoToShop";
    public const string QA_PreSchoolAndWork = "QA_PreSchoolAndWork";
    public const string QA_PreShopActivity = "QA_PreShopActivity";
    public const string QA_SchoolRoadAndYard = "QA_SchoolRoadAndYard";
    public const string QA_TutorialTest = "QA_TutorialTest";
    public const string QA_WriteLetter = "QA_WriteLetter";
    public const string RedCross = "RedCross";
    public const string ShakePiggybank = "ShakePiggybank";
    public const string Sink = "Sink";
    public const string Store = "Store";
    public const string TestEntry = "TestEntry";
    public const string TimeUnits = "TimeUnits";
    public const string TrainRide = "TrainRide";
    public const string WorkroomApply = "WorkroomApply";
    public const string WorkroomDocuments = "WorkroomDocuments";
    public const string WorkroomIntro = "WorkroomIntro";
    public const string WriteLetterSchool = "WriteLetterSchool";

}
