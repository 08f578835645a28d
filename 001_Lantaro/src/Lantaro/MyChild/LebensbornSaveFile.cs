/*
 * Saves and restores a game by writing three rule collections plus snapshots of the game state and
 * the mood state. Save stores the framework rules, the global properties and the MyChild rules
 * through SaveRuleData, which records each collection's dataset definition in Rules and points it
 * at the save subdirectory; Save then captures GameState and MoodState. Load reads the same three
 * collections back from Rules and starts a coroutine that loads the main scene additively.
 */
using System.Collections;
using PRIBEVAN;
using Partner;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public class LebensbornSaveFile : SaveFile
    {
        public const string AutoSaveLocation = "MyChildLebensborn";
        public const string InvalidSaveLocation = "MyChildLebensborn_LastInvalidSave";

        [JsonProperty("GameState")]
        public GameState GameState { get; private set; }
        [JsonProperty]
        public CharacterMoodState MoodState { get; private set; }

        public override bool Load(MonoBehaviour behaviour, System.Action callback)
        {
            // Entries are read by typeof(...).Name, so they must match the names SaveRuleData
            // wrote; all three loads finish before the scene starts loading.
            GameRules<FrameworkRules>.Instance.LoadAllRules(Rules[typeof(FrameworkRules).Name]);
            GlobalProperties.Instance.LoadAllRules(Rules[typeof(GlobalProperties).Name]);
            GameRules<MyChildRules>.Instance.LoadAllRules(Rules[typeof(MyChildRules).Name]);

            // Returns true at once; the scene load finishes later, inside the coroutine running on
            // the given behaviour.
            behaviour.StartCoroutine(LoadGame(callback));
            return true;
        }

        private IEnumerator LoadGame(System.Action callback)
        {
            yield return SceneService.LoadScene("Main", null, LoadSceneMode.Additive);

            // The callback runs after the LoadScene wait resumes, and the loop below then keeps
            // the coroutine alive until SceneService reports IsLoaded.
            if (callback != null)
                callback();

            while (!SceneService.Instance.IsLoaded)
                yield return null;
        }

        private string GetSaveStateString(bool hasSavedFramework, bool hasSavedMyChildRules, bool hasSavedGlobalProperties,
            bool hasGameData, bool hasMoodData)
        {
            // Builds one line per flag, for example "hasSavedFramework: True"; the game and mood
            // data are labelled GameManager and CharacterMoodMatrix.
            var stateStringBuilder = new System.Text.StringBuilder();
            stateStringBuilder.Append("State");
            stateStringBuilder.Append("\nhasSavedFramework: ");
            stateStringBuilder.Append(hasSavedFramework);
            stateStringBuilder.Append("\nhasSavedMyChildRules: ");
            stateStringBuilder.Append(hasSavedMyChildRules);
            stateStringBuilder.Append("\nhasSavedGlobalProperties: ");
            stateStringBuilder.Append(hasSavedGlobalProperties);
            stateStringBuilder.Append("\nGameManager: ");
            stateStringBuilder.Append(hasGameData);
            stateStringBuilder.Append("\nCharacterMoodMatrix: ");
            stateStringBuilder.Append(hasMoodData);
            return stateStringBuilder.ToString();
        }

        private bool SaveRuleData<TCollection>(TCollection collection, string subdirectory) where TCollection : AbstractRules, IRuleManager, new()
        {
            // A missing or uninitialised collection fails before Rules is touched.
            if (collection == null || !collection.Initialised) { Log.Error("Collection did not initialise!"); return false; }

            RuleDatasetDefinition ruleCollectionDatasetDefinition;
            if (!collection.TryLoadRuleCollectionDatasetDefinition<TCollection>(out ruleCollectionDatasetDefinition, false))
            {
                Log.Error($"Failed to get dataset def for: {typeof(TCollection).Name} dataset: {ruleCollectionDatasetDefinition}");
                return false;
            }

            if (Rules == null)
                Rules = new System.Collections.Generic.Dictionary<string, RuleDatasetDefinition>();

            string name = typeof(TCollection).Name;
            Rules.AddOrUpdate(name, ruleCollectionDatasetDefinition);
            ruleCollectionDatasetDefinition.Subdirectory = subdirectory;
            if (ruleCollectionDatasetDefinition.HasDefinitions)
            {
                foreach (var rule in ruleCollectionDatasetDefinition.Definitions)
                {
                    // Definitions stored as resources keep their location; every other definition
                    // is redirected to the save subdirectory.
                    if (rule.Value.Location == PRIBEVAN.Storage.StorageLocationType.Resource)
                        continue;
                    rule.Value.Subdirectory = subdirectory;
                }
            }

            return collection.SaveAllRules(ruleCollectionDatasetDefinition);
        }

        public override bool Save(string saveName, string subdirectory = null)
        {
            // The flags start false and are set one by one, so after an exception they show which
            // steps had finished. For example, a throw while saving the MyChild rules leaves the
            // framework and global property flags true and the other three false.
            bool hasSavedFramework = false;
            bool hasSavedMyChildRules = false;
            bool hasSavedGlobalProperties = false;
            bool hasGameData = false;
            bool hasMoodData = false;
            try
            {
                hasSavedFramework = SaveRuleData(GameRules<FrameworkRules>.Instance, subdirectory);
                hasSavedGlobalProperties = SaveRuleData(GlobalProperties.Instance, subdirectory);
                hasSavedMyChildRules = SaveRuleData(MyChildRules.Instance, subdirectory);

                // Fresh state objects are filled by the game manager and the mood matrix. On
                // failure the Default states are stored instead, so both properties are set even
                // when the save fails, unless an exception is thrown first.
                var gameState = new GameState();
                var moodState = new CharacterMoodState();
                hasGameData = Game.Find<GameManager>().Save(gameState);
                hasMoodData = Game.Find<CharacterMoodMatrix>().Save(moodState);

                GameState = hasGameData ? gameState : GameState.Default;
                MoodState = hasMoodData ? moodState : CharacterMoodState.Default;

                // All five steps must succeed; any single false sends the state report and returns
                // false.
                var hasSaved = hasSavedFramework && hasSavedMyChildRules && hasSavedGlobalProperties && hasGameData && hasMoodData;
                if (hasSaved)
                    return true;

                Log.Remote(Log.RemoteMessageType.Save, $"保存文件: {saveName}\n{GetSaveStateString(hasSavedFramework, hasSavedMyChildRules, hasSavedGlobalProperties, hasGameData, hasMoodData)}");
                Debug.Log($"保存文件1: {saveName}");
                return false;
            }
            catch (System.Exception exception)
            {
                // Exceptions are not rethrown: they are reported with their message and stack
                // trace, and the save returns false.
                Log.Remote(Log.RemoteMessageType.Save, $"保存文件: {saveName}\n{GetSaveStateString(hasSavedFramework, hasSavedMyChildRules, hasSavedGlobalProperties, hasGameData, hasMoodData)}" +
                    $"\nmessage: {exception.Message}\nstack:\n{exception.StackTrace}");
                Debug.Log($"保存文件2: {saveName}");
                return false;
            }
        }
    }
}
