using System.Collections;

namespace PRIBEVAN.Storage
{
    /// <summary>
    /// Loads one rule collection through the serializer of the requested format. The collection
    /// is read from "&lt;subdirectory&gt;/&lt;ruleFolder&gt;" at the requested location; when nothing is
    /// stored there the collection starts empty.
    /// </summary>
    public class DataLoader<TCollection, TData> : IDataLoader<TCollection, TData>
        where TCollection : IStorageCollection<TData>, new()
        where TData : class, IStorage
    {
        private readonly string _ruleFolder;
        private readonly string _subdirectory;

        public DataLoader(string ruleFolder, string subdirectory)
        {
            _ruleFolder = ruleFolder;
            // A null subdirectory becomes empty, so the serializer always gets a string.
            _subdirectory = subdirectory ?? string.Empty;
        }

        public IStorageCollection<TData> Data { get; private set; }

        public bool IsLoaded { get; private set; }

        public IEnumerable LoadedData
        {
            // This is null before the first Load, or when the collection type does not implement
            // IEnumerable.
            get { return Data as IEnumerable; }
        }

        public IStorageCollection<TData> Load(StorageFormat format, StorageLocationType location)
        {
            IDataSerializer serializer = DataSerializationManager.Instance.GetSerializer(format);
            TCollection collection = serializer.Deserialize<TCollection>(_ruleFolder, _subdirectory, location);
            // A null result means nothing is stored, so an empty collection is used. After Load,
            // Data is never null and IsLoaded is true even when nothing was stored.
            if (collection == null)
            {
                collection = new TCollection();
            }

            // Every call deserializes again and replaces the previous Data.
            Data = collection;
            IsLoaded = true;
            return Data;
        }

        IStorageCollection ILoader.Load(StorageFormat format, StorageLocationType location)
        {
            return Load(format, location);
        }

        public object LoadObject(StorageFormat format, StorageLocationType location)
        {
            return Load(format, location);
        }
    }
}
