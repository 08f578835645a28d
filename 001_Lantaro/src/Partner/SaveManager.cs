using System;
using PRIBEVAN;
using PRIBEVAN.Storage;
using UnityEngine;

namespace Partner
{
    /// <summary>
    /// Reads and writes save files through the SaveManifest.
    /// </summary>
    public static class SaveManager
    {
        /// <summary>
        /// Reads the named save and starts its load; onLoaded runs when the load has finished.
        /// False when there is no such save, it can't be read, or its load refuses.
        /// </summary>
        public static bool TryLoad<T>(string saveName, SaveEntryType type, MonoBehaviour behaviour, out T saveFile, Action onLoaded) where T : SaveFile
        {
            saveFile = null;
            string data;
            if (!SaveManifest.LoadSave(saveName, type, out data))
            {
                Log.Error("Saves", "No " + typeof(T).Name + " named " + saveName + " (" + type + ") to load");
                return false;
            }

            try
            {
                saveFile = SaveUtil.Deserialize<T>(data, StorageFormat.Json);
            }
            catch (Exception e)
            {
                Log.Error("Saves", "Unable to read " + typeof(T).Name + " named " + saveName + ": " + e.Message + "\n" + e.StackTrace);
                saveFile = null;
                return false;
            }

            if (saveFile == null)
            {
                return false;
            }
            return saveFile.Load(behaviour, onLoaded);
        }

        /// <summary>
        /// Builds a new save file from the game's current state and writes it under the name. The
        /// data saved beside the file goes to a folder of its own for each name and type.
        /// </summary>
        public static bool TrySave<T>(string saveName, SaveEntryType type) where T : SaveFile, new()
        {
            var saveFile = new T();
            saveFile.DataModelVersion = Game.DataModelVersion;
            if (!saveFile.Save(saveName, SaveManifest.GetSaveSubdirectory(saveName, type)))
            {
                return false;
            }

            string data;
            try
            {
                data = SaveUtil.Serialize(saveFile, StorageFormat.Json);
            }
            catch (Exception e)
            {
                Log.Error("Saves", "Unable to write " + typeof(T).Name + " named " + saveName + ": " + e.Message + "\n" + e.StackTrace);
                return false;
            }
            return SaveManifest.AddSave(saveName, type, data, true);
        }
    }
}
