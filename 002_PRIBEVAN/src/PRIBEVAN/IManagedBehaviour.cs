using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Common wrapper around a Unity behaviour, exposing its object, transforms and type details.
    /// </summary>
    public interface IManagedBehaviour : IUnique
    {
        /// <summary>
        /// The Unity tag of the game object.
        /// </summary>
        string Tag { get; }

        /// <summary>
        /// Name of the concrete type.
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// The game object the behaviour sits on.
        /// </summary>
        GameObject GameObject { get; }

        /// <summary>
        /// The transform of that game object.
        /// </summary>
        Transform Transform { get; }

        /// <summary>
        /// Is only meaningful for UI objects.
        /// </summary>
        RectTransform RectTransform { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is comparable based on its instance ID.
        /// </summary>
        /// <value><c>true</c> if this instance is comparable; otherwise, <c>false</c>.</value>
        bool IsComparable { get; }
    }
}
