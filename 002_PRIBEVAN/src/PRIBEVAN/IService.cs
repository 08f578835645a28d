using System.Collections;

namespace PRIBEVAN
{
    /// <summary>
    /// The generic IService which should be used by Service Management.
    /// </summary>
    public interface IService : IManagedBehaviour, IManagedCoroutine
    {
        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>The state.</value>
        ServiceState State { get; }

        /// <summary>
        /// Determines whether this instance has being setup.
        /// </summary>
        /// <returns><c>true</c> if this instance is setup; otherwise, <c>false</c>.</returns>
        bool IsSetup();

        /// <summary>
        /// Determines whether this instance is waking.
        /// </summary>
        /// <returns><c>true</c> if this instance is waking; otherwise, <c>false</c>.</returns>
        bool IsWaking();

        /// <summary>
        /// Determines whether this instance is asleep.
        /// </summary>
        /// <returns><c>true</c> if this instance is asleep; otherwise, <c>false</c>.</returns>
        bool IsAsleep();

        /// <summary>
        /// Setups the required service for use.
        /// </summary>
        /// <returns></returns>
        IEnumerator Setup();
    }
}
