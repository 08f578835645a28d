/*
 * Stored quality settings with language and quality strings, both serialised as JSON properties,
 * with DataModel set to DontSave.
 */
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;

namespace PRIBEVAN
{
    [DataModel(DataModelMode.DontSave)]
    public interface IQualitySetting : IStorage
    {
        [ JsonProperty ]
        string Language { get; }

        [ JsonProperty ]
        string Quality { get; }
    }
}
