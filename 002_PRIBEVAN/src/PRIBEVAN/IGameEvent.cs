using System;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;

namespace PRIBEVAN
{
    /// <summary>
    /// Provides a trigger event which can be performed using <see cref="GameEventService"/> class.
    /// </summary>
    [ DataModel( DataModelMode.DontSave ) ]
    public interface IGameEvent : IStorage, IPriority, ICategory, INamed, IProcess
    {
        /// <summary>
        /// Gets the event delay, a small amount of time to wait before performing the event.
        /// NOTE: This delay does not propagate to children events. To alter the amount of time children
        /// are delay see <seealso cref="ChildDelay"/>
        /// </summary>
        /// <value>The delay.</value>
        float Delay { get; }

        /// <summary>
        /// Gets the child delay, a small amount of time to wait before performing child events.
        /// This does not affect this event's delay. See <seealso cref="Delay"/>
        /// </summary>
        /// <value>The child delay.</value>
        float ChildDelay { get; }

        /// <summary>
        /// Is this event in a specific category.
        /// </summary>
        /// <returns><c>true</c>, if category was determined, <c>false</c> otherwise.</returns>
        /// <param name="category">Category.</param>
        bool IsInCategory( string category );

        /// <summary>
        /// Is this event specifically the type given.
        /// </summary>
        /// <returns><c>true</c>, if specific type was ised, <c>false</c> otherwise.</returns>
        /// <param name="type">Type.</param>
        bool IsSpecificType( Type type );

        /// <summary>
        /// Does this event have children.
        /// </summary>
        /// <returns><c>true</c>, if has children was used, <c>false</c> otherwise.</returns>
        bool HasChildren();

        /// <summary>
        /// Decides whether the event may fire now, for example to stop a OneShot event firing a
        /// second time.
        /// </summary>
        bool CanInvoke();

        /// <summary>
        /// Gets the invocation count. This is a count of the amount of times this event has
        /// been invoked. This is useful for checking things such as the last event in series.
        /// The property should be marked with JsonIgnore and should automatically reset when deserialising.
        /// </summary>
        /// <value>The invocation count.</value>
        [ JsonProperty ]
        int InvocationCount { get; }

        /// <summary>
        /// Gets the name of the variable this event will use to record if it has been invoked or not.
        /// The is made available so that it can be matched against conditions. It is also used to check the state
        /// of the event.
        /// </summary>
        /// <value>The name of the fired property.</value>
        [ JsonIgnore ]
        string FiredPropertyName { get; }

        /// <summary>
        /// Runtime-only name, like FiredPropertyName, and left out of JSON.
        /// </summary>
        [ JsonIgnore ]
        string HasFiredPropertyName { get; }
    }
}
