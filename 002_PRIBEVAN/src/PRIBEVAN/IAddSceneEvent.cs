using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEVAN
{
    /// <summary>
    /// Event that loads a scene additively.
    /// </summary>
    public interface IAddSceneEvent : IGameEvent
    {
        /// <summary>
        /// Gets the name of the scene to add.
        /// </summary>
        /// <value>The name of the scene.</value>
        string SceneName { get; }

        /// <summary>
        /// Left out of JSON, so it is not read from or written to event data.
        /// </summary>
        [ JsonIgnore ] IEnumerable<string> OnReady { get; }
    }
}
