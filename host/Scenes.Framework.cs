using Lantaro.MyChild;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace LantaroHost
{
    /// <summary>
    /// "Main"'s debug and framework objects: the SRDebugger system-information filler, the bug report
    /// button and the console toggle SROptions opens; the window blocker, the bottom panel (with its
    /// styled title) and the bandaid panel that the "UIPanel/..." game events switch through event
    /// handlers; a property handler on ripped clothes; the tap-the-boy mini-game goal.
    /// </summary>
    public sealed partial class Scenes
    {
        /// <summary>A text style asset (as Unity keeps them): font size, style and colour, with a drop shadow.</summary>
        static PRIBEVAN.Style.TextStyleSetting TextStyle(int size, FontStyle style, Color color)
        {
            var setting = ScriptableObject.CreateInstance<PRIBEVAN.Style.TextStyleSetting>();
            setting.FontSetting = new PRIBEVAN.Style.FontSetting { Size = size, Style = style, Color = color };
            setting.ShadowSetting = new PRIBEVAN.Style.ShadowSetting { Enabled = true, Color = new Color(0f, 0f, 0f, 0.8f), Distance = new Vector2(2f, -2f) };
            setting.OutlineSetting = new PRIBEVAN.Style.ShadowSetting();
            return setting;
        }

        static void BuildFramework(GameObject root)
        {
            Child<SRDebuggerExtension>(root);
            var debugMenu = Child(root, "DebugMenu");
            debugMenu.AddComponent<GConsoleSimpleToggle>();
            var bugReporter = debugMenu.AddComponent<ActivateBugReporter>();
            Button(debugMenu, "BugReportButton", bugReporter.ShowBugPanelWithEvents);

            var blocker = Child(root, "WindowBlocker");
            blocker.SetActive(false);
            EventHandler(root, "UIPanel/EnableWindowBlocker", blocker, "GameObject/Enable");
            EventHandler(root, "UIPanel/DisableWindowBlocker", blocker, "GameObject/Disable");

            // The bottom panel shows and hides on its game events.
            var bottom = Panel<BasicMenuPanel>(root, "BottomPanel");
            bottom.gameObject.SetActive(false);
            PanelHandler(root, "UIPanel/ShowBottomPanel", bottom, "Panel/Enable");
            PanelHandler(root, "UIPanel/HideBottomPanel", bottom, "Panel/Disable");
            var title = Child(bottom.gameObject, "BottomPanelTitle");
            var styled = title.AddComponent<PRIBEVAN.Style.StyledText>();
            styled.Graphic = title.AddComponent<UnityEngine.UI.Text>();
            // Panel titles: large bold warm white.
            Inspector.Set(styled, "textStyleSetting", TextStyle(32, FontStyle.Bold, new Color(1f, 0.9f, 0.6f, 1f)));

            // Ripped clothes are reported in the log while shown.
            var ripped = Child(root, "RippedClothingHandler").AddComponent<PropertyChangedHandler>();
            Inspector.Set(ripped, "_name", "ShowRippedClothing");
            Inspector.Set(ripped, "_condition", ConditionalOperator.Equal);
            Inspector.Set(ripped, "_is", new GamePropertyConditionalValue { Type = PropertyType.Boolean, BoolVar = true });
            Commands(ripped, Warning(ripped.gameObject, "The child's clothes are ripped"));

            // The bandaid panel shows on its event only while the clothes are ripped; otherwise the log says so.
            var bandaid = Panel<BasicMenuPanel>(root, "BandaidPanel");
            bandaid.gameObject.SetActive(false);
            var onBandaid = OnEvent(root, "UIPanel/ShowBandaidPanel");
            var logic = Child<LogicHandler>(onBandaid.gameObject);
            Inspector.Set(logic, "_propertyName", "ShowRippedClothing");
            Inspector.Set(logic, "_condition", ConditionalOperator.Equal);
            Inspector.Set(logic, "_is", new GamePropertyConditionalValue { Type = PropertyType.Boolean, BoolVar = true });
            Commands(logic, PanelCommand(logic.gameObject, bandaid, "Panel/Enable"));
            Inspector.Set(logic, "FalseCommand", new System.Collections.Generic.List<CommandBehaviour> { Warning(logic.gameObject, "No ripped clothes to mend") });
            Commands(onBandaid, logic);

            BuildTapBoyGoal(root);
            BuildSampleCommands(root);
        }

        /// <summary>
        /// "Sample/Commands" plays a sound, sets an animator bool, moves an object and adds the
        /// workroom scene (Audio, Animator, Movement and Scene commands); "Sample/Timers" starts a
        /// delayed handler and a repeating timed handler, which log when their time is up.
        /// </summary>
        static void BuildSampleCommands(GameObject root)
        {
            var onCommands = OnEvent(root, "Sample/Commands");
            var audio = Child<AudioCommand>(onCommands.gameObject);
            Inspector.Set(audio, "_audioName", "SFX/ButtonClick");
            Inspector.Set(audio, "_runCommand", "Audio/PlayGlobal");
            var animator = Child<AnimatorCommand>(onCommands.gameObject);
            Inspector.Set(animator, "_animator", Child(root, "SampleAnimated").AddComponent<Animator>());
            Inspector.Set(animator, "_variableName", "Waving");
            Inspector.Set(animator, "_setBool", true);
            Inspector.Set(animator, "_runCommand", "Animator/SetBool");
            var move = Child<MovementCommand>(onCommands.gameObject);
            Inspector.Set(move, "_gameObjectToMove", Child(root, "SampleMover"));
            Inspector.Set(move, "_destinationPosition", new Vector3(100f, 0f, 0f));
            Inspector.Set(move, "_time", 1f);
            Inspector.Set(move, "_runCommand", "Vector3/Position");
            var scene = Child<SceneCommand>(onCommands.gameObject);
            Inspector.Set(scene, "_mode", SceneCommandLoadMode.Additive);
            Inspector.Set(scene, "_scenes", new System.Collections.Generic.List<string> { "Locations/Workroom" });
            Inspector.Set(scene, "_runCommand", "Load Scenes");
            Commands(onCommands, audio, animator, move, scene);

            var onTimers = OnEvent(root, "Sample/Timers");
            var delayed = Child<DelayedHandler>(onTimers.gameObject);
            Inspector.Set(delayed, "_delay", 0.5f);
            var timed = Child<TimedHandler>(onTimers.gameObject);
            Inspector.Set(timed, "_delay", 0.5f);
            Commands(delayed, Warning(delayed.gameObject, "Delayed handler ran"));
            Commands(timed, Warning(timed.gameObject, "Timed handler ran"));
            Commands(onTimers, delayed, timed);
        }

        /// <summary>
        /// The tap-the-boy mini-game: its button starts the goal activity (tap on the target); each tap
        /// on the target fires "GlobalEvent/Activity/TapBoy", and the first one that may fire completes
        /// the goal, which the goal's handler hears (GoalCompleted) and logs.
        /// </summary>
        static void BuildTapBoyGoal(GameObject root)
        {
            var goalObject = Child(root, "TapBoyGoal");
            var target = Child(goalObject, "TapBoyTarget");
            var targetRect = target.AddComponent<RectTransform>();
            targetRect.sizeDelta = new Vector2(100f, 100f);
            targetRect.position = new Vector3(300f, 300f, 0f);
            var goal = goalObject.AddComponent<Lantaro.MyChild.Model.GoalActivityCommand>();
            Inspector.Set(goal, "_runCommand", "TapOnObject");
            Inspector.Set(goal, "_hitTestAgainstObject", target);
            Inspector.Set(goal, "ProcEvent", new System.Collections.Generic.List<string> { "GlobalEvent/Activity/TapBoy" });
            Inspector.Set(goal, "FailedProcCommand", new System.Collections.Generic.List<CommandBehaviour>());
            Inspector.Set(goal, "SuccessRestriction", new System.Collections.Generic.List<string> { "GlobalEvent/Activity/TapBoy" });
            Inspector.Set(goal, "FailureRestriction", new System.Collections.Generic.List<string>());
            Button(root, "TapBoyGoalButton", goal.Run);

            var completed = Child(goalObject, "TapBoyGoalCompleted").AddComponent<GoalCompletedHandler>();
            Inspector.Set(completed, "_goalName", "ClickOnObjectGoalCommand");
            Commands(completed, Warning(completed.gameObject, "TapBoy goal completed"));
        }

        static void PanelHandler(GameObject root, string eventName, AbstractPanel panel, string command)
        {
            var handler = OnEvent(root, eventName);
            Commands(handler, PanelCommand(handler.gameObject, panel, command));
        }

        /// <summary>A UI command that runs the named panel command ("Panel/Enable", "Panel/Disable") on the panel.</summary>
        static UICommand PanelCommand(GameObject parent, AbstractPanel panel, string command)
        {
            return Command<UICommand>(Child(parent, "UICommand"), command, panel);
        }

        /// <summary>A handler that runs one GameObject command on the target when the named game event fires.</summary>
        static void EventHandler(GameObject root, string eventName, GameObject target, string command)
        {
            var handler = OnEvent(root, eventName);
            var run = Command<GameObjectCommand>(Child(handler.gameObject, "GameObjectCommand"), command);
            Inspector.Set(run, "_gameObject", target);
            Commands(handler, run);
        }

        /// <summary>A handler of the named game event (its commands are set with <see cref="Commands"/>).</summary>
        static EventFiredHandler OnEvent(GameObject root, string eventName)
        {
            var handler = Child(root, eventName.Replace('/', '_') + "Handler").AddComponent<EventFiredHandler>();
            Inspector.Set(handler, "_eventName", eventName);
            return handler;
        }

        static void Commands(Component handler, params CommandBehaviour[] commands)
        {
            Inspector.Set(handler, "Command", new System.Collections.Generic.List<CommandBehaviour>(commands));
        }

        /// <summary>A debug command that logs the message as a warning.</summary>
        static DebugCommand Warning(GameObject parent, string message)
        {
            var log = Child<DebugCommand>(parent);
            Inspector.Set(log, "_message", message);
            Inspector.Set(log, "_runCommand", "Warning");
            return log;
        }
    }
}
