using UnityEngine;
using Newtonsoft.Json;

namespace PRIBEVAN
{
    /// <summary>
    /// Event that plays a sequence of lines from a dialogue file.
    /// </summary>
    public interface IDialogueGameEvent : IObserveableGameEvent<IDialogueGameEvent>
    {
        /// <summary>
        /// Gets a specific filename associated with this event.
        /// </summary>
        /// <value>The file.</value>
        [ JsonProperty( Required = Required.Always ) ]
        string File { get; }

        /// <summary>
        /// Gets the sequence of dialogue lines the player should view when this event is invoked.
        /// </summary>
        /// <value>The sequence.</value>
        [ JsonProperty( Required = Required.Always ) ]
        string Sequence { get; }

        /// <summary>
        /// Gets the dialogue delay.
        /// </summary>
        /// <value>The dialogue delay.</value>
        int DialogueDelay { get; }

        /// <summary>
        /// The loaded text asset is left out of JSON; only File and Sequence are serialised, and
        /// both are required.
        /// </summary>
        [ JsonIgnore ]
        TextAsset Text { get; }
    }
}
