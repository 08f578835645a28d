/*
 * Checks one day's configuration against the game rules and logs the errors it finds. ValidateDay
 * stores the config in static fields and resets the shared message list and rule lookups. It then
 * walks each time period's mandatory entries, checking the period, overtime, total cost and each
 * entry's name, and records problems as error or warning messages. Cost checks for dialogue events
 * load the dialogue file, link its nodes through their choice links, list every path from the
 * start node and charge the costliest path's added activities. Because all state is static, each
 * ValidateDay call must finish before the next one starts.
 */
using PRIBEVAN;
using PRIBEVAN.GameTime;
using Newtonsoft.Json;
using Lantaro.MyChild.Model;
using Lantaro.MyChild.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Match = System.Text.RegularExpressions.Match;
using UnityEngine;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Static-only validator: results depend on fields that InitalizeVariables refills on each
    /// ValidateDay call.
    /// </summary>
    public class DayConfigValidator
    {
        #region classes

        /// <summary>
        /// Shape of one node in a dialogue JSON file as deserialized by Newtonsoft; Children is not
        /// read from the file but filled during the traversal in
        /// GetPossibleAddActivityCostFromEvent.
        /// </summary>
        public class DayConfigYarnNode
        {
            public string title { get; set; }
            public string tags { get; set; }
            public string body { get; set; }
            public DayConfigPosition position { get; set; }
            public int colorID { get; set; }
            /// <summary>
            /// Holds the nodes this node links to; nodes are deserialized fresh on each cost
            /// lookup, so the list starts empty and each node is expanded once.
            /// </summary>
            public List<DayConfigYarnNode> Children = new List<DayConfigYarnNode>();
        }

        public class DayConfigPosition
        {
            public int x { get; set; }
            public int y { get; set; }
        }
        #endregion

        #region Variables
        /// <summary>
        /// Signature for extra per-activity checks; each check reports failures through
        /// Validate_AddError, and its bool result is not read by its callers here.
        /// </summary>
        private delegate bool ValidateMethod(string fullActivityName);

        /// <summary>
        /// Maps an activity name to its extra check; rebuilt in InitalizeVariables.
        /// </summary>
        private static Dictionary<string, ValidateMethod> _activitySpecificValidations = new Dictionary<string, ValidateMethod>();
        private static Dictionary<string, Activity> _validateActivities;
        /// <summary>
        /// Each entry pairs a flag with text: true marks an error, false a warning.
        /// </summary>
        private static List<KeyValuePair<bool, string>> _validateMessages = new List<KeyValuePair<bool, string>>();
        /// <summary>
        /// Every distinct label used by any activity, so each label here is carried by at least one
        /// activity and a Min over its activities has input.
        /// </summary>
        private static List<string> _validateLabels;
        private static List<string> _validateMacroNames;
        private static DayConfig _dayConfigValidating;
        private static bool _validateFoundErrors = false;
        private static bool _validateFoundWarnings = false;

        /// <summary>
        /// Dialogue file and starting node pair whose loops are not logged; as a struct,
        /// List.Contains compares it field by field.
        /// </summary>
        private struct LoopDialogueException
        {
            public string FileName;
            public string StartingNode;
        }

        /// <summary>
        /// Loops found while walking these file and start node pairs are skipped without a log
        /// entry.
        /// </summary>
        private static List<LoopDialogueException> _loopDialogueExceptions = new List<LoopDialogueException>()
        {
            new LoopDialogueException()
            {
                FileName = "Dialogue/Story_Day_036",
                StartingNode = "Bastard"
            },
            new LoopDialogueException()
            {
                FileName = "Dialogue/Story_Day_035",
                StartingNode = "Bastard"
            },
        };
        #endregion

        #region Initialization
        /// <summary>
        /// Resets collected messages and flags and reloads rule data so a new day starts with no
        /// leftover results.
        /// </summary>
        private static void InitalizeVariables()
        {
            _validateMessages = new List<KeyValuePair<bool, string>>();
            _validateFoundErrors = false;
            _validateFoundWarnings = false;
            _validateMacroNames = MacroValidator.GetMacroKeywords();
            _activitySpecificValidations = new Dictionary<string, ValidateMethod>()
            {
                {"HideAndSeek", Validate_HideAndSeek },
                {"FindDrawing", Validate_FindDrawing },
            };
            // ToDictionary throws if two activities share a Name, so activity names must be
            // unique.
            _validateActivities = GameRules<MyChildRules>.Get<Activity>().ToDictionary(k => k.Name, v => v);
            _validateLabels = _validateActivities.Values.SelectMany(t => t.Labels).Distinct().ToList();
        }
        #endregion

        /// <summary>
        /// Entry point: the config must be stored before the period checks run because every check
        /// reads _dayConfigValidating.
        /// </summary>
        public static void ValidateDay(DayConfig dayConfig)
        {
            _dayConfigValidating = dayConfig;

            InitalizeVariables();

            ValidateMandatoryPeriods();

            LogErrorsAndWarningsIfAny();
        }

        #region validate methods
        /// <summary>
        /// Sets the error flag and queues the message flagged true so LogErrorsAndWarningsIfAny
        /// prints it.
        /// </summary>
        private static void Validate_AddError(string message)
        {
            _validateFoundErrors = true;
            _validateMessages.Add(new KeyValuePair<bool, string>(true, message));
        }

        /// <summary>
        /// Sets the warning flag and queues the message flagged false; LogErrorsAndWarningsIfAny
        /// prints only the true-flagged entries.
        /// </summary>
        private static void Validate_AddWarning(string message)
        {
            _validateFoundWarnings = true;
            _validateMessages.Add(new KeyValuePair<bool, string>(false, message));
        }

        /// <summary>
        /// Adds no messages, so every HideAndSeek entry passes.
        /// </summary>
        private static bool Validate_HideAndSeek(string fullActivityName)
        {
            return true;
        }

        /// <summary>
        /// Expects the activity name followed by spawn parameters; called with only the name, as
        /// from ValidateActivityOrLabel, it reports the missing parameter.
        /// </summary>
        private static bool Validate_FindDrawing(string fullActivityName)
        {
            string[] splitString = fullActivityName.Split(' ');
            if (splitString.Length == 1)
            {
                Validate_AddError($"{"FindDrawing"} activity requires GameItem parameter of type {ItemType.FindableDrawing}");
                return false;
            }

            string failString;
            // Passes every token after the activity name, e.g. "FindDrawing A B" sends ["A", "B"];
            // the helper's failure text becomes the error.
            if (!SpawnGameItemUtility.Validate_SpawnItem(splitString.Skip(1).ToArray(), out failString))
            {
                Validate_AddError(failString);
                return false;
            }

            return true;
        }

        /// <summary>
        /// For each period: an unknown period skips every other check; the overtime check runs
        /// before the empty-list skip so an enabled but empty EveningOvertime is still reported;
        /// cost and naming need entries.
        /// </summary>
        private static void ValidateMandatoryPeriods()
        {
            foreach (KeyValuePair<TimeOfDayPeriod, List<KeyValuePair<string, int>>> periodActivities in _dayConfigValidating.MandatoryActivites)
            {
                if (!CheckForInvalidPeriods(periodActivities.Key))
                {
                    _validateFoundErrors = true;
                    continue;
                }
                ValidateOvertime(periodActivities);

                if (periodActivities.Value.Count == 0)
                {
                    continue;
                }
                ValidateCost(periodActivities);

                Validate_MandatoryNaming(periodActivities);
            }
        }

        /// <summary>
        /// Returns true when a major time period rule exists for the period, and records an error
        /// otherwise.
        /// </summary>
        private static bool CheckForInvalidPeriods(TimeOfDayPeriod period)
        {
            var majorPeriodRule = GameRules<MyChildRules>.Get<IMajorTimePeriod>().FirstOrDefault(t => t.MajorPeriod == period);
            if (majorPeriodRule == null)
            {
                _validateFoundErrors = true;
                Validate_AddError($"Invalid period {period} found in dayconfig {_dayConfigValidating.Name}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs only after CheckForInvalidPeriods passed, so the rule found here is not null.
        /// </summary>
        private static void ValidateOvertime(KeyValuePair<TimeOfDayPeriod, List<KeyValuePair<string, int>>> periodActivities)
        {
            var majorPeriodRule = GameRules<MyChildRules>.Get<IMajorTimePeriod>().FirstOrDefault(t => t.MajorPeriod == periodActivities.Key);
            // Only EveningOvertime is checked: enabled with no entries is an error, disabled with
            // entries is a warning.
            if (majorPeriodRule.MajorPeriod == TimeOfDayPeriod.EveningOvertime)
            {
                if (_dayConfigValidating.OvertimeEnabled && periodActivities.Value.Count == 0)
                {
                    Validate_AddError($"Dayconfig {_dayConfigValidating.Name} has overtime enabled with no entries in EveningOvertime period");
                }
                else if (!_dayConfigValidating.OvertimeEnabled && periodActivities.Value.Count > 0)
                {
                    Validate_AddWarning($"DayConfig {_dayConfigValidating.Name} has overtime disabled with {periodActivities.Value.Count} entries in EveningOvertime");
                }
            }
        }

        /// <summary>
        /// True when any document item is due on the day being checked; ValidateCost then reserves
        /// one minor period for it.
        /// </summary>
        private static bool HasAnyDueDocumentsInDay()
        {
            var dueDocuments = GameRules<MyChildRules>.GetAs<GameItem, DocumentItem>(true);
            return dueDocuments.Any(t => t.DueDate == _dayConfigValidating.Day);

        }

        /// <summary>
        /// Adds the time the period must spend and reports an error if it exceeds the period's
        /// minor-period count.
        /// </summary>
        private static void ValidateCost(KeyValuePair<TimeOfDayPeriod, List<KeyValuePair<string, int>>> periodActivities)
        {
            var majorPeriodRule = GameRules<MyChildRules>.Get<IMajorTimePeriod>().FirstOrDefault(t => t.MajorPeriod == periodActivities.Key);
            var periodCost = majorPeriodRule.NumMinorPeriods;
            var mandatoryCost = 0;
            var eventCost = 0;
            if (majorPeriodRule.MajorPeriod == _dayConfigValidating.StartMajor)
            {
                // A day starting partway into this period loses the earlier slots, e.g. StartMinor
                // 3 costs 2.
                mandatoryCost += _dayConfigValidating.StartMinor-1;
            }
            if (majorPeriodRule.MajorPeriod == TimeOfDayPeriod.Evening || majorPeriodRule.MajorPeriod == TimeOfDayPeriod.EveningOvertime)
            {
                // Evening or EveningOvertime reserve one extra slot when a document falls due that
                // day.
                if(HasAnyDueDocumentsInDay())
                {
                    mandatoryCost += 1;
                }
            }
            // Example: 4 minor periods, StartMinor 2 here (+1), a due document (+1) and a cost-2
            // activity give 4, which is not over 4, so no error.
            foreach (var periodActivity in periodActivities.Value)
            {
                var mandatory = periodActivity.Key;
                if (_validateActivities.ContainsKey(mandatory))
                {
                    mandatoryCost += _validateActivities[mandatory].Cost;
                    continue;
                }
                else if (_validateLabels.Contains(mandatory))
                {
                    // A label is charged at its cheapest activity, e.g. activities costing 2 and 3
                    // give 2.
                    var labelActivities = _validateActivities.Values.Where(t => t.Labels.Contains(mandatory)).ToList();
                    var minActivityCost = labelActivities.Min(t => t.Cost);
                    mandatoryCost += minActivityCost;
                }
                // Entries starting with "#" that name a known game event add the largest activity
                // cost that event's dialogue can add.
                if (mandatory.StartsWith("#") && GameRules<FrameworkRules>.Contains<IGameEvent>(mandatory.Substring(1)))
                {
                    // eventCost keeps only the latest event's value, so the error message's
                    // bracketed figure reflects the last such event in the period.
                    eventCost = GetPossibleAddActivityCostFromEvent(mandatory.Substring(1));
                    mandatoryCost += eventCost;
                }

            }

            if (mandatoryCost > periodCost)
            {
                Validate_AddError($"DayConfig {_dayConfigValidating.Name} is invalid due to period {majorPeriodRule.MajorPeriod} has cost of {majorPeriodRule.NumMinorPeriods} while mandatory cost is calculated at {mandatoryCost}" + (eventCost > 0 ? $" ({eventCost} which comes from dialogue)" : string.Empty));
            }
        }

        /// <summary>
        /// Returns 0 when the event is not a dialogue event or its start node is missing; otherwise
        /// it returns the highest summed activity cost over all dialogue paths.
        /// </summary>
        private static int GetPossibleAddActivityCostFromEvent(string eventName)
        {
            var dge = GameRules<FrameworkRules>.Get<IGameEvent>(eventName, true) as DialogueGameEvent;

            if (dge == null)
            {
                return 0;
            }

            // Loads the dialogue file as text, which must be a JSON array of nodes.
            TextAsset ya = Resources.Load<TextAsset>(dge.File);

            var yarnNodes = JsonConvert.DeserializeObject<List<DayConfigYarnNode>>(ya.text);

            List<string> allEventsInSequence = new List<string>();
            List<DayConfigYarnNode> childrenOfNodes = new List<DayConfigYarnNode>();
            List<DayConfigYarnNode> totalNodeList = new List<DayConfigYarnNode>();

            // Node titles must match the event's Sequence exactly here, while link targets below
            // match ignoring case.
            var startNode = yarnNodes.Find(node => node.title == dge.Sequence);
            if (startNode == null)
            {
                Log.Error("Was unable to find node " + dge.Sequence + " at file " + dge.File);
                return 0;
            }
            childrenOfNodes.Add(startNode);

            // Breadth-first pass that fills each reachable node's Children; the two Contains
            // checks use reference equality and keep any node from being queued twice.
            while (childrenOfNodes.Count > 0)
            {
                var contextNode = childrenOfNodes[0];
                allEventsInSequence.Add(contextNode.body);
                childrenOfNodes.RemoveAt(0);
                totalNodeList.Add(contextNode);

                var nodesRelated = GetNodesRelated(contextNode.body, yarnNodes);
                if (nodesRelated.Count == 0)
                {
                    continue;
                }
                contextNode.Children.AddRange(nodesRelated);

                foreach (var node in nodesRelated)
                {
                    if (totalNodeList.Contains(node) || childrenOfNodes.Contains(node))
                    {
                        continue;
                    }
                    childrenOfNodes.Add(node);
                }

            }

            if (totalNodeList.Count == 0)
            {
                return 0;
            }

            //need to find all the paths in the dialogue node and aggregate the possible cost of each path, then take highest cost
            List<List<DayConfigYarnNode>> listOfPaths = new List<List<DayConfigYarnNode>>();
            // Enumerates complete paths from the start node; the child links built above are what
            // SearchForPaths follows.
            SearchForPaths(startNode, new List<DayConfigYarnNode>(), ref listOfPaths, dge.File);

            // Captures the word after "add activity ", stopping at a space or '>', e.g. "<<add
            // activity Cooking>>" gives "Cooking"; matching is case-insensitive.
            Regex r = new Regex(@"(?:add activity )([^ >]*)", RegexOptions.IgnoreCase);
            int possibleEventCost = 0;
            foreach (var path in listOfPaths)
            {
                var activityCost = 0;
                var bodyStrings = path.Select(t => t.body).ToList();
                // Match finds only the first command in each body, so a node contributes at most
                // one added activity.
                var bodyMatches = bodyStrings.Select(t => r.Match(t)).ToList();

                var addActivityMatches = bodyMatches.Where(t => t.Success).ToList();
                var addActivityStrings = addActivityMatches.Select(t => t.Groups[1].Value).ToList();
                if (addActivityStrings.Count > 0)
                {
                    foreach (var activityOrLabel in addActivityStrings)
                    {
                        if (_validateActivities.ContainsKey(activityOrLabel))
                        {
                            activityCost += _validateActivities[activityOrLabel].Cost;
                        }
                        else if (_validateLabels.Contains(activityOrLabel))
                        {
                            var labelActivities = _validateActivities.Values.Where(t => t.Labels.Contains(activityOrLabel)).ToList();
                            var minActivityCost = labelActivities.Min(t => t.Cost);
                            activityCost += minActivityCost;
                        }
                    }
                }

                // Example: paths adding 1 and 3 make the event cost 3, since only one path is
                // taken at play time.
                possibleEventCost = Math.Max(possibleEventCost, activityCost);
            }


            // Releases the loaded text asset after its nodes have been parsed.
            SimpleResourceHandler.MarkAssetForUnload(ya, null);

            return possibleEventCost;
        }

        /// <summary>
        /// Finds link targets in a node body and returns the matching nodes, dropping names with no
        /// node.
        /// </summary>
        private static List<DayConfigYarnNode> GetNodesRelated(string body, List<DayConfigYarnNode> nodes)
        {
            // Captures the text after the pipe in "[[label|Target]]", e.g. "Target"; links with no
            // pipe do not match.
            string pattern = @"\[\[[^|]*\|([^\]]*)\]\]";
            MatchCollection mc = Regex.Matches(body, pattern);

            List<Match> allMatches = mc.Cast<Match>().ToList();

            IEnumerable<string> strings = allMatches.Select(t => t.Groups[1].Value).ToList().Distinct();

            // Duplicate targets are removed before lookup, and the first node whose title matches
            // ignoring case is taken.
            var nodeList = strings.Select(t => nodes.FirstOrDefault(x => x.title.Equals(t, StringComparison.OrdinalIgnoreCase))).ToList();

            List<DayConfigYarnNode> filteredList = nodeList.Where(t => t != null).ToList();

            return filteredList;
        }

        /// <summary>
        /// Depth-first search with backtracking: nodeList is the current path, and each leaf adds a
        /// copy of it to pathLists.
        /// </summary>
        private static void SearchForPaths(DayConfigYarnNode node, List<DayConfigYarnNode> nodeList, ref List<List<DayConfigYarnNode>> pathLists, string fileName)
        {
            if (node == null)
            {
                Log.Error("Found empty node at patch " + nodeList.Aggregate(string.Empty, (s, tNode) => s + tNode.title + " -> "));
                return;
            }
            nodeList.Add(node);
            // A node without children ends a path; the copy is needed because nodeList keeps
            // changing as the search backs up.
            if (node.Children == null || node.Children.Count == 0)
            {
                pathLists.Add(new List<DayConfigYarnNode>(nodeList));
                nodeList.Remove(node);
                return;
            }
            foreach (var child in node.Children)
            {
                // A child already on the current path closes a loop, so it is skipped; a branch
                // where every child closes a loop records no path.
                if (nodeList.Contains(child))
                {
                    // The exception is matched on the file and the path's first node, which is the
                    // start node.
                    if (!_loopDialogueExceptions.Contains(new LoopDialogueException() { FileName = fileName, StartingNode = nodeList[0].title }))
                    {
                        Log.Error("Found infinite loop in dialogue file " + fileName + " following path: " + nodeList.Aggregate(string.Empty, (s, n) => s + n.title + " -> ") + child.title);
                    }
                    continue;
                }
                SearchForPaths(child, nodeList, ref pathLists, fileName);
            }
            nodeList.Remove(node);
        }

        private List<string> GetSequentialNodes(string text)
        {

            return null;
        }

        /// <summary>
        /// Strips the leading "#" and reports a missing event with the nearest known event name.
        /// </summary>
        private static void ValidateEvent(string mandatory)
        {
            string eventName = mandatory.Substring(1);
            if (!GameRules<FrameworkRules>.Contains<IGameEvent>(eventName))
            {
                Validate_AddError($"Event or dialogue {eventName} doesn't exist in DayConfig, closest match is {RuleUtil.FindClosestMatch(eventName, GameRules<FrameworkRules>.Instance.GetKeys<IGameEvent>())}");
            }
        }

        /// <summary>
        /// Strips the leading "*" and reports a missing wait-for condition with the nearest known
        /// name.
        /// </summary>
        private static void ValidateWaitForCondition(string mandatory)
        {
            string eventName = mandatory.Substring(1);
            if (!GameRules<MyChildRules>.Contains<IWaitForCondition>(eventName))
            {
                Validate_AddError($"Event or dialogue {eventName} doesn't exist in DayConfig, closest match is {RuleUtil.FindClosestMatch(eventName, GameRules<FrameworkRules>.Instance.GetKeys<IWaitForCondition>())}");
            }
        }

        /// <summary>
        /// A single word must name an activity or a label; a known activity with an extra check
        /// then runs it on that word alone.
        /// </summary>
        private static void ValidateActivityOrLabel(string mandatory)
        {
            if (!GameRules<MyChildRules>.Contains<Activity>(mandatory) && !_validateLabels.Contains(mandatory))
            {
                Validate_AddError($"Mandatory {mandatory} is not a valid activity or label. Closest match is {RuleUtil.FindClosestMatch(mandatory, GameRules<FrameworkRules>.Instance.GetKeys<Activity>().Concat(_validateLabels).ToArray())}");
            }
            else if (_activitySpecificValidations.ContainsKey(mandatory))
            {
                _activitySpecificValidations[mandatory](mandatory);
            }
        }

        /// <summary>
        /// Hands the full text to MacroValidator and records its failure text as an error.
        /// </summary>
        private static void ValidateMacro(string mandatory)
        {
            string failString = string.Empty;
            if (!MacroValidator.IsValidMacro(mandatory, ref failString, false))
            {
                Validate_AddError(failString);
            }
        }

        /// <summary>
        /// Sorts an entry by form: "#" for events, "*" for wait conditions, one word for an
        /// activity or label, several words for a macro or an activity with parameters.
        /// </summary>
        private static void ValidateMandatoryName(string mandatory)
        {
            if (mandatory.StartsWith("#"))
            {
                ValidateEvent(mandatory);
            }
            else if (mandatory.StartsWith("*"))
            {
                ValidateWaitForCondition(mandatory);
            }
            else
            {
                string[] splitString = mandatory.Split(' ');
                if (splitString.Length == 1)
                {
                    ValidateActivityOrLabel(splitString[0]);
                }
                else
                {
                    // A first word matching a macro keyword, ignoring case, sends the whole entry
                    // to macro checks and skips the activity checks.
                    if (_validateMacroNames.Contains(splitString[0], StringComparer.InvariantCultureIgnoreCase))
                    {
                        ValidateMacro(mandatory);
                        return;
                    }

                    // An unknown activity stops here, so its parameters are not checked.
                    if (!GameRules<MyChildRules>.Contains<Activity>(splitString[0]))
                    {
                        Validate_AddError($"Mandatory {splitString[0]} is not a valid activity. Closest match is {RuleUtil.FindClosestMatch(splitString[0], GameRules<FrameworkRules>.Instance.GetKeys<Activity>())}");
                        return;
                    }

                    var activity = GameRules<MyChildRules>.Get<Activity>(splitString[0], false);

                    if (_activitySpecificValidations.ContainsKey(activity.Name))
                    {
                        _activitySpecificValidations[activity.Name](mandatory);
                    }

                    // Every parameter after the activity must name a game item or navigation
                    // entry, unless the activity is a MailActivity, which accepts any parameter.
                    for (int i = 1; i < splitString.Length; i++)
                    {
                        if (!GameRules<MyChildRules>.Contains<GameItem>(splitString[i]) && !GameRules<MyChildRules>.Contains<INavigation>(splitString[i]) && !(activity is MailActivity))
                        {
                            Validate_AddError($"Unable to parse param {splitString[i]} for activity {activity.Name}");
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Checks each mandatory entry's name in the period's order; the int half of each pair is
        /// not used here.
        /// </summary>
        private static void Validate_MandatoryNaming(KeyValuePair<TimeOfDayPeriod, List<KeyValuePair<string, int>>> periodActivities)
        {

            foreach (KeyValuePair<string, int> intKeyVar in periodActivities.Value)
            {
                var mandatory = intKeyVar.Key;
                ValidateMandatoryName(mandatory);
            }


        }
        #endregion

        /// <summary>
        /// Prints a header when errors exist, then each error-flagged message; warning entries stay
        /// in the list unprinted.
        /// </summary>
        private static void LogErrorsAndWarningsIfAny()
        {
            if ((_validateFoundErrors || _validateFoundWarnings))
            {
                if (_validateFoundErrors)
                {
                    Log.Error("AlphaProofing", $"DayConfig {_dayConfigValidating.Name} has the following errors");
                }

                foreach (var logValue in _validateMessages)
                {
                    if (logValue.Key)
                    {
                        Log.Error("AlphaProofing", $"--> {logValue.Value}");
                    }
                }
            }
        }
    }
}
