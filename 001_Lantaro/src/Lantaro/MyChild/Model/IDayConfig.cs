/*
 * Describes a stored, named day setup read through Newtonsoft.Json: which day it is, the major and
 * minor period it starts in, whether overtime is enabled, names of setup macros and startup
 * events, and a per-period list of mandatory activity entries. The TimeOfDayActivity alias spells
 * out the nested dictionary type once, so the property declaration stays short.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using Newtonsoft.Json;
using PRIBEVAN.Storage;
using Model;

using TimeOfDayActivity = System.Collections.Generic.Dictionary<PRIBEVAN.GameTime.TimeOfDayPeriod, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, int>>>;

namespace Lantaro.MyChild.Model
{ 
    [DataModel]
    public interface IDayConfig : IStorage, INamed, IProcess
    {
        [JsonProperty]
        string                                                  Comment { get;}

        [JsonProperty]
        List<string>                                            DirectStartSetupMacros{ get;}

        [JsonProperty]
        List<string>                                            StartupEvents{ get;}

        [JsonProperty]
        int                                                     Day{ get;}

        [JsonProperty]
        TimeOfDayPeriod                                         StartMajor{ get;}

        [JsonProperty]
        int                                                     StartMinor{ get;}

        [JsonProperty]
        bool                                                    OvertimeEnabled { get; }

        /// <summary>
        /// Keyed by TimeOfDayPeriod; each value is a list of string and int pairs, as the alias
        /// above defines.
        /// </summary>
        [JsonProperty]
        TimeOfDayActivity MandatoryActivites
		{ get;}
    }
}
