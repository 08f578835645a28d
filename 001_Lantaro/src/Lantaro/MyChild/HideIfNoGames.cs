/*
 * Shows this object only while a usable AutoSave exists, checking each frame. The first time a
 * save is present after Awake, its data is loaded and deserialized, and it counts as usable if the
 * first rule set in it has definitions; a save without definitions is copied to a separate entry
 * and deleted, and load or parse exceptions are logged.
 */
using System;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Partner;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class HideIfNoGames : MonoBehaviour
    {
        [SerializeField] private bool _hasValdiatedAutoSave;

        private void Awake()
        {
            // Resetting here makes validation run again for each Awake, whatever value was
            // serialized.
            _hasValdiatedAutoSave = false;
        }

        private void Update()
        {
            if (!SaveManifest.HasSave("AutoSave", SaveEntryType.Auto))
            {
                gameObject.SetActive(false);
                return;
            }
            if (!_hasValdiatedAutoSave && !ValidateSave())
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
        }

        private bool ValidateSave()
        {
            bool result;
            try
            {
                string data;
                if (SaveManifest.LoadSave("AutoSave", SaveEntryType.Auto, out data))
                {
                    var saveFile = SaveUtil.Deserialize<LebensbornSaveFile>(data, StorageFormat.Json);
                    // An empty Rules collection makes First throw, which lands in the catch and
                    // counts as unusable.
                    if (saveFile.Rules.First().Value.HasDefinitions)
                    {
                        result = true;
                    }
                    else
                    {
                        Log.ErrorOnce("Saves", "AutoSave does not hae any rule definitions so it cannot be loaded");
                        RemoveInvalidSave(data);
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Saves", $"Irretrievable {typeof(LebensbornSaveFile).Name} of name AutoSave. Exception thrown was: {ex.Message}\n{ex.StackTrace}");
                result = false;
            }

            // The flag is set for every outcome, so validation runs once; later frames check only
            // whether the save exists.
            _hasValdiatedAutoSave = true;
            return result;
        }

        private void RemoveInvalidSave(string saveData)
        {
            SaveManifest.AddSave("MyChildLebensborn_LastInvalidSave", SaveEntryType.Auto, saveData, false);
            SaveManifest.DeleteSave("AutoSave", SaveEntryType.Auto, true);
        }
    }
}
