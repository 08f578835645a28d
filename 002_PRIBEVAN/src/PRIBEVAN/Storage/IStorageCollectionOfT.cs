/*
 * Adds typed access to the collection's values as an array.
 */
namespace PRIBEVAN.Storage
{
    public interface IStorageCollection<TData> : IStorageCollection
    {
        TData[] GetValues();
    }
}
