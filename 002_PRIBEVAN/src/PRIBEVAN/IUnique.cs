namespace PRIBEVAN
{
    /// <summary>
    /// Provides a unique ID for this instance in memory.
    /// </summary>
    public interface IUnique
    {
        /// <summary>
        /// Same signature as Unity's Object.GetInstanceID, so Unity objects satisfy it.
        /// </summary>
        int GetInstanceID();
    }
}
