using System.Collections.Generic;
using Model;
using Newtonsoft.Json;

namespace PRIBEVAN.Events
{
    /// <summary>
    /// Decides whether an event fires: by its conditions or by a random chance.
    /// </summary>
    public interface IEventTrigger
    {
        /// <summary>
        /// Gets the conditions to test before invoking this Event.
        /// </summary>
        /// <value>The conditions.</value>
        [ JsonIgnore ]
        IEnumerable<EventCondition> Conditions { get; }

        /// <summary>
        /// Gets the type of the trigger.
        /// </summary>
        /// <value>The type of the trigger.</value>
        EventTriggerType TriggerType { get; }

        /// <summary>
        /// Gets the chance as a value between 0 and 1, where 0 is no chance and 1 is 100%.
        /// </summary>
        /// <value>The chance.</value>
        float Chance { get; }
    }
}
