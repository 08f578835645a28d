/// <summary>
/// Two character name keys whose values equal their identifiers exactly.
/// </summary>
public static class Live2DCharacterKeys
{
    public const string Karin = "Karin";
    public const string Klaus = "Klaus";
}
