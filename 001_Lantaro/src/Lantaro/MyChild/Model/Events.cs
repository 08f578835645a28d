/*
 * Declares the shapes of game records: a mail entry with archive and reply state, scene-change and
 * hide-and-seek events each typed on itself through IObserveableGameEvent, and a stored screen
 * record listing load events, reachable screens and a character. The mail fields are read-only and
 * marked with JsonProperty for Newtonsoft.Json.
 */
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public interface IMailArchive
    {
        [Newtonsoft.Json.JsonProperty]
        bool CanBeArchived { get;}

        [Newtonsoft.Json.JsonProperty]
        bool IsArchived { get;}

        [Newtonsoft.Json.JsonProperty]
        bool CanRespondTo { get;}

        [Newtonsoft.Json.JsonProperty]
        bool HaveRespond { get;}

        [Newtonsoft.Json.JsonProperty]
        string Title { get;}

        [Newtonsoft.Json.JsonProperty]
        string Body { get;}
    }

    public interface IChangeSceneEvent : IObserveableGameEvent<IChangeSceneEvent>
    {
        string SceneName { get;}
    }

    public interface IScreen : PRIBEVAN.Storage.IStorage, PRIBEVAN.Storage.INamed, PRIBEVAN.Storage.IProcess
    {
        string                          SceneName { get;}

        List<string>                    OnLoadEvents { get;}

        List<string>                    NavigatesToScreens { get;}

        string                          Character { get;}
    }

    public interface IHideAndSeekEvent : IObserveableGameEvent<IHideAndSeekEvent>
    {
        /// <summary>
        /// Newtonsoft.Json reads and writes this property under the JSON key StartingActivity, not
        /// Starting, so data files must use that key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("StartingActivity")]
        bool Starting { get;}
    }
}
