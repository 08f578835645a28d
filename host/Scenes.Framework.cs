using Lantaro.MyChild;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace LantaroHost
{
    /// <summary>
    /// "Main"'s debug and framework objects: the SRDebugger system-information filler, the bug report
    /// button, the console toggle SROptions opens, and the window blocker that the game events
    /// "UIPanel/EnableWindowBlocker" / "UIPanel/DisableWindowBlocker" switch through event handlers.
    /// </summary>
    public sealed partial class Scenes
    {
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

            // Ripped clothes are reported in the log while shown.
            var ripped = Child(root, "RippedClothingHandler").AddComponent<PropertyChangedHandler>();
            Inspector.Set(ripped, "_name", "ShowRippedClothing");
            Inspector.Set(ripped, "_condition", ConditionalOperator.Equal);
            Inspector.Set(ripped, "_is", new GamePropertyConditionalValue { Type = PropertyType.Boolean, BoolVar = true });
            var warn = Child<DebugCommand>(ripped.gameObject);
            Inspector.Set(warn, "_message", "The child's clothes are ripped");
            Inspector.Set(warn, "_runCommand", "Warning");
            Inspector.Set(ripped, "Command", new System.Collections.Generic.List<CommandBehaviour> { warn });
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
