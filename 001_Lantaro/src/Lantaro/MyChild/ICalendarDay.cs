/*
 * Declares a stored, named calendar entry whose Day, Month and Text are read-only and marked with
 * JsonProperty for Newtonsoft.Json.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft;

namespace Lantaro.MyChild
{
    [DataModel]
    public interface ICalendarDay : IStorage, INamed, IProcess
    {
        [JsonProperty]
        int Day { get;}

        [JsonProperty]
        int Month { get;}

        [JsonProperty]
        string Text { get;}
    }
}
