using PRIBEVAN.Storage;

namespace PRIBEVAN
{
    /// <summary>
    /// Trigger volume described by its collider shape and a size.
    /// </summary>
    public interface ITrigger : INamed
    {
        /// <summary>
        /// Gets the type of the collider.
        /// </summary>
        /// <value>The type of the collider.</value>
        TriggerColliderType ColliderType { get; }

        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <value>The size.</value>
        float Size { get; }
    }
}
