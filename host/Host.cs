using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace LantaroHost
{
    /// <summary>
    /// The start: does Unity's part for the game. It sets the stand-in engine up, loads the first scene
    /// (built in code by <see cref="Scenes"/>), runs frames on a fixed step and takes input lines:
    /// "click NAME" clicks the named object, "drag NAME [VALUE]" drags it, "look NAME" prints what it shows,
    /// "srinfo"/"sroption" reach SRDebugger's panel, any other line goes to the game's developer console.
    /// </summary>
    public sealed class Host
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>Environment variable read for the persistent data folder when no argument is given.</summary>
        public const string DataFolderVariable = "LANTARO_DATA";

        /// <summary>Environment variable read for the server folder (asset bundles) when no second argument is given.</summary>
        public const string ServerFolderVariable = "LANTARO_SERVER";

        /// <summary>Game time given to the game after each input line before the next one is taken.</summary>
        public const float SettleSeconds = 2f;

        /// <summary>Game time the boot may take to reach the main menu.</summary>
        public const float BootSeconds = 60f;

        public Scenes Scenes { get; }

        /// <summary>The log lines since the boot (what the console shows).</summary>
        public List<string> Log { get; } = new List<string>();

        public bool Quit => Engine.QuitRequested;

        Host(Scenes scenes)
        {
            Scenes = scenes;
        }

        /// <summary>
        /// Sets the engine up with the given persistent data folder, loads the first scene and runs frames
        /// until the main menu is open (or the boot time is up). With a server folder, the game's http(s) addresses
        /// (asset bundles) are served from it; without one there is no network.
        /// </summary>
        public static Host Boot(string persistentDataPath, string serverFolder = null)
        {
            Engine.Reset();
            string root = ProjectRoot();
            Resources.AddFolder(Path.Combine(root, "001_Lantaro", "Resources"));
            Resources.AddFolder(Path.Combine(root, "002_PRIBEVAN", "Resources"));
            if (!string.IsNullOrEmpty(persistentDataPath))
            {
                Application.persistentDataPath = Path.GetFullPath(persistentDataPath);
            }
            UnityEngine.Networking.UnityWebRequest.LocalRoot = string.IsNullOrEmpty(serverFolder) ? null : Path.GetFullPath(serverFolder);

            var host = new Host(new Scenes());
            Application.logMessageReceived += (message, stack, type) => host.Log.Add(message);
            host.Scenes.Register();
            SceneManager.LoadScene(Scenes.BootScene);
            host.RunUntil(() => host.Scenes.IsMenuOpen(Scenes.StartMenu), BootSeconds);
            host.Settle(); // the menu's objects start (and register) before the first input, as in Unity
            Debug.Log(host.Scenes.IsMenuOpen(Scenes.StartMenu)
                ? "[Host] Main menu open: " + Scenes.StartMenu + ", language " + LocalisationService.Instance.Language + ". Clickable: " + string.Join(", ", host.Scenes.Clickable())
                : "[Host] The main menu did not open. Clickable: " + string.Join(", ", host.Scenes.Clickable()));
            return host;
        }

        /// <summary>The repository's stand-in for the asset bundle server (a folder the server argument may name).</summary>
        public static string RepositoryServerFolder => Path.Combine(ProjectRoot(), "host", "Server");

        static string ProjectRoot()
        {
            var meta = typeof(Host).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == "ProjectRoot");
            return meta != null ? meta.Value : Directory.GetCurrentDirectory();
        }

        public void Frame()
        {
            Engine.Frame(FrameTime);
        }

        /// <summary>Runs frames for the given game time, stopping early if the game quits.</summary>
        public void RunFor(float seconds)
        {
            for (float t = 0f; t < seconds && !Quit; t += FrameTime) Frame();
        }

        /// <summary>Runs frames until the condition holds; false if the time ran out or the game quit first.</summary>
        public bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            for (float t = 0f; t < maxSeconds && !Quit; t += FrameTime)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>
        /// Takes one input line: "click NAME" sends a pointer click to the active object of that name, any
        /// other line goes to the developer console. Then the game runs until loads are done. Returns the
        /// answer: the console's, or after a click the buttons that can be clicked then.
        /// </summary>
        public string Line(string line)
        {
            line = line.Trim();
            string answer;
            if (line.Length == 0)
            {
                answer = null;
            }
            else if (line.StartsWith("click ", StringComparison.OrdinalIgnoreCase))
            {
                answer = Click(line.Substring(6).Trim());
                if (answer == null)
                {
                    Settle();
                    return "Clickable: " + string.Join(", ", Scenes.Clickable());
                }
            }
            else if (line.StartsWith("drag ", StringComparison.OrdinalIgnoreCase))
            {
                answer = Drag(line.Substring(5).Trim());
            }
            else if (line.StartsWith("look ", StringComparison.OrdinalIgnoreCase))
            {
                return Look(line.Substring(5).Trim());
            }
            else if (line.StartsWith("srinfo ", StringComparison.OrdinalIgnoreCase))
            {
                return SRDebugger.OptionsPanel.Info(line.Substring(7).Trim());
            }
            else if (line.StartsWith("sroption ", StringComparison.OrdinalIgnoreCase))
            {
                var parts = line.Substring(9).Trim().Split(new[] { ' ' }, 2);
                answer = SRDebugger.OptionsPanel.Set(SROptions.Current, parts[0], parts.Length > 1 ? parts[1] : null);
            }
            else
            {
                answer = GConsole.Eval(line);
            }
            Settle();
            return answer;
        }

        /// <summary>
        /// Sends a pointer click to the active object of that name, as Unity's EventSystem does for a tap: the
        /// pointer goes onto the object, and the click reaches it only if the raycaster hits it (not a disabled image).
        /// </summary>
        public string Click(string name)
        {
            var target = GameObject.Find(name);
            if (target == null)
            {
                return "No active object named '" + name + "'. Clickable: " + string.Join(", ", Scenes.Clickable());
            }
            // A tap is also a press of the mouse button (Input) in the frame before the click, which e.g. moves a dialogue on.
            Input.FeedMousePosition(ScreenPoint(target, 0.5f, 0.5f));
            Input.FeedKey(KeyCode.Mouse0, true);
            Frame();
            Input.FeedKey(KeyCode.Mouse0, false);
            var graphic = target.GetComponent<UnityEngine.UI.Graphic>();
            if (graphic == null || graphic.enabled) Pointer(target, ExecuteEvents.pointerClickHandler);
            return null;
        }

        /// <summary>
        /// A mouse drag: with a value, moves the slider of that name to it; else holds the button down and sweeps the
        /// pointer across the object row by row (begin drag, drag at each step, end drag), then lets go.
        /// </summary>
        public string Drag(string args)
        {
            var parts = args.Split(new[] { ' ' }, 2);
            var target = GameObject.Find(parts[0]);
            if (target == null)
            {
                return "No active object named '" + parts[0] + "'. Clickable: " + string.Join(", ", Scenes.Clickable());
            }
            if (parts.Length > 1)
            {
                var slider = target.GetComponent<UnityEngine.UI.Slider>();
                float value;
                if (slider == null || !float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                    return "'" + parts[0] + "' is no slider to set to '" + parts[1] + "'";
                slider.value = value;
                return parts[0] + " = " + slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            Input.FeedMousePosition(ScreenPoint(target, 0.05f, 0.9f));
            Input.FeedKey(KeyCode.Mouse0, true);
            Frame();
            Pointer(target, ExecuteEvents.beginDragHandler);
            for (int row = 0; row < 5; row++)
            {
                for (int step = 0; step <= 8; step++)
                {
                    float x = 0.05f + 0.9f * (row % 2 == 0 ? step : 8 - step) / 8f;
                    Input.FeedMousePosition(ScreenPoint(target, x, 0.9f - 0.2f * row));
                    Frame();
                    Pointer(target, ExecuteEvents.dragHandler);
                }
            }
            Pointer(target, ExecuteEvents.endDragHandler);
            Input.FeedKey(KeyCode.Mouse0, false);
            Frame();
            return null;
        }

        /// <summary>What the screen shows of the active object of that name: it and its active children (not those faded out), with their pictures and texts.</summary>
        public string Look(string name)
        {
            var target = GameObject.Find(name);
            if (target == null) return "No active object named '" + name + "'";
            var lines = new List<string>();
            Look(target.transform, "", lines);
            return string.Join(Environment.NewLine, lines);
        }

        static void Look(Transform t, string indent, List<string> lines)
        {
            var text = t.GetComponent<UnityEngine.UI.Text>();
            var tmp = t.GetComponent<TMPro.TMP_Text>();
            var image = t.GetComponent<UnityEngine.UI.Image>();
            string shown = text != null ? text.text : tmp != null ? tmp.text : null;
            if (image != null && image.enabled && image.sprite != null) shown = "[" + image.sprite.name + "]" + (string.IsNullOrEmpty(shown) ? "" : " " + shown);
            lines.Add(indent + t.name + (string.IsNullOrEmpty(shown) ? "" : ": " + shown));
            foreach (Transform child in t)
            {
                var group = child.GetComponent<CanvasGroup>();
                if (child.gameObject.activeSelf && (group == null || group.alpha > 0f)) Look(child, indent + "  ", lines);
            }
        }

        /// <summary>A point of the object on screen (screen and world are one here): x and y are shares of its rectangle.</summary>
        static Vector3 ScreenPoint(GameObject target, float x, float y)
        {
            var rect = target.transform as RectTransform;
            if (rect == null) return target.transform.position;
            var r = rect.rect;
            return rect.TransformPoint(new Vector3(r.xMin + r.width * x, r.yMin + r.height * y, 0f));
        }

        static void Pointer<T>(GameObject target, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
        {
            var eventSystem = EventSystem.current;
            eventSystem.pointerOverGameObject = target;
            var data = new PointerEventData(eventSystem) { pointerCurrentRaycast = new RaycastResult { gameObject = target }, position = Input.mousePosition };
            ExecuteEvents.Execute(target, data, handler);
            eventSystem.pointerOverGameObject = null;
        }

        /// <summary>Runs the game for a while after an input, and on while a scene load or unload is going on.</summary>
        void Settle()
        {
            RunFor(SettleSeconds);
            RunUntil(() => SceneService.HasInstance() && SceneService.Instance.IsLoaded, BootSeconds);
        }

        public static int Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable(DataFolderVariable);
            var host = Boot(folder, args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable(ServerFolderVariable));

            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string read;
                while ((read = Console.ReadLine()) != null) lines.Add(read);
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();

            while (!host.Quit)
            {
                string line;
                if (lines.TryTake(out line))
                {
                    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                    string answer = host.Line(line);
                    if (!string.IsNullOrEmpty(answer)) Console.WriteLine(answer);
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
                else
                {
                    // Waiting for the user: the game runs on in real time.
                    host.Frame();
                    Thread.Sleep((int)(FrameTime * 1000));
                }
            }
            Console.WriteLine(host.Quit ? "[Host] The game quit" : "[Host] End of input");
            return 0;
        }
    }
}
