using UnityEngine.EventSystems;

namespace Partner
{
    /// <summary>
    /// Adds a setter to PersistantInstanceID that IPersistant does not have.
    /// </summary>
    public interface ISerialisable : PRIBEVAN.IPersistant, IEventSystemHandler
    {
        /// <summary>
        /// Gets or sets a unique number (Guid) for this instance so that it 
        /// can be persisted between save games or ID.
        /// NOTE: Should ONLY use a setter if it is required. If you do then ensure each time the Guid
        /// is set you create a new one.
        /// </summary>
        /// <value>The persistant instance identifier.</value>
        new string PersistantInstanceID { get; set; }
    }

    /// <summary>
    /// Provides a way to automatically setup serialising / deserialising for
    /// a bunch of similar components which have a base save / load system.
    /// </summary>
    public interface ISerialisable< TSaveData > : ISerialisable where TSaveData : class, ISaveData
    {
        /// <summary>
        /// Save data of this component instance.
        /// </summary>
        bool Save( TSaveData obj );

        /// <summary>
        /// Load / deserialize the data of this component instance from an object.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="saveFileDataVersion">The save file data's version.</param>
        bool Load( TSaveData obj, int saveFileDataVersion );
    }
}
