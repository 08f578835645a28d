/*
 * Stored achievement data with a priority, title and description keys, an image and an unlock
 * state; DataModel is set to DontSave.
 */
using Model;
using UnityEngine;

namespace PRIBEVAN.Storage
{
    [DataModel( DataModelMode.DontSave )]
    public interface IAchievement : IStorage, IPriority
    {
        string TitleKey { get; }

        string DescriptionKey { get; }

        string Image { get; }

        bool IsUnlocked { get; }
    }
}
