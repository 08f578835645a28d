/*
 * A typed loader: TCollection needs a parameterless constructor, TData must be a class
 * implementing IStorage, and its Load hides the untyped Load of ILoader.
 */
namespace PRIBEVAN.Storage
{
    public interface IDataLoader<TCollection, TData> : ILoader
        where TCollection : IStorageCollection<TData>, new()
        where TData : class, IStorage
    {
        IStorageCollection<TData> Data { get; }

        new IStorageCollection<TData> Load( StorageFormat format, StorageLocationType location );
    }
}
