/// <summary>
/// Declares eighteen string keys, three numbered entries for each of six chapters, where every
/// value is identical to its identifier. As const fields, the strings are compiled into each
/// caller, so editing a value means rebuilding any code that reads it, while renaming an identifier
/// alone changes no value seen at run time.
/// </summary>
public static class GameStatKeys
{
    /// <summary>
    /// Entries are sorted alphabetically by the chapter word, so FifthChapter comes first and the
    /// listing order is not chapter order; the _1 to _3 numbering restarts for each chapter.
    /// </summary>
    public const string FifthChapter_1_GameStat = "FifthChapter_1_GameStat";
    public const string FifthChapter_2_GameStat = "FifthChapter_2_GameStat";
    public const string FifthChapter_3_GameStat = "FifthChapter_3_GameStat";
    public const string FirstChapter_1_GameStat = "FirstChapter_1_GameStat";
    public const string FirstChapter_2_GameStat = "FirstChapter_2_GameStat";
    public const string FirstChapter_3_GameStat = "FirstChapter_3_GameStat";
    public const string FourthChapter_1_GameStat = "FourthChapter_1_GameStat";
    public const string FourthChapter_2_GameStat = "FourthChapter_2_GameStat";
    public const string FourthChapter_3_GameStat = "FourthChapter_3_GameStat";
    public const string SecondChapter_1_GameStat = "SecondChapter_1_GameStat";
    public const string SecondChapter_2_GameStat = "SecondChapter_2_GameStat";
    public const string SecondChapter_3_GameStat = "SecondChapter_3_GameStat";
    public const string SixthChapter_1_GameStat = "SixthChapter_1_GameStat";
    public const string SixthChapter_2_GameStat = "SixthChapter_2_GameStat";
    public const string SixthChapter_3_GameStat = "SixthChapter_3_GameStat";
    public const string ThirdChapter_1_GameStat = "ThirdChapter_1_GameStat";
    public const string ThirdChapter_2_GameStat = "ThirdChapter_2_GameStat";
    public const string ThirdChapter_3_GameStat = "ThirdChapter_3_GameStat";
}
