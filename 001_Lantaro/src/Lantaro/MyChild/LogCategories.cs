namespace Lantaro.MyChild
{
    /// <summary>
    /// Log category names used by the game's panels.
    /// </summary>
    public static class LogCategories
    {
        public const string Localisation = "Localisation";
        public const string Note = "Note";
        public const string Notes = "Notes";
        public const string Notification = "Notification";
        public const string Panel = "Panel";
    }
}
