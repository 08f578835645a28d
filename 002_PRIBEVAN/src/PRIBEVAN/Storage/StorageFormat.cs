/*
 * Storage formats that a loader or data store can use: JSON, BSON, XML or binary.
 */
namespace PRIBEVAN.Storage
{
    public enum StorageFormat
    {
        Json,
        Bson,
        Xml,
        Binary,
    }
}
