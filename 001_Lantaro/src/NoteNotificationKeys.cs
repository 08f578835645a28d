/// <summary>
/// Holds thirty note notification keys whose values repeat their identifiers, sorted
/// alphabetically.
/// </summary>
public static class NoteNotificationKeys
{
    /// <summary>
    /// The four Affected entries form two opposite pairs: Hardened/Softened and
    /// LessTrust/MoreTrust.
    /// </summary>
    public const string AffectedHardened = "AffectedHardened";
    public const string AffectedLessTrust = "AffectedLessTrust";
    public const string AffectedMoreTrust = "AffectedMoreTrust";
    public const string AffectedSoftened = "AffectedSoftened";
    public const string AskVicor = "AskVicor";
    public const string ChildGone = "ChildGone";
    public const string ChildNotHome = "ChildNotHome";
    public const string CraftingMaterial = "CraftingMaterial";
    public const string FatherLetter = "FatherLetter";
    public const string GoneToSchool = "GoneToSchool";
    public const string JournalNote = "JournalNote";
    public const string LateOutsideGoHome = "LateOutsideGoHome";
    public const string LetterOfNotice = "LetterOfNotice";
    public const string LettersToWrite = "LettersToWrite";
    public const string MandatoryActivity = "MandatoryActivity";
    public const string MoneyMissing = "MoneyMissing";
    public const string NotEnoughMoney = "NotEnoughMoney";
    public const string PhotoNote = "PhotoNote";
    /// <summary>
    /// PiggyBank10 capitalizes Bank while PiggybankInvestigate and PiggybankNoise do not, so a
    /// case-sensitive comparison must use each value exactly as written.
    /// </summary>
    public const string PiggyBank10 = "PiggyBank10";
    public const string PiggybankInvestigate = "PiggybankInvestigate";
    public const string PiggybankNoise = "PiggybankNoise";
    /// <summary>
    /// QA_NoteTest is the only value here that contains an underscore.
    /// </summary>
    public const string QA_NoteTest = "QA_NoteTest";
    /// <summary>
    /// School is also the value of NavigationKeys.School, so a bare string cannot say which set it
    /// came from.
    /// </summary>
    public const string School = "School";
    public const string SomethingHappened = "SomethingHappened";
    public const string TooSick = "TooSick";
    public const string Traumatized = "Traumatized";
    public const string UrineSmell = "UrineSmell";
    public const string WriteFather = "WriteFather";
    public const string WriteGrandparents = "WriteGrandparents";
    public const string WriteMother = "WriteMother";

}
