/*
 * Defines three promise outcomes and a stored, named promise record whose day count and
 * major-period count are read-only JsonProperty values.
 */
using UnityEngine;
using Model;
using Newtonsoft.Json;
using Newtonsoft;

namespace Lantaro.MyChild
{
    public enum PromiseState
    {
        Inactive,
        Kept,
        Broken
    }

    [DataModel]
    public interface IPromiseActivity : PRIBEVAN.Storage.IStorage, PRIBEVAN.Storage.INamed, PRIBEVAN.Storage.IProcess
    {
        [JsonProperty]
        int                     days            { get;}

        [JsonProperty]
        int                     numOfMajorPeriods { get;}
    }
}
