/*
 * An untyped loader contract: a loaded flag, the loaded data, and loads by format and location
 * that return an object or a collection.
 */
using System.Collections;

namespace PRIBEVAN.Storage
{
    public interface ILoader
    {
        bool IsLoaded { get; }

        IEnumerable LoadedData { get; }
        object LoadObject( StorageFormat format, StorageLocationType location );
        IStorageCollection Load( StorageFormat format, StorageLocationType location );
    }
}
