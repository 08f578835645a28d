/*
 * A processable collection that lists the names of its entries.
 */
namespace PRIBEVAN.Storage
{
    public interface IStorageCollection : IProcess
    {
        string[] GetNames();
    }
}
