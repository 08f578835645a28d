namespace Partner
{
    /// <summary>
    /// Explicit values keep the type stored in save files stable; DUMP is for files whose type is
    /// not known.
    /// </summary>
    public enum SaveEntryType
    {
        /// <summary>
        /// A save type created manually in-game.
        /// </summary>
        GameSave = 0,

        /// <summary>
        /// An autosave created in game.
        /// </summary>
        GameAutosave = 1,

        /// <summary>
        /// A save type created from dev-mode mid-run.
        /// </summary>
        ChapterSave = 2,

        /// <summary>
        /// Don't know how we got to this save, but it was an existing file created by the game at some point.
        /// A very old save file should always be seen as a manual SaveEntryType.GameSave.
        /// </summary>
        DUMP = 3,

        /// <summary>
        /// The names the game's code uses for the same types.
        /// </summary>
        Manual = GameSave,
        Auto = GameAutosave,
        Chapter = ChapterSave
    }
}
