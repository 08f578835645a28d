using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LantaroHost
{
    /// <summary>
    /// The objects Unity's scenes would hold, built in code when the scene loads: the first scene
    /// ("Loading": services, boot sequence, main menu, developer console) and the scenes the game loads
    /// ("Main", the game, and "Art", which Main's scene root loads beside it). Objects are built inactive,
    /// their inspector fields set, then activated, so Awake sees the fields set as in Unity.
    /// </summary>
    public sealed partial class Scenes
    {
        public const string BootScene = "Loading";
        public const string MainScene = "Main";
        public const string ArtScene = "Art";
        public const string StartMenu = "StartMenu";
        public const string ChapterMenu = "ChapterMenu";

        /// <summary>The chapters the chapter menu offers a button for (ContinueGameFromChapter).</summary>
        public static readonly string[] Chapters = { "FirstChapter", "SecondChapter" };

        public SceneLoader SceneLoader { get; private set; }
        public BootSequence BootSequence { get; private set; }

        readonly Dictionary<string, Menu> _menus = new Dictionary<string, Menu>();

        public void Register()
        {
            SceneManager.RegisterSceneBuilder(BootScene, BuildBoot);
            SceneManager.RegisterSceneBuilder(MainScene, BuildMain);
            SceneManager.RegisterSceneBuilder(ArtScene, BuildArt);
            RegisterItems();
            RegisterCareMore();
            RegisterCare();
            RegisterRooms();
        }

        public bool IsMenuOpen(string name)
        {
            Menu menu;
            return _menus.TryGetValue(name, out menu) && menu != null && menu.gameObject.activeInHierarchy;
        }

        /// <summary>Names of the buttons that can be clicked now.</summary>
        public IEnumerable<string> Clickable()
        {
            return UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.IsInteractable()).Select(b => b.name);
        }

        // ---- Loading: the first scene ----

        void BuildBoot(Scene scene)
        {
            var saveData = Inactive("SaveData");
            saveData.AddComponent<SaveData>();

            var services = Inactive("Services");
            Child<ServiceManager>(services);
            Child<Game>(services);
            Child<AssetBundleService>(services);
            Child<LocalisationService>(services);
            Child<GameEventService>(services);
            Child<DialogueService>(services);
            var sound = Child<SoundService>(services);
            Inspector.Set(sound, "_audioOpenWindow", "SFX/WindowOpen");
            Inspector.Set(sound, "_audioCloseWindow", "SFX/WindowClose");
            Child<PRIBEVAN.Quality.QualitySettingService>(services);
            Child<GameSettingsManager>(services);
            Child<PurchasingService>(services);
            Child<PRIBEVAN.Achievements.AchievementService>(services);
            Child<LoadingService>(services);
            Child<DebugFunctions>(services);
            // Last: the game counts as loaded once the scene service is set up and loading nothing, and a
            // behaviour that starts after that is told at once that the game has loaded. The services
            // above start before it, so they hear GameLoaded when a game has really loaded.
            Child<SceneService>(services);

            var eventSystem = Inactive("EventSystem");
            eventSystem.AddComponent<EventSystem>();

            var console = Inactive("GConsole");
            console.AddComponent<GConsoleQuit>();

            // The main menu: a canvas with the menu manager and its menus; it is switched on when the
            // boot sequence has finished.
            var canvas = Inactive("MenuCanvas");
            var canvasGroup = canvas.AddComponent<CanvasGroup>();
            var menuManager = canvas.AddComponent<MenuManager>();

            var loaderObject = Inactive("SceneLoader");
            SceneLoader = loaderObject.AddComponent<SceneLoader>();
            Inspector.Set(SceneLoader, "_menuCanvasGroup", canvasGroup);

            var start = AddMenu(canvas, StartMenu);
            var chapters = AddMenu(canvas, ChapterMenu);

            var buttons = Child(start.gameObject, "ButtonsGroup");
            var chooser = buttons.AddComponent<ChoseChild>();
            Button(buttons, "KlausButton", chooser.AdoptKlaus);
            Button(buttons, "KarinButton", chooser.AdoptKarin);
            var newGame = Button<NewGame>(buttons, "NewGameButton");
            Inspector.Set(newGame, "_loader", SceneLoader);
            var continueButton = Button<ContinueGame>(buttons, "ContinueButton");
            var chaptersButton = Button<ChangeMenu>(buttons, "ChaptersButton");
            Inspector.Set(chaptersButton, "_menu", chapters);
            Button<ExitGame>(buttons, "QuitButton");

            // The continue and chapter buttons show only when there is an autosave.
            var hasAutoSave = start.gameObject.AddComponent<HasAutoSaveEvent>();
            hasAutoSave.OnHasAutosave.AddPersistentListener(() => continueButton.gameObject.SetActive(true));
            hasAutoSave.OnDontHaveAutosave.AddPersistentListener(() => continueButton.gameObject.SetActive(false));
            var refresh = start.gameObject.AddComponent<RefreshMainMenu>();
            Inspector.Set(refresh, "menuLogo", start.gameObject.AddComponent<Image>());
            refresh.btn1 = continueButton.gameObject;
            refresh.btn2 = chaptersButton.gameObject;
            continueButton.gameObject.SetActive(false);
            chaptersButton.gameObject.SetActive(false);

            // A chapter's button shows only when there is a save of that chapter.
            foreach (var chapter in Chapters)
            {
                var fromChapter = Button<ContinueGameFromChapter>(chapters.gameObject, chapter + "Button");
                Inspector.Set(fromChapter, "ChapterName", chapter);
                var hasChapter = chapters.gameObject.AddComponent<HasChapterSaveEvent>();
                Inspector.Set(hasChapter, "ChapterName", chapter);
                hasChapter.OnHasChapter.AddPersistentListener(() => fromChapter.gameObject.SetActive(true));
                hasChapter.OnDontHaveChapter.AddPersistentListener(() => fromChapter.gameObject.SetActive(false));
            }
            var back = Button<ChangeMenu>(chapters.gameObject, "BackButton");
            Inspector.Set(back, "_menu", start);

            Inspector.Set(menuManager, "_firstMenu", start);
            var options = BuildOptions(services, canvas, start, buttons);
            Inspector.Set(menuManager, "_menus", new[] { start, chapters, options });

            // The boot sequence and its parts; when it finishes, the menu is switched on.
            var boot = Inactive("BootSequence");
            var sequence = BootSequence = boot.AddComponent<BootSequence>();
            var prefsCheck = boot.AddComponent<CheckForExistingPlayerPrefsEntry>();
            prefsCheck.PlayerPrefsEntryName = "MCL_Intro_Seen";
            var introSeen = boot.AddComponent<CreatePlayerPrefsEntryWithBoolName>();
            introSeen.PlayerPrefsEntryName = prefsCheck.PlayerPrefsEntryName;
            introSeen.Value = true;
            // First start: no intro story here, so the entry is written and the part finishes.
            prefsCheck.OnEntryMissing.AddPersistentListener(introSeen.CreateAndSetEntry);
            prefsCheck.OnEntryMissing.AddPersistentListener(prefsCheck.FinishSequence);
            var versionCheck = boot.AddComponent<OutOfDateVersionChecker>();
            var languageCheck = boot.AddComponent<CheckForUpdateToChosenLanguage>();
            sequence.BootSequenceParts.AddRange(new BootSequencePart[] { prefsCheck, versionCheck, languageCheck });
            sequence.OnFinishedBootSequence.AddPersistentListener(() => canvas.SetActive(true));
            sequence.OnFinishedBootSequence.AddPersistentListener(sound.LoadVolumePreferences);

            Activate(saveData, services, eventSystem, console, loaderObject, boot);

            // The boot sequence starts once every service is set up.
            ServiceManager.Instance.OnAllServicesSetup += sequence.StartBootSequence;
        }

        Menu AddMenu(GameObject canvas, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(canvas.transform, false);
            go.AddComponent<CanvasGroup>();
            var menu = go.AddComponent<Menu>();
            Inspector.Set(menu, "_name", name);
            go.SetActive(false);
            _menus[name] = menu;
            return menu;
        }

        // ---- Main: the game; its root loads "Art" (where the locations go) beside it ----

        void BuildMain(Scene scene)
        {
            var root = Root(MainScene, ArtScene);

            var camera = Child<Camera>(root);
            camera.gameObject.name = "Main Camera";
            camera.gameObject.tag = "MainCamera";

            var services = Child(root, "GameServices");
            Child<GameTimeService>(services);
            Child<GameManager>(services);
            Child<ActivityService>(services);
            Child<NavigationService>(services);
            Child<HopeService>(services);
            Child<GlobalEventsService>(services);
            Child<SpawnService>(services);
            Child<GameItemStockerService>(services);
            Child<PickUpStockerService>(services);
            Child<GameSeasonService>(services);

            // The child: its state machine, one object per mood state with its evaluator, and the mood
            // matrix that keeps the traits.
            var child = Child(root, "Child");
            var character = child.AddComponent<Character>();
            child.AddComponent<Live2DController>();
            var matrix = Child<CharacterMoodMatrix>(child);
            Inspector.Set(character, "_moodMatrix", matrix);
            Inspector.Set(matrix, "_character", character);
            State<HappyState>(child, character);
            State<SadState>(child, character);
            State<ShameState>(child, character);
            State<AnxiousState>(child, character);
            State<AngryState>(child, character);
            State<TraumaState>(child, character);

            // The child's Live2D model and the camera it renders with.
            var live2DCamera = Child<Camera>(root);
            live2DCamera.gameObject.name = "Live2DCam";
            var live2DManager = Child<Live2DManager>(services);
            var model = Child<LAppModelProxy>(services);
            model._renderCam = live2DCamera;
            Inspector.Set(live2DManager, "_live2DController", model);

            // The dialogue runner and its panel.
            var dialogue = Child(root, "Dialogue");
            dialogue.AddComponent<Dialogue>();
            dialogue.AddComponent<DialogueImplementation>();
            dialogue.AddComponent<DialogueScreen>();
            BuildDialoguePanel(root);
            BuildItemsUI(root);
            BuildLive2DRepositioner(root);
            BuildChildTouchAreas(root);
            BuildStory(root);
            BuildTime(root);
            BuildFramework(root);

            // The in-game menu: back to the main menu.
            var gameMenu = Child(root, "GameMenu");
            Button<GoBackToMenuCommand>(gameMenu, "BackToMenuButton");

            // The game's developer console commands; they register when the game has loaded.
            var console = Child(root, "GConsoleCommands");
            console.AddComponent<GConsoleMacros>();
            console.AddComponent<GConsoleCustomCommands>();

            Activate(root);
        }

        /// <summary>Art holds its start room, the living room, as a dependency; Navigation replaces it when the player moves.</summary>
        void BuildArt(Scene scene)
        {
            Activate(Root(ArtScene, "Locations/LivingRoom"));
        }

        static void BuildDialoguePanel(GameObject root)
        {
            var panel = Panel<DialoguePanel>(root, "DialoguePanel");
            var speech = Panel<BasicMenuPanel>(panel.gameObject, "DialogueSpeech");
            speech.gameObject.AddComponent<Button>(); // a tap on the speech moves the dialogue on (the runner reads it as a mouse press)
            Inspector.Set(speech, "_startDisabledMenu", true);
            var options = Panel<BasicMenuPanel>(panel.gameObject, "DialogueOptions");
            Inspector.Set(panel, "_otherTextPanel", speech);
            Inspector.Set(panel, "_otherOptionsPanel", options);
            panel.Text = Child(speech.gameObject, "Text").AddComponent<TMPro.TextMeshProUGUI>();
            panel.WaitingText = Child(speech.gameObject, "WaitingText").AddComponent<TMPro.TextMeshProUGUI>();
            var answers = Child(options.gameObject, "Answers").AddComponent<DialogueAnswers>();
            Inspector.Set(answers, "_canvasGroup", options.GetComponent<CanvasGroup>());
            Inspector.Set(answers, "_singleAnswer", Answer(answers, "SingleAnswer", 0));
            Inspector.Set(answers, "_multipleAnswers", new[] { Answer(answers, "Answer0", 0), Answer(answers, "Answer1", 1), Answer(answers, "Answer2", 2) });
            Inspector.Set(panel, "_dialogueAnswers", answers);
        }

        static T Panel<T>(GameObject parent, string name) where T : AbstractNamedPanel
        {
            var go = Child(parent, name);
            go.AddComponent<CanvasGroup>();
            var panel = go.AddComponent<T>();
            Inspector.Set(panel, "_name", name);
            return panel;
        }

        /// <summary>An answer button: its click selects the answer of that index.</summary>
        static DialogueAnswer Answer(DialogueAnswers answers, string name, int index)
        {
            var answer = Button(answers.gameObject, name, () => answers.SelectAnswer(index)).gameObject.AddComponent<DialogueAnswer>();
            Inspector.Set(answer, "_textBox", Child(answer.gameObject, "Text").AddComponent<TMPro.TextMeshProUGUI>());
            return answer;
        }

        /// <summary>A scene's root object: the scene root component named as the scene, with the scenes it loads beside it.</summary>
        static GameObject Root(string name, params string[] dependencies)
        {
            var root = Inactive(name);
            var sceneRoot = root.AddComponent<UISceneRoot>();
            Inspector.Set(sceneRoot, "_sceneName", name);
            Inspector.Set(sceneRoot, "SceneDependency", new List<string>(dependencies));
            return root;
        }

        static void State<T>(GameObject child, Character character) where T : CharacterState
        {
            var state = Child<T>(child);
            var evaluator = state.gameObject.AddComponent<CharacterEvaluator>();
            Inspector.Set(state, "_evaluator", evaluator);
            Inspector.Set(state, "_stateMachine", character);
            Inspector.Set(evaluator, "_state", state);
        }

        // ---- helpers ----

        /// <summary>The scene's objects come alive in order, once their fields are set.</summary>
        static void Activate(params GameObject[] roots)
        {
            foreach (var root in roots) root.SetActive(true);
        }

        static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        static T Child<T>(GameObject parent) where T : Component
        {
            return Child(parent, typeof(T).Name).AddComponent<T>();
        }

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>A button whose click calls the action, wired as in the inspector.</summary>
        static Button Button(GameObject parent, string name, UnityAction onClick)
        {
            var button = Child(parent, name).AddComponent<Button>();
            button.onClick.AddPersistentListener(onClick);
            return button;
        }

        /// <summary>A button whose click runs the IRun component it carries.</summary>
        static T Button<T>(GameObject parent, string name) where T : Component, PRIBEVAN.Commands.IRun
        {
            T run = null;
            var button = Button(parent, name, () => run.Run());
            run = button.gameObject.AddComponent<T>();
            return run;
        }
    }
}
