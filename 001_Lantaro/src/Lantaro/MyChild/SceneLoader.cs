/*
 * Drives the start of a play session. StartLoad runs the Load coroutine, which either restores a
 * save or starts a new game by loading "Main" additively. LoadRuntimeData then fills the rules,
 * properties, mood and game manager from the save or from defaults, and initializeForDay starts
 * the chosen day. The _startedLoad flag and the service manager's FinishedPulse flag block a
 * second load, and PostGameReset clears the local state again. Autosave and chapter save
 * coroutines, with pre and post autosave callbacks, are offered to other code.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Partner;
using SRDebugger.Internal;
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Events;
using Lantaro.MyChild.Model;
using SRDebugger.Services;

namespace Lantaro.MyChild
{
    public class SceneLoader : ManagedBehaviour
    {
        public struct ExportSaveInformation
        {
            public List<ConsoleEntry> ConsoleLog;
            public Dictionary<string, Dictionary<string, object>> SystemInformation;

            /// <summary>
            /// Builds one row per console entry: log type, message and stack trace, plus the repeat
            /// count only when the entry repeated. An entry logged once gives three strings, and
            /// one logged four times gives four strings ending in "4".
            /// </summary>
            public static IList<IList<string>> CreateConsoleDump()
            {
                List<IList<string>> result = new List<IList<string>>();

                SRDebugger.IReadOnlyList<ConsoleEntry> entryLog = Service.Console.Entries;

                foreach (ConsoleEntry entry in entryLog)
                {
                    List<string> entryItems = new List<string>();
                    entryItems.Add(entry.LogType.ToString());
                    entryItems.Add(entry.Message);
                    entryItems.Add(entry.StackTrace);

                    if (entry.Count > 1)
                    {
                        entryItems.Add(entry.Count.ToString());
                    }

                    result.Add(entryItems);
                }

                return result;
            }
        }
        
        [SerializeField] private CanvasGroup _menuCanvasGroup;
        [SerializeField] private AbstractPanel _loadingPanel;
        [SerializeField] private GameObject _loadingSceneUIGameobject;
        [SerializeField] private AbstractPanel _startedLoadingPanel;
        [SerializeField] private bool _editorLoadNewOnly;
        [SerializeField] private bool _editorDumpGameLoad;
        /// <summary>
        /// Day a new game starts at. OnAwake raises values below 1 to 1, and FinaliseLoadOfNewGame
        /// reads only the build value.
        /// </summary>
        [SerializeField] private int _startAtDayEditor;
        [SerializeField] private int _startAtDayBuild;
        [SerializeField] private OverrideCharacterName _overrideCharacter;
        /// <summary>
        /// Selects the save that Load restores. A save load requested with an empty name switches
        /// these to "AutoSave" and SaveEntryType.Auto.
        /// </summary>
        public string nameOfSaveToLoad = String.Empty;
        public SaveEntryType typeOfSaveToLoad = SaveEntryType.Manual;

        private bool _startedLoad = false;

        /// <summary>
        /// Set by the callback passed to SaveManager.TryLoad. Load polls it before reading any
        /// runtime data.
        /// </summary>
        public bool HasLoadedSaveFile { get; private set;} = false;

        protected override void OnAwake()
        {
            base.OnAwake();

            if (_startAtDayBuild < 1) { _startAtDayBuild = 1; }
            if (_startAtDayEditor < 1) { _startAtDayEditor = 1; }

            Application.backgroundLoadingPriority = ThreadPriority.High;
            Log.ResetLog();
        }

        public void SetBuildStartDate(int newday)
        {
            _startAtDayEditor = newday;
            _startAtDayBuild = newday;
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        /// <summary>
        /// Bails out with an error when a day has already finished initialising or a load is
        /// running. Otherwise it marks the load started, shows the started-loading panel, hides the
        /// loading scene UI and runs Load. useAutoSave decides whether Load tries a save at all.
        /// </summary>
        public void StartLoad(bool useAutoSave)
        {
            if (Singleton<ServiceManager>.Instance.FinishedPulse || _startedLoad)
            {
                PRIBEVAN.Log.Error(nameof(PRIBEVAN.Game), "Already started loading, bailing out again");
                return;
            }

            _startedLoad = true;
            if (_startedLoadingPanel != null) { _startedLoadingPanel.Enable(); }
            if (_loadingSceneUIGameobject != null) { _loadingSceneUIGameobject.SetActive(false); }
            StartCoroutine(Load(useAutoSave));
        }

        /// <summary>
        /// The Conditional attribute keeps calls only in editor builds. Any choice other than None
        /// writes its enum name to the "ChosenCharacter" global property.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        private void OverrideCharacterInEditor()
        {
            if (_overrideCharacter != OverrideCharacterName.None)
            {
                GlobalProperties.Set("ChosenCharacter", _overrideCharacter.ToString());
            }
        }

        /// <summary>
        /// Restores the menu and loading UI, deregisters and clears global properties, clears both
        /// rule sets and resets the flags and save selection. This lets StartLoad's _startedLoad
        /// check pass again.
        /// </summary>
        public override void PostGameReset()
        {
            base.PostGameReset();

            if (_startedLoadingPanel != null) { _startedLoadingPanel.DisableInstant(); }
            if (_loadingSceneUIGameobject != null) { _loadingSceneUIGameobject.SetActive(true); }
            _menuCanvasGroup.gameObject.SetActive(true);

            GlobalProperties.Instance.DeregisterAll();
            GlobalProperties.Instance.Clear();
            GameRules<FrameworkRules>.Instance.Clear();
            GameRules<MyChildRules>.Instance.Clear();
            _startedLoad = false;
            HasLoadedSaveFile = false;
            nameOfSaveToLoad = String.Empty;
            typeOfSaveToLoad = SaveEntryType.Manual;
        }

        /// <summary>
        /// Returns false and logs when TryLoad fails. On success the completion callback later sets
        /// HasLoadedSaveFile.
        /// </summary>
        private bool LoadAutosave(out LebensbornSaveFile saveFile)
        {
            if (SaveManager.TryLoad(nameOfSaveToLoad, typeOfSaveToLoad, this, out saveFile, () => HasLoadedSaveFile = true))
            {
                return true;
            }

            UnityEngine.Debug.LogError("Failure. Can't load!");
            return false;
        }

        /// <summary>
        /// Waits one frame, then until SceneService reports loaded, then one more frame before
        /// touching the rules.
        /// </summary>
        private IEnumerator LoadRuntimeData(LebensbornSaveFile saveFile = default)
        {
            yield return null;

            while (!SceneService.Instance.IsLoaded)
            {
                yield return null;
            }

            yield return null;
            bool loadedFrameworkRules;
            bool loadedGameProperties;
            bool loadedChildRules;

            // Without a save, the rules and global properties load their defaults. With a save,
            // each loads from the save's Rules entry keyed by its type name, e.g.
            // "FrameworkRules". In both branches the child rules load one frame later.
            if (saveFile == null)
            {
                loadedFrameworkRules = GameRules<FrameworkRules>.Instance.LoadAllRules();
                loadedGameProperties = GlobalProperties.Instance.LoadAllRules();
                yield return null;
                loadedChildRules = GameRules<MyChildRules>.Instance.LoadAllRules();
                if (!loadedChildRules || !loadedGameProperties || !loadedFrameworkRules)
                {
                    Log.Error("Failed to load rules");
                }
            }
            else
            {
                loadedFrameworkRules = GameRules<FrameworkRules>.Instance.LoadAllRules(saveFile.Rules[typeof(FrameworkRules).Name]);
                loadedGameProperties = GlobalProperties.Instance.LoadAllRules(saveFile.Rules[typeof(GlobalProperties).Name]);
                yield return null;
                loadedChildRules = GameRules<MyChildRules>.Instance.LoadAllRules(saveFile.Rules[typeof(MyChildRules).Name]);
            }

            if (!loadedChildRules || !loadedGameProperties || !loadedFrameworkRules)
            {
                Log.Error("Failed to load rules");
            }

            // A mood matrix or game manager that is not registered with Game is logged, and its
            // load counts as failed. Each part takes the save's data when present and otherwise
            // the Default value. The data model version comes from the save, or from
            // Game.DataModelVersion for a new game.
            CharacterMoodMatrix moodState = Game.Find<CharacterMoodMatrix>();
            GameManager gameManager = Game.Find<GameManager>();
            Log.ErrorIf(nameof(Load), moodState == null, $"{typeof(CharacterMoodMatrix)} is not registered to game", this);
            Log.ErrorIf(nameof(Load), gameManager == null, $"{typeof(GameManager)} is not registered to game", this);
            CharacterMoodState moodData = saveFile != null && saveFile.MoodState != null ? saveFile.MoodState : CharacterMoodState.Default;
            int dataModel = saveFile != null ? saveFile.DataModelVersion : Game.DataModelVersion;
            if (moodState == null || !moodState.Load(moodData, dataModel)) { Log.Error("Failed to inject buff values during game load", this); }
            GameState gameData = saveFile != null && saveFile.GameState != null ? saveFile.GameState : GameState.Default;
            if (gameManager == null || !gameManager.Load(gameData, dataModel)) { Log.Error("Failed to inject game manager values during game load", this); }
        }

        private IEnumerator Load(bool loadFromSave = false)
        {
            yield return null;

            if (loadFromSave && string.IsNullOrEmpty(nameOfSaveToLoad))
            {
                nameOfSaveToLoad = "AutoSave";
                typeOfSaveToLoad = SaveEntryType.Auto;
            }

            // Even with loadFromSave true, a save the manifest does not list leads to a new game.
            if (loadFromSave && SaveManifest.HasSave(nameOfSaveToLoad, typeOfSaveToLoad))
            {
                LebensbornSaveFile saveFile;

                // A failed TryLoad ends the coroutine here, so the loading panels stay up and no
                // autosave is written.
                if (!LoadAutosave(out saveFile))
                {
                    yield break;
                }

                // This make sure the data has loaded before loading all the runtime data
                while (!HasLoadedSaveFile)
                {
                    yield return null;
                }

                Dialogue.ClearStatistics();

                yield return LoadRuntimeData(saveFile);

                FinaliseLoadOfSaveGame();
            }
            else
            {
                // New game: default dialogue statistics are created and saved, "Main" is loaded
                // additively and awaited, then runtime data loads from defaults.
                Dialogue.CreateAndSaveDefaultStatisticsList();
                yield return SceneService.LoadScene("Main", null, LoadSceneMode.Additive);
                yield return LoadRuntimeData(null);
                Dialogue.ClearStatistics();
                FinaliseLoadOfNewGame();
            }

            _loadingPanel = Game.Find<LoadingPanel>();

            if (_loadingPanel != null)
            {
                _loadingPanel.Disable();
            }

            if (_startedLoadingPanel != null) { _startedLoadingPanel.Disable(); }

            // Both load paths end here by writing the autosave slot.
            if (!SaveManager.TrySave<LebensbornSaveFile>("AutoSave", SaveEntryType.Auto))
            {
                Log.Error("Save", "Failed to create autosave after load");
            }
        }

        private void FinaliseLoadOfSaveGame()
        {
            _menuCanvasGroup.gameObject.SetActive(false);
            // Resumes at the saved "Day" property, or at day 0 when it is absent.
            int day = GlobalProperties.Get<int>("Day", 0);
            initializeForDay(day);
        }

        private void FinaliseLoadOfNewGame()
        {
            _menuCanvasGroup.gameObject.SetActive(false);
            initializeForDay(_startAtDayBuild, true);
        }

        private Action PreAutoSaveEvent;

        /// <summary>
        /// Removing before adding keeps each callback registered at most once. Registering the same
        /// method twice still gives one call per autosave.
        /// </summary>
        public void RegisterForPreAutoSaveEvent(Action callback)
        {
            PreAutoSaveEvent -= callback;
            PreAutoSaveEvent += callback;
        }

        public void DeregisterForPreAutoSaveEvent(Action callback)
        {
            PreAutoSaveEvent -= callback;
        }

        private Action PostAutoSaveEvent;

        public void RegisterForPostAutoSaveEvent(Action callback)
        {
            PostAutoSaveEvent -= callback;
            PostAutoSaveEvent += callback;
        }

        public void DeregisterForPostAutoSaveEvent(Action callback)
        {
            PostAutoSaveEvent -= callback;
        }

        /// <summary>
        /// Starts a timer of 10 that calls OnSaveTimeout, then runs the pre-save callbacks, waits
        /// for AutoSaving, runs the post-save callbacks and removes the timer. The timeout message
        /// is therefore logged only if the timer fires before removal.
        /// </summary>
        public IEnumerator StartAutosave()
        {
            GameTimeService.Instance.StartTimer(10, OnSaveTimeout);

            if (PreAutoSaveEvent != null) { PreAutoSaveEvent.Invoke(); }
            
            yield return StartCoroutine(AutoSaving());
            
            if (PostAutoSaveEvent != null) { PostAutoSaveEvent.Invoke(); }

            GameTimeService.Instance.RemoveTimer(OnSaveTimeout);
        }

        private void OnSaveTimeout()
        {
            Log.Remote(Log.RemoteMessageType.Event, $"Autosave timed out on day: {GlobalProperties.Get<int>("Day", 0)}");
        }

        public IEnumerator AutoSaving()
        {
            yield return null;

            if (!SaveManager.TrySave<LebensbornSaveFile>("AutoSave", SaveEntryType.Auto))
            {
                Log.Error("Progress FAILED to save...");
            }
        }

        /// <summary>
        /// Works like AutoSaving but writes a chapter save under the given name.
        /// </summary>
        public IEnumerator ChapterSaving(string chapterName)
        {
            yield return null;

            if (!SaveManager.TrySave<LebensbornSaveFile>(chapterName, SaveEntryType.Chapter))
            {
                Log.Error("Progress FAILED to save...");
            }
        }

        /// <summary>
        /// On success it broadcasts GameLoaded, loads the day configuration, pulses every global
        /// property listener and sets FinishedPulse, which makes later StartLoad calls bail out. On
        /// failure it only logs.
        /// </summary>
        private void initializeForDay(int day, bool overrideStateWithStartupMacros = false)
        {
            if (GameManager.Instance.StartAtSpecificDay(day, overrideStateWithStartupMacros))
            {
                gameObject.Broadcast<GameLoaded>();
                GameTimeService.Instance.LoadDayConfig(true);
                GlobalProperties.PulseAllListeners();
                Singleton<ServiceManager>.Instance.FinishedPulse = true;
            }
            else
            {
                Log.Error("Day", $".........Failed to initialise!...........");
            }
        }
    }
}
