/*
 * Builds the language list by instantiating one prefab under this transform for every localisation
 * language at start, filling in its name, flag and border.
 */
using PRIBEVAN;
using PRIBEVAN.Localisation;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class LanguageSelectionPopulater : ManagedBehaviour
    {
        public GameObject SpawnablePrefab;
        public int NumberOfPrefabsToSpawn;

        protected override void OnStart()
        {
            base.OnStart();
            var languages = FrameworkRules.Get<ILocalisationLanguage>();
            SpawnPrefabs(languages);
        }
        private void SpawnPrefabs(List<ILocalisationLanguage> languages)
        {
            foreach (var language in languages)
            {
                // The prefab must carry a LanguageOption component, otherwise GetComponent returns
                // null and the assignment throws.
                var go = Instantiate(SpawnablePrefab, transform);
                LanguageOption lo = go.GetComponent<LanguageOption>();
                lo.LanguageName = language.Name;
                lo.LoadFlag(language.GetFlagResourcePath());
                lo.UpdateBorder();
            }
        }

        /// <summary>
        /// Editor context-menu helper that spawns placeholder options named by index, 0 upwards,
        /// without flags or borders.
        /// </summary>
        [ContextMenu("Spawn prefabs")]
        private void SpawnPrefabs()
        {
            for (int i = 0; i < NumberOfPrefabsToSpawn; i++)
            {
                var go = Instantiate(SpawnablePrefab, transform);
                LanguageOption lo = go.GetComponent<LanguageOption>();
                lo.LanguageName = i.ToString();
            }
        }
    }
}
