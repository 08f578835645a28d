/*
 * Loads and saves every rule type of the game as one dataset, through the GameRules base class.
 * LoadAllRules clears the current rules and loads each type in a fixed order. Only if every load
 * succeeds does it run PostProcess and a forced generation-0 garbage collection. SaveAllRules
 * writes the same types in the same order. The parameterless overloads first obtain the dataset
 * definition for MyChildRules and return false if that lookup fails.
 */
using PRIBEVAN;
using Model;
using Lantaro.MyChild.Model;
using Partner;
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class MyChildRules : GameRules<MyChildRules>, IInitialise
    {
        public override bool LoadAllRules(RuleDatasetDefinition definition)
        {
            Clear();
            // The && chain short-circuits. The first loader that returns false skips every later
            // type, and because Clear has already run, the rule set is left partly filled.
            var loaded = LoadFrom<Trait>(definition)
                && LoadFrom<Model.IDayConfig>(definition)
                && LoadFrom<Activity>(definition)
                && LoadFrom<IMajorTimePeriod>(definition)
                && LoadFrom<IWaitForCondition>(definition)
                && LoadFrom<Model.IDaySkipper>(definition)
                && LoadFrom<INavigation>(definition)
                && LoadFrom<IPromiseActivity>(definition)
                && LoadFrom<ICalendarDay>(definition)
                && LoadFrom<ContextualDialogue>(definition)
                && LoadFrom<MemoryNotification>(definition)
                && LoadFrom<OutOfResourceNotification>(definition)
                && LoadFrom<GameAlertNotification>(definition)
                && LoadFrom<ActivityPromptNotification>(definition)
                && LoadFrom<MailNotification>(definition)
                && LoadFrom<TutorialNotification>(definition)
                && LoadFrom<NoteNotification>(definition)
                && LoadFrom<ChildState>(definition)
                && LoadFrom<GameItem>(definition)
                && LoadFrom<GameInventory>(definition)
                && LoadFrom<GameItemStocker>(definition)
                && LoadFrom<PickUpStocker>(definition)
                && LoadFrom<GlobalEventMacro>(definition)
                && LoadFrom<GameSeason>(definition)
                && LoadFrom<CrisisCondition>(definition)
                && LoadFrom<HopeTreshold>(definition)
                && LoadFrom<PageRule>(definition)
                && LoadFrom<Chapter>(definition)
                && LoadFrom<Live2DCharacter>(definition)
                && LoadFrom<GameStat>(definition)
                ;
            // On failure the message reports how many loaders are registered, or "null" when there
            // are none, and PostProcess is not run.
            if (!loaded)
            {
                Log.Error("Rules", "Rules failed to load - loaders are : " + (_loaders.IsNullOrEmpty() ? "null" : _loaders.Count.ToString()));
                return false;
            }

            // PostProcess runs only after every type has loaded, so any cross-rule lookup made
            // there sees the whole set, whatever order the types were loaded in.
            PostProcess();
            // Forces an immediate collection of generation 0 only. Older generations are not
            // collected by this call.
            System.GC.Collect(0, GCCollectionMode.Forced);
            return loaded;
        }

        public override bool LoadAllRules()
        {
            RuleDatasetDefinition dataset;
            // Loading passes true as the last argument of the dataset lookup, and SaveAllRules()
            // passes false.
            if (!TryLoadRuleCollectionDatasetDefinition<MyChildRules>(out dataset, true))
            {
                return false;
            }

            return LoadAllRules(dataset);
        }

        public override bool SaveAllRules(RuleDatasetDefinition definition)
        {
            // Types are written in the same order as they are loaded. A failing SaveTo stops the
            // chain, so later types are not written and false is returned.
            return
                SaveTo<Trait>(definition) &&
                SaveTo<Model.IDayConfig>(definition) &&
                SaveTo<Activity>(definition) &&
                SaveTo<IMajorTimePeriod>(definition) &&
                SaveTo<IWaitForCondition>(definition) &&
                SaveTo<Model.IDaySkipper>(definition) &&
                SaveTo<INavigation>(definition) &&
                SaveTo<IPromiseActivity>(definition) &&
                SaveTo<ICalendarDay>(definition) &&
                SaveTo<ContextualDialogue>(definition) &&
                SaveTo<MemoryNotification>(definition) &&
                SaveTo<OutOfResourceNotification>(definition) &&
                SaveTo<GameAlertNotification>(definition) &&
                SaveTo<ActivityPromptNotification>(definition) &&
                SaveTo<MailNotification>(definition) &&
                SaveTo<TutorialNotification>(definition) &&
                SaveTo<NoteNotification>(definition) &&
                SaveTo<ChildState>(definition) &&
                SaveTo<GameItem>(definition) &&
                SaveTo<GameInventory>(definition) &&
                SaveTo<GameItemStocker>(definition) &&
                SaveTo<PickUpStocker>(definition) &&
                SaveTo<GlobalEventMacro>(definition) &&
                SaveTo<GameSeason>(definition) &&
                SaveTo<CrisisCondition>(definition) &&
                SaveTo<HopeTreshold>(definition) &&
                SaveTo<PageRule>(definition) &&
                SaveTo<Chapter>(definition) &&
                SaveTo<Live2DCharacter>(definition) &&
                SaveTo<GameStat>(definition);
        }

        public override bool SaveAllRules()
        {
            RuleDatasetDefinition dataset;
            if (!TryLoadRuleCollectionDatasetDefinition<MyChildRules>(out dataset, false))
            {
                return false;
            }

            return SaveAllRules(dataset);
        }
    }
}
