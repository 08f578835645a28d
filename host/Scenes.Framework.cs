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
        public static PRIBEVAN.Style.TextStyleSetting TextStyle(int size, FontStyle style, Color color)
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
            var warn = Child<DebugCommand>(ripped.gameObject);
            Inspector.Set(warn, "_message", "The child's clothes are ripped");
            Inspector.Set(warn, "_runCommand", "Warning");
            Inspector.Set(ripped, "Command", new System.Collections.Generic.List<CommandBehaviour> { warn });

            // The bandaid panel shows on its event only while the clothes are ripped; otherwise the log says so.
            var bandaid = Panel<BasicMenuPanel>(root, "BandaidPanel");
            bandaid.gameObject.SetActive(false);
            var onBandaid = Child(root, "UIPanel_ShowBandaidPanelHandler").AddComponent<EventFiredHandler>();
            Inspector.Set(onBandaid, "_eventName", "UIPanel/ShowBandaidPanel");
            var logic = Child<LogicHandler>(onBandaid.gameObject);
            Inspector.Set(logic, "_propertyName", "ShowRippedClothing");
            Inspector.Set(logic, "_condition", ConditionalOperator.Equal);
            Inspector.Set(logic, "_is", new GamePropertyConditionalValue { Type = PropertyType.Boolean, BoolVar = true });
            var show = Child<UICommand>(logic.gameObject);
            Inspector.Set(show, "_panel", bandaid);
            Inspector.Set(show, "_runCommand", "Panel/Enable");
            var nothing = Child<DebugCommand>(logic.gameObject);
            Inspector.Set(nothing, "_message", "No ripped clothes to mend");
            Inspector.Set(nothing, "_runCommand", "Warning");
            Inspector.Set(logic, "Command", new System.Collections.Generic.List<CommandBehaviour> { show });
            Inspector.Set(logic, "FalseCommand", new System.Collections.Generic.List<CommandBehaviour> { nothing });
            Inspector.Set(onBandaid, "Command", new System.Collections.Generic.List<CommandBehaviour> { logic });

            BuildTapBoyGoal(root);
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
            var log = Child<DebugCommand>(completed.gameObject);
            Inspector.Set(log, "_message", "TapBoy goal completed");
            Inspector.Set(log, "_runCommand", "Warning");
            Inspector.Set(completed, "Command", new System.Collections.Generic.List<CommandBehaviour> { log });
        }

        static void PanelHandler(GameObject root, string eventName, AbstractPanel panel, string command)
        {
            var handler = Child(root, eventName.Replace('/', '_') + "Handler").AddComponent<EventFiredHandler>();
            Inspector.Set(handler, "_eventName", eventName);
            var run = Child<UICommand>(handler.gameObject);
            Inspector.Set(run, "_panel", panel);
            Inspector.Set(run, "_runCommand", command);
            Inspector.Set(handler, "Command", new System.Collections.Generic.List<CommandBehaviour> { run });
        }

        /// <summary>A handler that runs one GameObject command on the target when the named game event fires.</summary>
        static void EventHandler(GameObject root, string eventName, GameObject target, string command)
        {
            var handler = Child(root, eventName.Replace('/', '_') + "Handler").AddComponent<EventFiredHandler>();
            Inspector.Set(handler, "_eventName", eventName);
            var run = Child<GameObjectCommand>(handler.gameObject);
            Inspector.Set(run, "_gameObject", target);
            Inspector.Set(run, "_runCommand", command);
            Inspector.Set(handler, "Command", new System.Collections.Generic.List<CommandBehaviour> { run });
        }
    }
}
