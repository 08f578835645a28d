namespace Lantaro.MyChild
{
    /// <summary>
    /// Implemented to indicate that an object can be locked.
    /// </summary>
    public interface ILockable
    {
        /// <summary>
        /// Unlocks the object.
        /// </summary>
        void Unlock();

        /// <summary>
        /// Checks to see if this object is unlocked.
        /// </summary>
        /// <returns>True if the object is unlocked.</returns>
        bool IsUnlocked();

        /// <summary>
        /// Locks the object.
        /// </summary>
        void Lock();
    }
    
}
