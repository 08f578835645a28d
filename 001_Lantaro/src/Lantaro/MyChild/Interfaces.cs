/*
 * Declares stored, named records for dialogue variants, condition waits and major time periods,
 * plus a Unity event handler for screen changes. The three record interfaces share IStorage,
 * INamed and IProcess. The condition and time-period records mark every property with JsonProperty
 * so Newtonsoft.Json writes them, while IVariantDialogue marks none of its three lists.
 */
using System.Collections.Generic;
using PRIBEVAN.Storage;
using PRIBEVAN.Events;
using PRIBEVAN.GameTime;
using Model;
using UnityEngine.EventSystems;

namespace Lantaro.MyChild
{
    public interface IVariantDialogue : IStorage, INamed, IProcess
    {
        IEnumerable<string>            LocContexts { get;}

        IEnumerable<string>            Text { get;}

        IEnumerable<string>            UnspokenText { get;}     
    }

    /// <summary>
    /// Unlike the bare DataModel uses elsewhere, this one passes arguments, among them the
    /// Model.Activity type.
    /// </summary>
    [DataModel(0, default(DataModelMode), "", new[] { typeof(Model.Activity) })]
    public interface IWaitForCondition : IStorage, INamed, IProcess
    {
        [Newtonsoft.Json.JsonProperty]
        EventCondition Condition { get;}

        [Newtonsoft.Json.JsonProperty]
        string RelatedActivityName { get;}

        [Newtonsoft.Json.JsonProperty]
        string RelatedSceneName { get;}
    }

    [DataModel]
    public interface IMajorTimePeriod : IStorage, INamed, IProcess
    {
        [Newtonsoft.Json.JsonProperty]
        int                       NumMinorPeriods                   { get; }

        [Newtonsoft.Json.JsonProperty]
        TimeOfDayPeriod           MajorPeriod                       { get; }

        [Newtonsoft.Json.JsonProperty]
        TimeOfDayPeriod           NextTimePeriod                    { get; }

        [Newtonsoft.Json.JsonProperty]
        bool                      AutomaticRun                      { get; }
    }

    /// <summary>
    /// Extends IEventSystemHandler, so Unity's ExecuteEvents can dispatch ChangedScreen to any
    /// component that implements it.
    /// </summary>
    public interface IChangedScreen : IEventSystemHandler
    {
        /// <summary>
        /// Called when screen has been changed
        /// </summary>
        void ChangedScreen(string screenName);
    }
}
