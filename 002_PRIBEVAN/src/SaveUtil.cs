/*
 * Extension methods that turn objects into text and back, using the serializer
 * DataSerializationManager returns for a storage format, JSON unless another format is passed.
 */
using PRIBEVAN.Storage;


public static class SaveUtil
{

    #region Serialisation
    public static T Deserialize<T>(this string text, StorageFormat format = StorageFormat.Json)
    {
        var serializer = DataSerializationManager.Instance.GetSerializer(format);
        return serializer.Deserialize<T>(text);
    }

    public static string Serialize<T>(this T obj, StorageFormat format = StorageFormat.Json)
    {
        var serializer = DataSerializationManager.Instance.GetSerializer(format);
        return (string)serializer.Serialize(obj);
    }
    #endregion
}
