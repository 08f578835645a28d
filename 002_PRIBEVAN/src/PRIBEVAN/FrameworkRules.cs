/*
 * Framework rule manager that loads and saves six rule collections: game events, goals,
 * achievements, notification configs, localisation languages and quality settings. The dataset
 * definition comes from Resources. Loading restricts every definition to bundled Resources data,
 * clears state, loads each type in order, then post-processes them together.
 */
using PRIBEVAN;
using PRIBEVAN.Notifications;
using PRIBEVAN.Storage;
using Partner;
using System;
using System.Linq;

namespace PRIBEVAN
{
    public class FrameworkRules : GameRules<FrameworkRules>, IInitialise
    {
        public override bool LoadAllRules()
        {
            RuleDatasetDefinition dataset;
            if (!TryLoadRuleCollectionDatasetDefinition<FrameworkRules>(out dataset, onlyLoadBundledRules: true))
            {
                Log.Error("Failed to load rules from current dataset");
                return false;
            }

            return LoadAllRules(dataset);
        }

        public override bool LoadAllRules(RuleDatasetDefinition datasetDefinition)
        {
            // Clearing first drops path caches built from earlier settings.
            Clear();

            // && short-circuits, so the first LoadFrom that returns false skips the later types.
            var loaded =
                LoadFrom<IGameEvent>(datasetDefinition) &&
                LoadFrom<IGoal>(datasetDefinition) &&
                LoadFrom<IAchievement>(datasetDefinition) &&
                LoadFrom<INotificationConfig>(datasetDefinition) &&
                LoadFrom<Localisation.ILocalisationLanguage>(datasetDefinition) &&
                LoadFrom<IQualitySetting>(datasetDefinition);

            if (loaded == false)
            {
                var message = "Rules failed to load - loaders are : " + (_loaders.IsNullOrEmpty() ? "null" : _loaders.Count.ToString());
                Log.Error("Rules", message);
                return false;
            }

            // Runs only after all six types loaded, so collections can link to each other.
            PostProcess();

            // clean up temporary objects generated during loading
            GC.Collect(0, GCCollectionMode.Forced);

            return loaded;
        }

        public override bool SaveAllRules()
        {
            RuleDatasetDefinition rulesDefinition;

            //don't care if we're bundling or not as we want to save both sets of rules!
            if (!TryLoadRuleCollectionDatasetDefinition<FrameworkRules>(out rulesDefinition))
            {
                Log.Error("Failed to load rules from current dataset");
                return false;
            }

            return SaveAllRules(rulesDefinition);
        }

        public override bool SaveAllRules(RuleDatasetDefinition datasetDefinition)
        {
            // Stops at the first failed save; later types are not written.
            return SaveTo<IGameEvent>(datasetDefinition) &&
                   SaveTo<IGoal>(datasetDefinition) &&
                   SaveTo<IAchievement>(datasetDefinition) &&
                   SaveTo<INotificationConfig>(datasetDefinition) &&
                   SaveTo<Localisation.ILocalisationLanguage>(datasetDefinition) &&
                   SaveTo<IQualitySetting>(datasetDefinition);
        }
    }
}
