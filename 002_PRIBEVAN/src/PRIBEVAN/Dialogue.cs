/*
 * Plays a dialogue file one node at a time as a Unity coroutine, handing every line to the
 * DialogueImplementation on the same GameObject. Run parses the file into a case-insensitive
 * title-to-node table, then RunNodes walks the nodes, following the option the player picks until
 * a node leaves no next node. RunLines dispatches each line to the if-branch selector, the
 * shortcut and link option handlers, command and set handling, or Implementation.Say. Choices come
 * back through SetCurrentOption, which the implementation calls while its RunOptions coroutine
 * runs. When a run ends normally, a statistics record of the run is appended to a dictionary saved
 * in PlayerPrefs, and the complete events fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;

namespace PRIBEVAN
{
    /// <summary>
    /// The dialogue runner. It reads a dialogue file of nodes (title, tags, body) and plays one
    /// node after the other through the DialogueImplementation on the same GameObject:
    /// text lines are said, "&lt;&lt;...&gt;&gt;" lines run as commands, "[[Text|Node]]" and
    /// "-&gt; Text" lines are options, and "&lt;&lt;if&gt;&gt;" blocks choose lines by a
    /// condition. A trailing "#key" on a line or option is its localisation key.
    ///
    /// The file is either a JSON list of nodes ({"title", "tags", "body", "colorID"}) or text
    /// nodes made of "title:"/"tags:"/"colorID:" headers, "---", the body, and "===".
    /// </summary>
    public class Dialogue : MonoBehaviour
    {
        /// <summary> Colours given to nodes in the dialogue editor. </summary>
        public enum NodeColor
        {
            /// <summary>
            /// None is 0, which is also what a text node gets when its colorID header is missing or
            /// is not a whole number.
            /// </summary>
            None,
            Red,
            Yellow,
            Green,
            Blue,
            Purple
        }

        /// <summary> The node colours counted in the dialogue statistics. </summary>
        public enum ValidNodeColor
        {
            Red,
            Green,
            Blue
        }

        /// <summary>
        /// Field names and JsonProperty names follow the JSON file format; "title" matches by field
        /// name. A Node is built anew each time the file is parsed, so Visits starts at 0 on every
        /// Run.
        /// </summary>
        public class Node
        {
            public string title;
            /// <summary>
            /// The whole tags text, space separated; RunNodes looks only at the first word of it.
            /// </summary>
            [JsonProperty("tags")]
            public string tag;
            [JsonProperty("body")]
            public string text;
            [JsonProperty("colorID")]
            public NodeColor color;
            /// <summary> Times the node was entered in the current run. </summary>
            [JsonIgnore]
            public int Visits;
        }

        /// <summary>
        /// An option offered to the player; key is its localisation key from a trailing "#key", or
        /// null.
        /// </summary>
        public class Option
        {
            public string text;
            public string key;
            /// <summary> Node a "[[...]]" option leads to; null for a "-&gt;" option. </summary>
            internal string node;
        }

        /// <summary>
        /// Set by the most recent Awake; OnDestroy clears it only if this component still holds it.
        /// </summary>
        public static Dialogue Instance { get; private set; }

        /// <summary>
        /// Fired once at the start of each run, before the first node is played.
        /// </summary>
        public UnityEvent OnChatStart = new UnityEvent();
        /// <summary>
        /// Fired just before each set of options is passed to the implementation.
        /// </summary>
        public UnityEvent OnChatOptions = new UnityEvent();
        /// <summary>
        /// Fired before each plain text line is said.
        /// </summary>
        public UnityEvent OnOptionlessChat = new UnityEvent();
        /// <summary>
        /// This event and OnDialogueComplete are invoked one after the other with the same name,
        /// and only when a run ends on its own, not through Stop.
        /// </summary>
        public UnityEvent<string> OnChatComplete = new UnityEvent<string>();
        public UnityEvent<string> OnDialogueComplete = new UnityEvent<string>();

        /// <summary>
        /// True from a successful Run until Complete or Stop.
        /// </summary>
        public bool IsRunning { get; private set; }
        /// <summary> Set by the controller from the moment it asks for a run until the run ends. </summary>
        public bool IsProcessing { get; set; }
        public string Filename { get; private set; }
        public string StartingNode { get; private set; }
        /// <summary>
        /// The node being played; null from the start of Run until the first node is entered.
        /// </summary>
        public Node currentNode;

        /// <summary>
        /// Case-insensitive, so "Start" and "start" are the same node; the table is replaced on
        /// every Run.
        /// </summary>
        private Dictionary<string, Node> _nodes = new Dictionary<string, Node>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Node titles in the order they were entered during the current run, repeats included.
        /// </summary>
        private readonly List<string> _visitedNodes = new List<string>();
        /// <summary> The "[[...]]" options met so far in the current node. </summary>
        private List<Option> _nodeLinks = new List<Option>();
        /// <summary> The options on offer and the one chosen. </summary>
        private List<Option> _options = new List<Option>();
        /// <summary>
        /// Index into _options, expected to be set by SetCurrentOptionImmediate while
        /// Implementation.RunOptions runs; the option lists then read it back.
        /// </summary>
        private int _selectedOption;
        /// <summary>
        /// Node to go to after the current node ends; reset to null on entering each node, so a
        /// node without options ends the run.
        /// </summary>
        private string _nextNode;
        private Coroutine _runCoroutine;
        /// <summary>
        /// Cached on first use; the Unity null check fetches it again if the cached component was
        /// destroyed.
        /// </summary>
        private DialogueImplementation _implementation;

        private DialogueImplementation Implementation
        {
            get
            {
                if (_implementation == null)
                {
                    _implementation = GetComponent<DialogueImplementation>();
                }
                return _implementation;
            }
        }

        /// <summary>
        /// Looks up a node by title, ignoring case; returns null when no such node exists.
        /// </summary>
        public Node this[string title]
        {
            get
            {
                Node node;
                _nodes.TryGetValue(title, out node);
                return node;
            }
        }

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public IEnumerable<string> GetVisitedNodeNames()
        {
            return _visitedNodes;
        }

        /// <summary>
        /// Gives "[file@node] " for log messages, using the start node name before the first node
        /// has been entered.
        /// </summary>
        public string GetDialogueLogPrefix()
        {
            return "[" + Filename + "@" + (currentNode != null ? currentNode.title : StartingNode) + "] ";
        }

        #region Running
        /// <summary>
        /// Starts playing the file from the start node, skipping the first startLine lines of it.
        /// A dialogue that is still running is stopped first.
        /// </summary>
        public void Run(TextAsset file, string startNode, int startLine)
        {
            // Only one run can play at a time, so the old one is stopped without its complete
            // events or statistics.
            if (IsRunning)
            {
                Log.Warn("Dialogue", GetDialogueLogPrefix() + "Still running when '" + startNode + "' was asked for; stopping it");
                Stop();
            }

            // Each Run parses the file again, so node Visits counters and the visited list start
            // from nothing.
            Filename = file.name;
            StartingNode = startNode;
            currentNode = null;
            _visitedNodes.Clear();
            _nodes = ParseNodes(file.text);

            // The controller set IsProcessing when it asked for the run; it is cleared here so a
            // missing start node does not leave it set with no run going.
            if (!_nodes.ContainsKey(startNode))
            {
                Log.Error("Dialogue", "Node '" + startNode + "' does not exist in dialogue file '" + Filename + "'");
                IsProcessing = false;
                return;
            }

            IsRunning = true;
            _runCoroutine = StartCoroutine(RunNodes(startNode, startLine));
        }

        /// <summary> Ends the run at once, without the complete events. </summary>
        public void Stop()
        {
            if (_runCoroutine != null)
            {
                StopCoroutine(_runCoroutine);
                _runCoroutine = null;
            }
            IsRunning = false;
            IsProcessing = false;
        }

        /// <summary>
        /// Loops node to node: each pass plays one node and reads _nextNode, which RunNodeOptions
        /// sets, to pick the next. startLine applies only to the first node and is zeroed after it.
        /// </summary>
        private IEnumerator RunNodes(string nodeName, int startLine)
        {
            OnChatStart.Invoke();

            // Ends when no next node was chosen, or breaks out when an option names a title that
            // is not in the table.
            while (!string.IsNullOrEmpty(nodeName))
            {
                Node node = this[nodeName];
                if (node == null)
                {
                    Log.Error("Dialogue", GetDialogueLogPrefix() + "Option leads to a node that does not exist: '" + nodeName + "'");
                    break;
                }

                currentNode = node;
                node.Visits++;
                _visitedNodes.Add(node.title);
                _nextNode = null;
                // A fresh list per node, so "[[...]]" links of the previous node are never offered
                // again.
                _nodeLinks = new List<Option>();

                // A node tagged with a registered coroutine key (e.g. "MAIL Panel") is handed over
                // whole to that coroutine.
                AbstractDialogueCoroutine tagCoroutine;
                // Only the first word of the tags is tried as a coroutine key, e.g. tags "MAIL
                // Panel urgent" try "MAIL".
                string firstTag = string.IsNullOrEmpty(node.tag) ? null : node.tag.Split(' ')[0];
                if (DialogueService.Instance.Settings.CoroutineSettings.TryGetCoroutine(firstTag, out tagCoroutine))
                {
                    // Nothing on this path sets _nextNode, so the run ends after a node handled by
                    // a tag coroutine.
                    yield return tagCoroutine.HandleTagExecution(node);
                }
                else
                {
                    // Carriage returns are removed so Windows line endings split the same as "\n"
                    // ones; the lines keep their indentation, which the shortcut options rely on.
                    List<string> lines = new List<string>((node.text ?? string.Empty).Replace("\r", string.Empty).Split('\n'));
                    // startLine is clamped to the line count: with 3 lines and startLine 10 the
                    // range is GetRange(3, 0), an empty list, and no line is played.
                    yield return RunLines(lines.GetRange(Math.Min(startLine, lines.Count), lines.Count - Math.Min(startLine, lines.Count)));
                    // Runs after all lines, so links met anywhere in the node, even inside a taken
                    // if-branch, are offered together at the end.
                    yield return RunNodeOptions();
                }

                startLine = 0;
                nodeName = _nextNode;
            }

            // Cleared before Complete so the finished coroutine is not stopped again by a later
            // Stop.
            _runCoroutine = null;
            Complete();
        }

        /// <summary>
        /// Clears the flags before the events fire, so a listener that starts a new run does not
        /// find this one still running; the statistics are recorded first as well.
        /// </summary>
        private void Complete()
        {
            IsRunning = false;
            IsProcessing = false;

            RecordStatistics();

            // Listeners hear the name of the dialogue event that was played, or the start node
            // when the run did not come from an event.
            IDialogueGameEvent dialogueEvent = Implementation.LastDialogueGameEventRun;
            string dialogueName = dialogueEvent != null ? dialogueEvent.Name : StartingNode;
            OnChatComplete.Invoke(dialogueName);
            OnDialogueComplete.Invoke(dialogueName);
        }

        /// <summary>
        /// Plays lines in order; if-branches and the blocks under shortcut options are played by
        /// nested calls, which Unity runs to the end before this loop goes on.
        /// </summary>
        private IEnumerator RunLines(List<string> lines)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();

                // Blank lines and lines starting with "//" are skipped.
                if (line.Length == 0 || line.StartsWith("//"))
                {
                    continue;
                }
                // Checked before the general "<<" case so an if-block is chosen and played here
                // rather than sent to the command handler.
                if (IsCommand(line, "if"))
                {
                    // SelectBranch moves i to the matching "endif", so the loop goes on after the
                    // whole block.
                    yield return RunLines(SelectBranch(lines, ref i));
                }
                else if (line.StartsWith("->"))
                {
                    // RunShortcutOptions leaves i on the last line of the option group, so the
                    // loop's i++ lands on the first line after it.
                    yield return RunShortcutOptions(lines, ref i);
                }
                else if (line.StartsWith("[["))
                {
                    // Link options are only collected here; RunNodeOptions offers them after the
                    // last line of the node.
                    _nodeLinks.Add(ParseLinkOption(line));
                }
                else if (line.StartsWith("<<"))
                {
                    yield return RunCommandLine(line);
                }
                else
                {
                    string key;
                    // "Hello #greet1" is said as "Hello" with key "greet1"; the speaker name is
                    // passed empty.
                    string text = SplitLineKey(line, out key);

                    OnOptionlessChat.Invoke();
                    yield return Implementation.Say(string.Empty, text, key);
                }
            }
        }

        /// <summary>
        /// Offers the node's "[[...]]" options and goes on to the chosen node. A single option
        /// without text ("[[Node]]") jumps straight to its node.
        /// </summary>
        private IEnumerator RunNodeOptions()
        {
            // Nodes without links leave _nextNode null, which ends the run after this node.
            if (_nodeLinks.Count == 0)
            {
                yield break;
            }
            // Exactly one link with no text, as in "[[Next]]", is followed without asking the
            // player.
            if (_nodeLinks.Count == 1 && _nodeLinks[0].text == null)
            {
                _nextNode = _nodeLinks[0].node;
                yield break;
            }

            // With two or more links, a link without text shows its node title as its text; the
            // Option objects are changed in place.
            foreach (var option in _nodeLinks)
            {
                if (option.text == null)
                {
                    option.text = option.node;
                }
            }

            yield return RunOptions(_nodeLinks);
            // Reads the index the implementation chose while RunOptions was running.
            _nextNode = _nodeLinks[_selectedOption].node;
        }

        /// <summary>
        /// "-&gt; Text" lines at one indentation are offered together; the lines indented under
        /// the chosen one are played, then the node goes on after the group.
        /// </summary>
        private IEnumerator RunShortcutOptions(List<string> lines, ref int index)
        {
            // Example, with lines "-> Yes #k1", "    Great.", "-> No", "    Oh.", "Bye": the
            // options are Yes (key k1) and No, their blocks are ["    Great."] and ["    Oh."],
            // and the scan stops at "Bye" with index 4.
            int indent = Indentation(lines[index]);
            var options = new List<Option>();
            var blocks = new List<List<string>>();

            // Only "->" lines at exactly the first option's indentation join the group;
            // indentation counts leading whitespace characters, so a tab and a space each count as
            // one.
            while (index < lines.Count && lines[index].Trim().StartsWith("->") && Indentation(lines[index]) == indent)
            {
                string key;
                string text = SplitLineKey(lines[index].Trim().Substring(2).Trim(), out key);
                options.Add(new Option { text = text, key = key });

                var block = new List<string>();
                // A block takes the blank lines and the lines indented deeper than the option,
                // kept untrimmed so options nested in it keep their own indentation.
                for (index++; index < lines.Count && (lines[index].Trim().Length == 0 || Indentation(lines[index]) > indent); index++)
                {
                    block.Add(lines[index]);
                }
                blocks.Add(block);
            }
            // The caller's loop steps past the last line taken here.
            index--;

            // This method has no yield, so it can take index by ref: the scan above runs at once
            // when called, and only the choice and the chosen block are deferred to the returned
            // coroutine.
            return RunShortcutChoice(options, blocks);
        }

        private IEnumerator RunShortcutChoice(List<Option> options, List<List<string>> blocks)
        {
            yield return RunOptions(options);
            // Plays only the block under the chosen option; the other blocks are never played.
            yield return RunLines(blocks[_selectedOption]);
        }

        private IEnumerator RunOptions(List<Option> options)
        {
            // Kept so SetCurrentOptionImmediate can check a chosen index against the options on
            // offer.
            _options = options;
            OnChatOptions.Invoke();
            yield return Implementation.RunOptions(options);
        }

        public void SetCurrentOptionImmediate(int index)
        {
            // An index outside the options is logged and ignored, leaving the earlier choice in
            // place.
            if (index < 0 || index >= _options.Count)
            {
                Log.Error("Dialogue", GetDialogueLogPrefix() + "Option " + index + " does not exist, there are " + _options.Count + " options");
                return;
            }
            _selectedOption = index;
        }

        /// <summary>
        /// Takes the choice on the next frame, so the press that chose it does not also skip the
        /// line that follows.
        /// </summary>
        public IEnumerator SetCurrentOption(int index)
        {
            // Waits one frame before taking the choice.
            yield return null;
            SetCurrentOptionImmediate(index);
        }
        #endregion

        #region Commands and conditions
        private IEnumerator RunCommandLine(string line)
        {
            // Unclosed commands are logged and skipped.
            if (!line.EndsWith(">>"))
            {
                Log.Error("Dialogue", GetDialogueLogPrefix() + "Command is not closed with '>>': '" + line + "'");
                yield break;
            }

            // Strips "<<" and ">>": "<<set $gold to 5>>" gives "set $gold to 5" and keyword "set".
            string command = line.Substring(2, line.Length - 4).Trim();
            string keyword = command.Split(' ')[0];

            // Custom macros are checked first, so a macro registered under a word such as "set"
            // takes that word over from the built-in set.
            if (Implementation.IsCustomMacro(keyword))
            {
                yield return Implementation.RunCustomMacro(command);
            }
            else if (keyword.Equals("set", StringComparison.OrdinalIgnoreCase))
            {
                // Passes the text after "set", e.g. " $gold to 5"; the leading space is dropped
                // when ParseOpVal splits into words.
                SetVariable(command.Substring(3));
            }
            else
            {
                yield return Implementation.RunCommand(command);
            }
        }

        /// <summary> "$gold to 5", "$gold = 5", "$gold += 1" or "$gold -= 1". </summary>
        private void SetVariable(string expression)
        {
            string name;
            object value;
            Type type;
            // "+=" and "-=" are tried before "to" and "=". ParseOpVal matches the operator only as
            // a whole word, so "=" never matches inside "+=".
            if (ParseOpVal(expression, "+=", out name, out value, out type))
            {
                Implementation.AddToVar(name, value, type);
            }
            else if (ParseOpVal(expression, "-=", out name, out value, out type))
            {
                Implementation.SubtrackFromVar(name, value, type);
            }
            else if (ParseOpVal(expression, "to", out name, out value, out type) || ParseOpVal(expression, "=", out name, out value, out type))
            {
                Implementation.SetVar(name, value, type);
            }
            else
            {
                Log.Error("Dialogue", GetDialogueLogPrefix() + "Could not read the set command 'set" + expression + "'");
            }
        }

        /// <summary>
        /// Collects the lines of the branch whose condition holds, from the "if" at index to its
        /// "endif", and leaves index on the "endif".
        /// </summary>
        private List<string> SelectBranch(List<string> lines, ref int index)
        {
            // chosen and current can be the same list: while the taken branch is being read, lines
            // added to current land in chosen.
            var chosen = new List<string>();
            var current = new List<string>();
            bool taken = false;
            // Example: "<<if $a>>", "A", "<<elseif $b>>", "B", "<<else>>", "C", "<<endif>>" with
            // $a false and $b true gives ["B"]; with both false it gives ["C"].
            bool active = EvaluateCondition(CommandArgument(lines[index].Trim(), "if"));
            if (active)
            {
                chosen = current;
            }

            int depth = 0;
            for (index++; index < lines.Count; index++)
            {
                string line = lines[index].Trim();
                // Nested if-blocks only change the depth, and their lines, including their own
                // elseif, else and endif, are copied into the current branch for the nested
                // RunLines call to pick from.
                if (IsCommand(line, "if"))
                {
                    depth++;
                }
                else if (IsCommand(line, "endif"))
                {
                    if (depth == 0)
                    {
                        return chosen;
                    }
                    depth--;
                }
                else if (depth == 0 && (IsCommand(line, "elseif") || IsCommand(line, "else")))
                {
                    // taken remembers that an earlier branch was chosen, so later elseif or else
                    // branches are skipped even when their conditions hold.
                    taken |= active;
                    active = !taken && (IsCommand(line, "else") || EvaluateCondition(CommandArgument(line, "elseif")));
                    current = new List<string>();
                    if (active)
                    {
                        chosen = current;
                    }
                    continue;
                }
                current.Add(lines[index]);
            }

            // Without an endif, the branch chosen so far is still played and index is left past
            // the last line.
            Log.Error("Dialogue", GetDialogueLogPrefix() + "<<if>> without <<endif>>");
            return chosen;
        }

        /// <summary>
        /// A registered evaluator call ("HasTime()", "Shop.HasItem(Apple)") or a comparison of a
        /// variable ("$gold &gt;= 5", "$gold 5", "$flag").
        /// </summary>
        private bool EvaluateCondition(string condition)
        {
            DialogueEvaluator evaluator;
            string subject;
            string[] parameters;
            // Evaluator calls are tried first; a variable comparison such as "$gold >= 5" has
            // "$gold" as its head, and is compared below when no evaluator is found under that
            // name.
            if (TryParseEvaluatorCall(condition, out evaluator, out subject, out parameters))
            {
                return evaluator.Evaluate(subject, parameters);
            }

            string name, op, valueText;
            if (!DialogueUtils.GetConditionParts(condition, out name, out op, out valueText))
            {
                return false;
            }

            // Read untyped from the store the implementation keeps its variables in; a variable
            // that does not exist counts as empty.
            object current = GlobalProperties.Contains(name) ? GlobalProperties.Instance[name].Value : null;
            Type type;
            object value = ParseValue(valueText, out type);

            // Numbers compare as doubles when the stored value is numeric and the written value is
            // not a string or bool: with $gold at 7, "$gold >= 5" is 7.0 >= 5.0, true.
            if (current is IConvertible && !(current is string) && !(current is bool) && !(current is Enum) && value is IConvertible && type != typeof(string) && type != typeof(bool))
            {
                double left = Convert.ToDouble(current, CultureInfo.InvariantCulture);
                double right = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                switch (op)
                {
                    case "==": case "is": case "eq": return left == right;
                    case "!=": case "neq": return left != right;
                    case ">": case "gt": return left > right;
                    case "<": case "lt": return left < right;
                    case ">=": case "gte": return left >= right;
                    case "<=": case "lte": return left <= right;
                }
            }
            else
            {
                // Everything else compares as text, ignoring case, so a stored "true" equals a
                // written true (which prints as "True"); an unset variable is the empty string.
                bool equal = string.Equals(current == null ? string.Empty : current.ToString(), value.ToString(), StringComparison.OrdinalIgnoreCase);
                switch (op)
                {
                    case "==": case "is": case "eq": return equal;
                    case "!=": case "neq": return !equal;
                }
            }

            // Reached by an unknown operator, or an ordering operator such as ">" in the text
            // path, e.g. "$gold > 5" while $gold is unset.
            Log.Error("Dialogue", GetDialogueLogPrefix() + "Unsupported comparison '" + condition + "'");
            return false;
        }

        /// <summary>
        /// Logs the registered evaluator names when none matches, and a parameter error when the
        /// evaluator rejects the parameters.
        /// </summary>
        public static bool IsEvaluatorValid(string evaluatorCall)
        {
            DialogueEvaluator evaluator;
            string subject;
            string[] parameters;
            if (!TryParseEvaluatorCall(evaluatorCall, out evaluator, out subject, out parameters))
            {
                Log.Error("Dialogue", "No evaluator exists for '" + evaluatorCall + "'. Valid names are: " + string.Join(", ", DialogueService.Instance.Settings.EvaluatorSettings.Keys));
                return false;
            }
            if (!evaluator.IsValid(parameters))
            {
                Log.Error("Dialogue", "Evaluator '" + evaluatorCall + "' has the wrong number of parameters");
                return false;
            }
            return true;
        }

        public static bool RunEvaluatorFunction(string evaluatorCall)
        {
            DialogueEvaluator evaluator;
            string subject;
            string[] parameters;
            // False when no evaluator matches, without logging.
            return TryParseEvaluatorCall(evaluatorCall, out evaluator, out subject, out parameters) && evaluator.Evaluate(subject, parameters);
        }

        /// <summary> "[Subject.]Function(a, b)" or "Function a b". </summary>
        private static bool TryParseEvaluatorCall(string call, out DialogueEvaluator evaluator, out string subject, out string[] parameters)
        {
            // Example: "Shop.HasItem(Apple, 2)" gives head "Shop.HasItem", arguments "Apple, 2",
            // subject "Shop", parameters ["Apple", "2"] and evaluator name "HasItem".
            call = (call ?? string.Empty).Trim();
            int open = call.IndexOf('(');
            string head = open < 0 ? call.Split(' ')[0] : call.Substring(0, open).Trim();
            // Without a parenthesis the rest after the first word is the arguments: "HasTime a b"
            // gives parameters ["a", "b"].
            string arguments = open < 0 ? call.Substring(head.Length) : call.Substring(open + 1).TrimEnd().TrimEnd(')');
            int dot = head.LastIndexOf('.');

            // With no dot the subject is empty and the whole head names the evaluator, since
            // Substring(dot + 1) is then Substring(0).
            subject = dot < 0 ? string.Empty : head.Substring(0, dot);
            parameters = arguments.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            evaluator = DialogueService.Instance.Settings.EvaluatorSettings.GetEvaluator(head.Substring(dot + 1));
            return evaluator != null;
        }

        /// <summary>
        /// Splits "name op value" at the op, which must stand as its own word: "$gold += 5" with
        /// "+=" gives gold, 5 (int). The value is read as a bool, int, float or, failing those, a
        /// string (quotes removed).
        /// </summary>
        public static bool ParseOpVal(string expression, string op, out string name, out object value, out Type type)
        {
            name = null;
            value = null;
            type = null;

            string[] tokens = (expression ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Takes the first token that equals the operator, ignoring case, so "to" and "TO" both
            // match.
            int index = Array.FindIndex(tokens, token => token.Equals(op.Trim(), StringComparison.OrdinalIgnoreCase));
            // The operator needs at least one word before it and one after it; "+= 5" and "$gold
            // +=" both return false.
            if (index < 1 || index >= tokens.Length - 1)
            {
                return false;
            }

            name = DialogueUtils.ParseVariableName(string.Join(" ", tokens, 0, index));
            // Several words after the operator are joined again with single spaces and read as one
            // value.
            value = ParseValue(string.Join(" ", tokens, index + 1, tokens.Length - index - 1), out type);
            return true;
        }

        /// <summary>
        /// Tried in this order: quoted text, bool, int, float, then plain text. "5" is an int,
        /// "5.5" a float, "\"5\"" the string "5", and "True" a bool.
        /// </summary>
        private static object ParseValue(string text, out Type type)
        {
            bool boolValue;
            int intValue;
            float floatValue;
            if (text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\""))
            {
                type = typeof(string);
                return text.Substring(1, text.Length - 2);
            }
            if (bool.TryParse(text, out boolValue))
            {
                type = typeof(bool);
                return boolValue;
            }
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
            {
                type = typeof(int);
                return intValue;
            }
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out floatValue))
            {
                type = typeof(float);
                return floatValue;
            }
            type = typeof(string);
            return text;
        }

        public static string TokensToString(string[] tokens)
        {
            // A null array is written as "[]".
            return tokens == null ? "[]" : "[" + string.Join(", ", tokens) + "]";
        }

        private static bool IsCommand(string line, string keyword)
        {
            // Requires "<<" and the keyword, ignoring case, followed by a space or '>': "<<else>>"
            // matches else, but "<<elseif x>>" does not, because the character after "else" is
            // 'i'.
            if (!line.StartsWith("<<" + keyword, StringComparison.OrdinalIgnoreCase) || line.Length <= keyword.Length + 2)
            {
                return false;
            }
            char next = line[keyword.Length + 2];
            return next == ' ' || next == '>';
        }

        private static string CommandArgument(string line, string keyword)
        {
            // "<<elseif $gold > 3>>" with keyword "elseif" gives "$gold > 3"; a line without ">>"
            // loses only its "<<".
            string inner = line.EndsWith(">>") ? line.Substring(2, line.Length - 4) : line.Substring(2);
            return inner.Trim().Substring(keyword.Length).Trim();
        }
        #endregion

        #region Parsing
        private static Dictionary<string, Node> ParseNodes(string fileText)
        {
            // A file that starts with "[" after leading whitespace is read as JSON; any other file
            // goes to the text-node reader.
            List<Node> nodes = fileText.TrimStart().StartsWith("[")
                ? JsonConvert.DeserializeObject<List<Node>>(fileText)
                : ParseTextNodes(fileText);

            var result = new Dictionary<string, Node>(StringComparer.OrdinalIgnoreCase);
            foreach (var node in nodes)
            {
                // Empty titles and repeated titles, compared ignoring case, are logged and
                // skipped; the first node with a title is kept.
                if (string.IsNullOrEmpty(node.title) || result.ContainsKey(node.title))
                {
                    Log.Error("Dialogue", "Node title is empty or used twice: '" + node.title + "'");
                    continue;
                }
                result.Add(node.title, node);
            }
            return result;
        }

        /// <summary>
        /// Header lines ("name: value") before "---" fill the current node, lines up to "===" form
        /// its body, and "===" closes it so the next header starts a new node. Example: "title:
        /// Start", "---", "Hello", "===" gives one node Start with body "Hello".
        /// </summary>
        private static List<Node> ParseTextNodes(string fileText)
        {
            var nodes = new List<Node>();
            Node node = null;
            List<string> body = null;

            foreach (string rawLine in fileText.Replace("\r", string.Empty).Split('\n'))
            {
                string line = rawLine.Trim();
                if (body != null)
                {
                    if (line == "===")
                    {
                        node.text = string.Join("\n", body);
                        body = null;
                        node = null;
                    }
                    else
                    {
                        // Body lines are kept untrimmed, so the indentation the shortcut options
                        // rely on survives.
                        body.Add(rawLine);
                    }
                    continue;
                }

                if (line == "---")
                {
                    body = new List<string>();
                    if (node == null)
                    {
                        node = new Node();
                        nodes.Add(node);
                    }
                    continue;
                }

                int colon = line.IndexOf(':');
                // Outside a body, lines without a colon or starting with one are ignored.
                if (colon <= 0)
                {
                    continue;
                }
                if (node == null)
                {
                    node = new Node();
                    nodes.Add(node);
                }

                string value = line.Substring(colon + 1).Trim();
                // Header names are matched ignoring case and surrounding spaces; unknown headers
                // are dropped.
                switch (line.Substring(0, colon).Trim().ToLowerInvariant())
                {
                    case "title": node.title = value; break;
                    case "tags": node.tag = value; break;
                    case "colorid":
                        int colour;
                        // A colorID that is not a whole number leaves colour at 0, which is
                        // NodeColor.None.
                        int.TryParse(value, out colour);
                        node.color = (NodeColor)colour;
                        break;
                }
            }

            // A last body missing its "===" is still kept.
            if (node != null && body != null)
            {
                node.text = string.Join("\n", body);
            }
            return nodes;
        }

        /// <summary> "[[Text|Node]] #key" or "[[Node]]". </summary>
        private static Option ParseLinkOption(string line)
        {
            // Example: "[[Go left|Left]] #opt1" gives key "opt1", text "Go left" and node "Left";
            // "[[Left]]" gives null text and node "Left".
            string key;
            string link = SplitLineKey(line, out key);
            int end = link.IndexOf("]]");
            // Without "]]" everything after "[[" is taken as the link.
            link = link.Substring(2, (end < 0 ? link.Length : end) - 2);

            int bar = link.IndexOf('|');
            return bar < 0
                ? new Option { text = null, key = key, node = link.Trim() }
                : new Option { text = link.Substring(0, bar).Trim(), key = key, node = link.Substring(bar + 1).Trim() };
        }

        /// <summary> Cuts a trailing " #key" (or " #line:key") off a line. </summary>
        internal static string SplitLineKey(string line, out string key)
        {
            key = null;
            // Only " #" with a space before it starts a key, so "#" inside a word stays in the
            // text; the last occurrence is used.
            int hash = line.LastIndexOf(" #");
            if (hash < 0)
            {
                return line;
            }

            key = line.Substring(hash + 2).Trim();
            // "Hi there #line:greet1" gives text "Hi there" and key "greet1".
            if (key.StartsWith("line:"))
            {
                key = key.Substring(5);
            }
            return line.Substring(0, hash).TrimEnd();
        }

        private static int Indentation(string line)
        {
            return line.Length - line.TrimStart().Length;
        }
        #endregion

        #region Statistics
        /// <summary>
        /// PlayerPrefs key under which the statistics dictionary is saved as JSON.
        /// </summary>
        const string StatisticsKey = "DialogueStatistics";

        /// <summary> Finished dialogue trees by file name; loaded from the saved list on first use. </summary>
        static Dictionary<string, List<DialogueTreeStatistics>> _statistics;

        static Dictionary<string, List<DialogueTreeStatistics>> Statistics
        {
            get
            {
                if (_statistics == null)
                {
                    // Loaded once per session; nothing saved yet gives an empty dictionary.
                    string saved = PlayerPrefs.GetString(StatisticsKey, string.Empty);
                    _statistics = string.IsNullOrEmpty(saved)
                        ? new Dictionary<string, List<DialogueTreeStatistics>>()
                        : JsonConvert.DeserializeObject<Dictionary<string, List<DialogueTreeStatistics>>>(saved);
                }
                return _statistics;
            }
        }

        /// <summary>
        /// Sums the colour counts of every finished tree of the file, and counts the trees.
        /// </summary>
        public bool TryGetStatistics(string keyStore, out Dictionary<string, int> overallValues, out int treesCompletedCount)
        {
            // Example: two saved trees with Amounts {Red: 2, Blue: 1} and {Red: 1} give {Red: 3,
            // Blue: 1} and a count of 2.
            overallValues = new Dictionary<string, int>();
            treesCompletedCount = 0;

            List<DialogueTreeStatistics> trees;
            // False, with empty results, for a null or empty file name or a file with no finished
            // runs.
            if (string.IsNullOrEmpty(keyStore) || !Statistics.TryGetValue(keyStore, out trees))
            {
                return false;
            }

            foreach (var tree in trees)
            {
                foreach (var amount in tree.Amounts)
                {
                    int sum;
                    overallValues.TryGetValue(amount.Key, out sum);
                    overallValues[amount.Key] = sum + amount.Value;
                }
            }
            treesCompletedCount = trees.Count;
            return true;
        }

        public static void ClearStatistics()
        {
            // Only empties the dictionary in memory; the saved copy stays until SaveStatistics
            // runs.
            _statistics = new Dictionary<string, List<DialogueTreeStatistics>>();
        }

        /// <summary> Starts an empty statistics list and saves it over any earlier one. </summary>
        public static void CreateAndSaveDefaultStatisticsList()
        {
            ClearStatistics();
            SaveStatistics();
        }

        static void SaveStatistics()
        {
            // Writes the whole dictionary each time, replacing the saved copy.
            PlayerPrefs.SetString(StatisticsKey, JsonConvert.SerializeObject(Statistics));
        }

        private void RecordStatistics()
        {
            var tree = new DialogueTreeStatistics();
            // Passes the global "Day" property, or 0 when it does not exist.
            tree.GetStatsFromVisitedNodes(GlobalProperties.Contains("Day") ? GlobalProperties.Get<int>("Day") : 0);

            List<DialogueTreeStatistics> trees;
            // One list per file name; every finished run of the file adds one tree and saves at
            // once.
            if (!Statistics.TryGetValue(Filename, out trees))
            {
                trees = new List<DialogueTreeStatistics>();
                Statistics.Add(Filename, trees);
            }
            trees.Add(tree);
            SaveStatistics();
        }
        #endregion
    }
}
