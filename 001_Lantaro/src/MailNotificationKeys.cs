/// <summary>
/// Holds twenty-eight mail notification keys, each value identical to its identifier and compiled
/// into callers as a const.
/// </summary>
public static class MailNotificationKeys
{
    /// <summary>
    /// Answers are numbered per sender: three Aunt letters, two Father letters, and separate Mother
    /// variants (plain and Honest) further down.
    /// </summary>
    public const string AnswerFromAunt1Letter = "AnswerFromAunt1Letter";
    public const string AnswerFromAunt2Letter = "AnswerFromAunt2Letter";
    public const string AnswerFromAunt3Letter = "AnswerFromAunt3Letter";
    public const string AnswerFromFather1Letter = "AnswerFromFather1Letter";
    public const string AnswerFromFather2Letter = "AnswerFromFather2Letter";
    public const string CinemaComedy = "CinemaComedy";
    public const string DefectedGenes = "DefectedGenes";
    public const string DemandKeepChildAway = "DemandKeepChildAway";
    public const string GermanLanguage = "GermanLanguage";
    public const string GotJob = "GotJob";
    public const string LetterDetention = "LetterDetention";
    public const string LetterLivSorry = "LetterLivSorry";
    public const string LetterSkipping = "LetterSkipping";
    public const string LivMissedBirthday = "LivMissedBirthday";
    public const string MotherAnswerLetter = "MotherAnswerLetter";
    public const string MotherHonestAnswerLetter = "MotherHonestAnswerLetter";
    public const string Newspaper = "Newspaper";
    public const string NordicCouncil = "NordicCouncil";
    public const string NorwayUnited = "NorwayUnited";
    /// <summary>
    /// Overtime has the same string as TraitKeys.Overtime, so code that receives only the string
    /// cannot tell which set it came from.
    /// </summary>
    public const string Overtime = "Overtime";
    public const string PrivateLetter = "PrivateLetter";
    public const string RampagingCat = "RampagingCat";
    public const string RedcrossAnswer = "RedcrossAnswer";
    /// <summary>
    /// Three entries carry a Test prefix; this class gives them no special handling, and they are
    /// ordinary keys like the rest.
    /// </summary>
    public const string TestMailEntry = "TestMailEntry";
    public const string TestPrivateLetter = "TestPrivateLetter";
    public const string TestPrivateNewspaper = "TestPrivateNewspaper";
    public const string XmasDiscounts = "XmasDiscounts";
    public const string XmasTimes = "XmasTimes";

}
