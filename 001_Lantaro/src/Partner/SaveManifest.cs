using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIBEVAN;
using UnityEngine;
using Newtonsoft.Json;

namespace Partner
{
    /// <summary>
    /// The index of the save games on disk. Each save is one file under the persistent data folder,
    /// "Saves/&lt;type&gt;/&lt;name&gt;.json", and the manifest "Saves/SaveManifest.json" lists them.
    /// A save is known only while it is both listed and on disk.
    /// </summary>
    public static class SaveManifest
    {
        public const string SaveFolder = "Saves";
        public const string ManifestFileName = "SaveManifest.json";

        /// <summary>
        /// One listed save.
        /// </summary>
        public class SaveEntry
        {
            public string Name;
            public SaveEntryType Type;
            public string LastWritten;
        }

        private static List<SaveEntry> _entries;
        private static string _entriesPath;

        private static string SaveRoot
        {
            get { return Path.Combine(Application.persistentDataPath, SaveFolder); }
        }

        private static string ManifestPath
        {
            get { return Path.Combine(SaveRoot, ManifestFileName); }
        }

        /// <summary>
        /// Read from disk on first use (again if the data folder changes); a missing or unreadable
        /// manifest starts an empty list.
        /// </summary>
        private static List<SaveEntry> Entries
        {
            get
            {
                if (_entries != null && _entriesPath == ManifestPath)
                {
                    return _entries;
                }

                _entriesPath = ManifestPath;
                _entries = new List<SaveEntry>();
                try
                {
                    if (File.Exists(ManifestPath))
                    {
                        _entries = JsonConvert.DeserializeObject<List<SaveEntry>>(File.ReadAllText(ManifestPath)) ?? new List<SaveEntry>();
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Saves", "Unable to read the save manifest: " + e.Message);
                }
                return _entries;
            }
        }

        /// <summary>
        /// The folder, relative to the persistent data folder, that holds the data of this save
        /// besides its file (the rule sets saved with it).
        /// </summary>
        public static string GetSaveSubdirectory(string saveName, SaveEntryType type)
        {
            return SaveFolder + "/" + type + "/" + saveName;
        }

        private static string GetSavePath(string saveName, SaveEntryType type)
        {
            return Path.Combine(SaveRoot, type.ToString(), saveName + ".json");
        }

        private static SaveEntry Find(string saveName, SaveEntryType type)
        {
            return Entries.Find(e => e.Name == saveName && e.Type == type);
        }

        public static bool HasSave(string saveName, SaveEntryType type)
        {
            if (string.IsNullOrEmpty(saveName))
            {
                return false;
            }
            return Find(saveName, type) != null && File.Exists(GetSavePath(saveName, type));
        }

        public static bool LoadSave(string saveName, SaveEntryType type, out string data)
        {
            data = null;
            if (!HasSave(saveName, type))
            {
                return false;
            }

            try
            {
                data = File.ReadAllText(GetSavePath(saveName, type));
            }
            catch (Exception e)
            {
                Log.Error("Saves", "Unable to read save " + saveName + " (" + type + "): " + e.Message);
                return false;
            }
            return !string.IsNullOrEmpty(data);
        }

        /// <summary>
        /// Writes the save file, replacing one of the same name and type. The manifest itself is
        /// written only when saveManifest is set, so several changes can be written at once.
        /// </summary>
        public static bool AddSave(string saveName, SaveEntryType type, string data, bool saveManifest)
        {
            try
            {
                var path = GetSavePath(saveName, type);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, data);
            }
            catch (Exception e)
            {
                Log.Error("Saves", "Unable to write save " + saveName + " (" + type + "): " + e.Message);
                return false;
            }

            var entry = Find(saveName, type);
            if (entry == null)
            {
                entry = new SaveEntry { Name = saveName, Type = type };
                Entries.Add(entry);
            }
            entry.LastWritten = DateTime.Now.ToString("o");

            return !saveManifest || SaveManifestFile();
        }

        /// <summary>
        /// Removes the save file, the data saved beside it, and its entry.
        /// </summary>
        public static void DeleteSave(string saveName, SaveEntryType type, bool saveManifest)
        {
            try
            {
                var path = GetSavePath(saveName, type);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                var folder = Path.Combine(Application.persistentDataPath, GetSaveSubdirectory(saveName, type));
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
            catch (Exception e)
            {
                Log.Error("Saves", "Unable to delete save " + saveName + " (" + type + "): " + e.Message);
            }

            Entries.RemoveAll(e => e.Name == saveName && e.Type == type);

            if (saveManifest)
            {
                SaveManifestFile();
            }
        }

        /// <summary>
        /// Deletes every autosave; manual and chapter saves stay.
        /// </summary>
        public static void PruneAutoSaves()
        {
            foreach (var entry in Entries.Where(e => e.Type == SaveEntryType.GameAutosave).ToList())
            {
                DeleteSave(entry.Name, entry.Type, false);
            }
            SaveManifestFile();
        }

        private static bool SaveManifestFile()
        {
            try
            {
                Directory.CreateDirectory(SaveRoot);
                File.WriteAllText(ManifestPath, JsonConvert.SerializeObject(Entries, Formatting.Indented));
                return true;
            }
            catch (Exception e)
            {
                Log.Error("Saves", "Unable to write the save manifest: " + e.Message);
                return false;
            }
        }
    }
}
