namespace PRIBEVAN
{
    /// <summary>
    /// Content processing step that can run before the owning singleton has finished Awake.
    /// </summary>
    public interface IPostProcessSceneBehaviour
    {
        /// <summary>
        /// Since this is tailored specifically for content it can run without requiring the full singleton (Awake) initialisation.
        /// </summary>
        void Process();
    }
}
