using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// The serialized fields for a mail, covering its archive and reply state.
    /// </summary>
    public interface IMailArchive
    {
        [UnityNewtonsoft.Json.JsonProperty]
        bool CanBeArchived { get;}

        [UnityNewtonsoft.Json.JsonProperty]
        bool IsArchived { get;}

        [UnityNewtonsoft.Json.JsonProperty]
        bool CanRespondTo { get;}

        [UnityNewtonsoft.Json.JsonProperty]
        bool HaveRespond { get;}

        [UnityNewtonsoft.Json.JsonProperty]
        string Title { get;}

        [UnityNewtonsoft.Json.JsonProperty]
        string Body { get;}
    }

    public interface IChangeSceneEvent : IObserveableGameEvent<IChangeSceneEvent>
    {
        string SceneName { get;}
    }

    /// <summary>
    /// A screen: its scene, the events run when it loads, the screens it can reach, and its
    /// character.
    /// </summary>
    public interface IScreen : PRIBEVAN.Storage.IStorage, PRIBEVAN.Storage.INamed, PRIBEVAN.Storage.IProcess
    {
        string                          SceneName { get;}

        List<string>                    OnLoadEvents { get;}

        List<string>                    NavigatesToScreens { get;}

        string                          Character { get;}
    }

    /// <summary>
    /// The JSON key "StartingActivity" differs from the property name, so data files must use that
    /// key.
    /// </summary>
    public interface IHideAndSeekEvent : IObserveableGameEvent<IHideAndSeekEvent>
    {
        [UnityNewtonsoft.Json.JsonProperty("StartingActivity")]
        bool Starting { get;}
    }
}
