/// <summary>
/// Holds forty-five page keys, each value the same underscore-separated text as its identifier.
/// Being const strings, they are copied into callers at compile time, so changing a value requires
/// rebuilding those callers.
/// </summary>
public static class PageRuleKeys
{
    /// <summary>
    /// A trailing 2 gives a separate key under the same stem, as with Aryan_Race2, Documents2,
    /// Girls_Mistreated2, Hatred_Nazis2, Journal_Intro2, The_King2, Your_Mother_Scared2 and
    /// Your_Mother2; each is its own string, not derived from its base.
    /// </summary>
    public const string Aryan_Race = "Aryan_Race";
    public const string Aryan_Race2 = "Aryan_Race2";
    public const string Brothers = "Brothers";
    public const string Coverpage = "Coverpage";
    public const string Deadliest_War = "Deadliest_War";
    public const string Documents = "Documents";
    public const string Documents2 = "Documents2";
    public const string End_Of_War = "End_Of_War";
    public const string Father_Answer = "Father_Answer";
    public const string Feel_Helpless = "Feel_Helpless";
    public const string Girls_Mistreated = "Girls_Mistreated";
    public const string Girls_Mistreated2 = "Girls_Mistreated2";
    public const string Godthaab = "Godthaab";
    public const string Hatred_Nazis = "Hatred_Nazis";
    public const string Hatred_Nazis2 = "Hatred_Nazis2";
    /// <summary>
    /// The HistoricalTest entries are numbered 02, 04, 05 and 06 with a leading zero, so the text
    /// must keep that zero to match.
    /// </summary>
    public const string HistoricalTest02 = "HistoricalTest02";
    public const string HistoricalTest04 = "HistoricalTest04";
    public const string HistoricalTest05 = "HistoricalTest05";
    public const string HistoricalTest06 = "HistoricalTest06";
    public const string Journal_Intro = "Journal_Intro";
    public const string Journal_Intro2 = "Journal_Intro2";
    public const string King_Visit = "King_Visit";
    public const string Lebensborn_Child = "Lebensborn_Child";
    public const string Mother_Help = "Mother_Help";
    /// <summary>
    /// Mother_Too_scared keeps a lower-case s, unlike every other word after an underscore here;
    /// the value is matched as written.
    /// </summary>
    public const string Mother_Too_scared = "Mother_Too_scared";
    public const string Nazi_Father = "Nazi_Father";
    public const string Norwegian_Women = "Norwegian_Women";
    public const string Other_Sources = "Other_Sources";
    public const string Parade = "Parade";
    public const string Parenting = "Parenting";
    public const string Retarded = "Retarded";
    public const string The_Church = "The_Church";
    public const string The_King = "The_King";
    public const string The_King2 = "The_King2";
    public const string This_Place = "This_Place";
    /// <summary>
    /// Unspeakable is also a TraitKeys value, so the same string appears in both sets.
    /// </summary>
    public const string Unspeakable = "Unspeakable";
    public const string Wont_Work = "Wont_Work";
    public const string You_Have_Changed = "You_Have_Changed";
    public const string Your_Aunt = "Your_Aunt";
    public const string Your_Father = "Your_Father";
    public const string Your_Grandparents = "Your_Grandparents";
    public const string Your_Mother = "Your_Mother";
    public const string Your_Mother_Scared = "Your_Mother_Scared";
    public const string Your_Mother_Scared2 = "Your_Mother_Scared2";
    public const string Your_Mother2 = "Your_Mother2";

}
