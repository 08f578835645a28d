/*
 * Hands out one serializer per storage format through a lazily created shared instance. The first
 * read of Instance builds the manager and runs Init, which registers a serializer for Json and one
 * for Bson, and GetSerializer then only looks them up. Only Init fills the lookup, so an object
 * made with the public constructor alone has none.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIBEVAN.Storage {

    public class DataSerializationManager {

        #region SINGLETON PATTERN
        private static DataSerializationManager _instance;

        public static DataSerializationManager Instance {
            get {
                if (_instance != null) {
                    return _instance;
                }

                // Init runs once, right after first creation, and later reads return the cached
                // instance.
                _instance = new DataSerializationManager();
                _instance.Init();

                return _instance;
            }
        }
        #endregion

        JsonSerializerSettings _jsonSettings = new JsonSerializerSettings();
        Dictionary<StorageFormat, IDataSerializer> _dataSerializationFascades;

        public DataSerializationManager() { }

        private void Init() {
            // Enum to String serialization
            _jsonSettings.Converters.Add(new StringEnumConverter());

            // add serializers here
            _dataSerializationFascades = new Dictionary<StorageFormat, IDataSerializer>();

            // Both formats use the same serializer class, told apart by the format passed in.
            IDataSerializer jsonSerializer = new JsonDotNetDataSerializer(StorageFormat.Json);
            IDataSerializer bsonSerializer  = new JsonDotNetDataSerializer(StorageFormat.Bson);

            // put it in the dictionary
            _dataSerializationFascades.Add(StorageFormat.Json, jsonSerializer);
            _dataSerializationFascades.Add(StorageFormat.Bson, bsonSerializer);
        }

        /// <summary>
        /// Any format without an entry raises NotImplementedException instead of returning null.
        /// </summary>
        public IDataSerializer GetSerializer(StorageFormat format) {
            if (_dataSerializationFascades.ContainsKey(format)) {
                return _dataSerializationFascades[format];
            }

            throw new System.NotImplementedException("No data serializer is assigned for this storage format '" + format + "' Please add it to this class.");
        }

    }

}
