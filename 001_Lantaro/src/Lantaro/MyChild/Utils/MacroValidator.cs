/*
 * Validates macro command strings against the loaded game rules without running them. IsValidMacro
 * splits a macro on single spaces and looks up the first token in a case-insensitive keyword
 * table, which LoadMacros builds on first use. It checks the token count against that entry's
 * range and then hands the tokens to the entry's checker delegate. The nested static classes hold
 * those checkers, grouped by area; each one returns false and fills errorMessage, often with a
 * closest-name suggestion. A lazily built label-to-activities cache lets activity checks accept
 * activity labels as well as activity names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Notifications;
using static Live2DDictionaryMapping;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild.Utils
{
    /// <summary>
    /// Holds only static state, so the keyword table and the label cache are each built once per
    /// run and shared by every caller.
    /// </summary>
    public static class MacroValidator
    {
        /// <summary>
        /// Not read or written by any method in this class.
        /// </summary>
        private static DialogueMacroSettings _macroSettings;
        /// <summary>
        /// Keyword to checker table, filled on demand by LoadMacros; null means it has not been
        /// built yet.
        /// </summary>
        private static Dictionary<string, MacroExecutorValidator> macroValidators;
        /// <summary>
        /// Label to activities map, built on first read of CachedLabelActivityPairings and not
        /// rebuilt afterwards, so activities added later are not seen.
        /// </summary>
        private static Dictionary<string, List<Activity>> _cachedLabelActivityPairing;

        /// <summary>
        /// Signature shared by every checker: tokens[0] is the macro keyword and the arguments
        /// start at index 1; a checker that fails writes its reason into errorMessage.
        /// </summary>
        private delegate bool MacroValid(string[] tokens, ref string errorMessage);

        private static void LoadMacros()
        {
            // OrdinalIgnoreCase lets "GoTo", "GOTO" and "goto" all find the same entry; because of
            // it, Add would throw on a new keyword that differs from an existing one only in
            // letter case.
            macroValidators = new Dictionary<string, MacroExecutorValidator>(StringComparer.OrdinalIgnoreCase);
            // The numbers are token counts that include the keyword itself, so "add buff Happy" is
            // 3 tokens and "add item Ball Backpack" is 4, both inside the 3 to 4 range.
            macroValidators.Add("add", new MacroExecutorValidator(MultiPurpose.Add, 3, 4));
            macroValidators.Add("break", new MacroExecutorValidator(GameItemMacro.Break, 2));
            macroValidators.Add("despawn", new MacroExecutorValidator(Spawn.DespawnItem, 2, 2));
            macroValidators.Add("equip", new MacroExecutorValidator(GameItemMacro.Equip, 2));
            macroValidators.Add("fire", new MacroExecutorValidator(Event.Fire, 2));
            macroValidators.Add("fireASAP", new MacroExecutorValidator(Event.FireASAP, 2));
            macroValidators.Add("goto", new MacroExecutorValidator(Navigation.GoTo, 2));
            macroValidators.Add("lock", new MacroExecutorValidator(Navigation.Lock, 2));
            macroValidators.Add("major", new MacroExecutorValidator(MultiPurpose.Major, 2));
            macroValidators.Add("paramDirectly", new MacroExecutorValidator(Live2D.ParamDirectly, 3));
            macroValidators.Add("play", new MacroExecutorValidator(MultiPurpose.Play, 2, 3));
            macroValidators.Add("stop", new MacroExecutorValidator(MultiPurpose.Stop, 2, 3));
            macroValidators.Add("remove", new MacroExecutorValidator(MultiPurpose.Remove, 3, 4));
            macroValidators.Add("set", new MacroExecutorValidator(MultiPurpose.Set, 3));
            // Reached when IsValidMacro rewrites a dialogue "set" to "set2", or when "set2" is
            // typed directly; 4 to 5 tokens fits the operator form such as "set hunger = 5".
            macroValidators.Add("set2", new MacroExecutorValidator(Dialogue.Set, 4, 5));
            macroValidators.Add("spawn", new MacroExecutorValidator(Spawn.SpawnItem, 2, 3));
            macroValidators.Add("unequip", new MacroExecutorValidator(GameItemMacro.Unequip, 2));
            macroValidators.Add("unlock", new MacroExecutorValidator(Navigation.Unlock, 2));
            macroValidators.Add("unlockonly", new MacroExecutorValidator(Navigation.UnlockOnly, 2));
            macroValidators.Add("queue", new MacroExecutorValidator(Other.Queue, 3));
        }

        /// <summary>
        /// Builds the table if needed and returns a new list of the keywords in their registered
        /// casing, such as "fireASAP", so changes to the list do not touch the table.
        /// </summary>
        public static List<string> GetMacroKeywords()
        {
            if (macroValidators == null)
            {
                LoadMacros();
            }
            return macroValidators.Keys.ToList();
        }

        /// <summary>
        /// Entry point for checking one macro line; isDialogue switches "set" to the operator-based
        /// dialogue checker, and the result comes from the length check and then the keyword's
        /// delegate.
        /// </summary>
        public static bool IsValidMacro(string macro, ref string errorMessage, bool isDialogue = false)
        {
            if (macroValidators == null)
            {
                LoadMacros();
            }

            string[] tokens = new string[0];
            // The Trim test rejects whitespace-only input as well as null and empty strings, so
            // later steps always have at least one token.
            if (!string.IsNullOrEmpty(macro) && macro.Trim().Length > 0)
            {
                // Splitting on a single space keeps empty tokens, so "goto  Kitchen" with two
                // spaces gives three tokens and fails the 2-token range; a leading space makes
                // tokens[0] empty, which no keyword matches.
                tokens = macro.Split(' ');
            }
            else
            {
                errorMessage = "Macro string was null... \"" + macro + "\"";
                return false;
            }

            if (tokens.Length > 0)
            {
                // Has to run before the lookup below; without it a dialogue "set hunger = 5" would
                // be checked by MultiPurpose.Set, which allows only 3 tokens.
                if (isDialogue && tokens[0].Equals("set", StringComparison.OrdinalIgnoreCase))
                {
                    tokens[0] = "set2";
                }

                if (macroValidators.ContainsKey(tokens[0]))
                {

                    MacroExecutorValidator foundValidator = macroValidators[tokens[0]];
                    // The token count is checked before the delegate runs, so checkers can index
                    // up to MinNumOfParams - 1 without a bounds test.
                    if (foundValidator.IsVerified(tokens))
                    {
                        return foundValidator.Executor(tokens, ref errorMessage);
                    }
                    else
                    {
                        errorMessage = "Invalid macro param length in \"" + macro + "\"" + ", which has " + tokens.Length + " and expected " + foundValidator.MinNumOfParams + " ' to '" + foundValidator.MaxNumOfParams + " params";
                        return false;
                    }
                }
            }
            // Reached when the first token is not a registered keyword, for example "teleport
            // Kitchen".
            errorMessage = "Problems parsing macro \"" + macro + "\"";
            return false;
        }

        /// <summary>
        /// Offers two suggestions, one from RuleUtil.FindClosestMatch and one from
        /// FindClosestMatchFuzzy, and names only one when they agree; the result begins with " - "
        /// so callers can append it straight after their own message.
        /// </summary>
        private static string GetClosestMatchMessage(string source, string[] options)
        {
            string slowButGoodBye = PRIBEVAN.RuleUtil.FindClosestMatch(source, options);
            string fastButWayOff= FindClosestMatchFuzzy(source, options);

            if (slowButGoodBye != fastButWayOff)
            {
                return " - Closest match is " + slowButGoodBye + " OR " + fastButWayOff;
            }
            else
            {
                return " - Closest match is " + slowButGoodBye;
            }
        }

        /// <summary>
        /// Lazily builds the cache on first read; the getter and IsLabel are its only routes to the
        /// field.
        /// </summary>
        public static Dictionary<string, List<Activity>> CachedLabelActivityPairings
        {
            get
            {

                if (_cachedLabelActivityPairing == null)
                {
                    CacheCostAndLabels();
                }
                return _cachedLabelActivityPairing;
            }
        }

        /// <summary>
        /// Because the cache is keyed only by labels, a plain activity name that is not also a
        /// label returns false here.
        /// </summary>
        public static bool IsLabel(string activityOrLabel)
        {
            return CachedLabelActivityPairings.ContainsKey(activityOrLabel);
        }

        /// <summary>
        /// Walks every Activity rule once, filling the shared label cache and a local
        /// name-and-label to cost map.
        /// </summary>
        private static void CacheCostAndLabels()
        {
            Dictionary<string, int> nameToCostMapping = new Dictionary<string, int>();
            List<Activity> activties = GameRules<MyChildRules>.Get<Activity>();
            // Replaces any earlier cache, so a second call starts from an empty map instead of
            // merging.
            _cachedLabelActivityPairing = new Dictionary<string, List<Activity>>();
            foreach (Activity activity in activties)
            {
                if (!nameToCostMapping.ContainsKey(activity.Name))
                {
                    nameToCostMapping.Add(activity.Name, activity.Cost);
                }


                // One activity may carry several labels and several activities may share a label,
                // which is why values are lists.
                foreach (string label in activity.Labels)
                {
                    if (!nameToCostMapping.ContainsKey(label))
                    {
                        nameToCostMapping.Add(label, activity.Cost);
                    }

                    // Keeps the lowest cost seen for a label; for two activities labelled "Play"
                    // with costs 5 and 3 the entry ends at 3 whichever comes first.
                    nameToCostMapping[label] = Mathf.Min(activity.Cost, nameToCostMapping[label]);

                    // Add pairing of label to activity
                    if (!_cachedLabelActivityPairing.ContainsKey(label))
                    {
                        _cachedLabelActivityPairing.Add(label, new List<Activity>());
                    }

                    // Stops the same activity from being listed twice under one label when its
                    // Labels repeat that label.
                    if (!_cachedLabelActivityPairing[label].Contains(activity))
                    {
                        _cachedLabelActivityPairing[label].Add(activity);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the option that SublimeSearch scores highest, giving double weight to options
        /// that fuzzy_match accepts; with no options it gives back the source unchanged.
        /// </summary>
        public static string FindClosestMatchFuzzy(string source, string[] strings)
        {
            if (strings == null || strings.Length == 0)
            {
                return source;
            }
            // OrderBy sorts ascending, so scores are negated to put the best first; an accepted
            // match scoring 10 becomes -20 and beats an unaccepted one scoring 15 at -15, and ties
            // keep input order because OrderBy is stable.
            List<string> matches = strings.OrderBy(
                    command =>
                    {
                        int fuzzyScore;
                        string fuzzyMatched;
                        bool result = SublimeSearch.fuzzy_match(source, command, out fuzzyScore, out fuzzyMatched);
                        if (result)
                        {
                            // Double weight if it matches
                            return -1 * fuzzyScore * 2;
                        }
                        else
                        {
                            return -1 * fuzzyScore;
                        }
                    }).ToList();


            return matches[0];
        }

        /// <summary>
        /// Pairs a checker with its allowed token range; being a struct, each dictionary read hands
        /// back a copy.
        /// </summary>
        private struct MacroExecutorValidator
        {
            public MacroValid Executor;
            public int MinNumOfParams;
            public int MaxNumOfParams;
            public MacroExecutorValidator(MacroValid executor, int numOfParams)
            {
                MinNumOfParams = numOfParams;
                MaxNumOfParams = numOfParams;
                Executor = executor;
            }

            public MacroExecutorValidator(MacroValid executor, int numOfParams, int maxNumOfParams)
            {
                MinNumOfParams = numOfParams;
                MaxNumOfParams = maxNumOfParams;
                Executor = executor;
            }

            /// <summary>
            /// Both bounds are inclusive: with Min 2 and Max 3, lengths 2 and 3 pass and 1 or 4
            /// fail.
            /// </summary>
            public bool IsVerified(string[] tokens)
            {
                return !(tokens.Length < MinNumOfParams || tokens.Length > MaxNumOfParams);
            }
        }

        public static class Dialogue
        {
            /// <summary>
            /// Checks dialogue-style assignments such as "set hunger += 2" by trying each operator
            /// in turn through PRIBEVAN.Dialogue.ParseOpVal and sending add-type forms to
            /// ParsePropertyAdd and assign-type forms to ParsePropertySet.
            /// </summary>
            public static bool Set(string[] tokens, ref string errorMessage)
            {
                // Eat the first "set" that we use to delimit
                if (tokens[0].EqualsInvariantLower("set") || tokens[0].EqualsInvariantLower("set2"))
                {
                    // Drops the keyword so that only the assignment text, such as "hunger = 5", is
                    // rebuilt below.
                    tokens = tokens.TakeFrom(1);
                }

                Type type;
                object value;
                string identifier;
                string parseForError = string.Empty;
                if (!tokens.IsNullOrEmpty())
                {
                	// Joins the remaining tokens back with single spaces so ParseOpVal sees one
                	// expression; an empty token array leaves the text empty.
                	parseForError = tokens.Length > 1 ? string.Join(" ", tokens) : tokens[0];
                }

                // The checks are ordered: the first operator that ParseOpVal accepts decides the
                // branch, so moving a test changes which branch a line reaches.
                if (PRIBEVAN.Dialogue.ParseOpVal(parseForError, "add", out identifier, out value, out type))
                {
                    return MultiPurpose.ParsePropertyAdd(identifier, value.ToString(), ref errorMessage);
                }
                else if (PRIBEVAN.Dialogue.ParseOpVal(parseForError, "+=", out identifier, out value, out type))
                {
                    return MultiPurpose.ParsePropertyAdd(identifier, value.ToString(), ref errorMessage);
                }
                else if (PRIBEVAN.Dialogue.ParseOpVal(parseForError, "+", out identifier, out value, out type))
                {
                    return MultiPurpose.ParsePropertyAdd(identifier, value.ToString(), ref errorMessage);
                }

                else if (PRIBEVAN.Dialogue.ParseOpVal(parseForError, "subtract", out identifier, out value, out type))
                {
                    // Subtraction is checked as an add of the negated value, so "hunger -= 5"
                    // reaches ParsePropertyAdd with "-5".
                    return MultiPurpose.ParsePropertyAdd(identifier, "-" + value, ref errorMessage);
                }
                else if (PRIBEVAN.Dialogue.ParseOpVal(parseForError, "-=", out identifier, out value, out type))
                {
                    return MultiPurpose.ParsePropertyAdd(identifier, "-" + value, ref errorMessage);
                }
                else if (PRIBEVAN.Dialogue.ParseOpVal(parseForError, "-", out identifier, out value, out type))
                {
                    return MultiPurpose.ParsePropertyAdd(identifier, "-" + value, ref errorMessage);
                }

                else if (PRIBEVAN.Dialogue.ParseOpVal(parseForError, "=", out identifier, out value, out type))
                {
                    // Assignment forms only check that the property exists and that the value
                    // parses; no add or subtract is involved.
                    return MultiPurpose.ParsePropertySet(identifier, value.ToString(), ref errorMessage);
                }
                else if (PRIBEVAN.Dialogue.ParseOpVal(parseForError, "==", out identifier, out value, out type))
                {
                    return MultiPurpose.ParsePropertySet(identifier, value.ToString(), ref errorMessage);
                }
                else if (PRIBEVAN.Dialogue.ParseOpVal(parseForError, " to ", out identifier, out value, out type))
                {
                    return MultiPurpose.ParsePropertySet(identifier, value.ToString(), ref errorMessage);
                }
                else
                {
                    try
                    {
                        // With no operator found, the second remaining token is taken as a game
                        // event name with any "$" removed; fewer than two tokens makes this index
                        // throw, and the catch turns that into an error message.
                        string gameEventName = tokens[1].Replace("$", string.Empty);
                        if (GameRules<FrameworkRules>.Contains<IGameEvent>(gameEventName))
                        {
                            return true;
                        }
                        else
                        {
                            errorMessage = gameEventName + " is invalid GameEvent name";
                            return false;
                        }
                    }
                    catch (System.Exception e)
                    {
                        // Keeps parsing failures as a false result instead of letting the
                        // exception reach the caller.
                        errorMessage = "Unsupported operation in dialogue set parsing. Error: " + e.Message;
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Checkers for the general keywords add, remove, set, play, stop and major, plus the
        /// property parsing that Dialogue.Set also uses.
        /// </summary>
        public static class MultiPurpose
        {
            private static Dictionary<string, int> _fireCanBeForced;

            /// <summary>
            /// The length check already guarantees args[2]; the switch on args[1] picks which rule
            /// collection the name is looked up in, and an unknown sub-keyword is treated as a
            /// property name.
            /// </summary>
            public static bool Add(string[] args, ref string errorMessage)
            {
                switch (args[1].ToLower())
                {
                    case("buff"):
                        string buffName = args[2];
                        if (!GameRules<MyChildRules>.Contains<Trait>(buffName))
                        {
                            errorMessage = "Buff "+buffName+" is invalid" + GetClosestMatchMessage(buffName, GameRules<MyChildRules>.Instance.GetKeys<Trait>());
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    case("activity"):
                        string activityName = args[2];
                        bool activityExists = GameRules<MyChildRules>.Contains<Activity>(activityName);
                        // Labels are accepted before the activity lookup, so "add activity
                        // Outdoor" passes when "Outdoor" is only a label; a label match returns
                        // true even if no activity has that name.
                        if (IsLabel(activityName))
                        {
                            return true;
                        }

                        if (!activityExists)
                        {
                            errorMessage = "Activity " + activityName + " is invalid" + GetClosestMatchMessage(activityName, GameRules<MyChildRules>.Instance.GetKeys<Activity>());
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    case("dialogue"):
                        string dialogueName = args[2];
                        bool dialogueExists = GameEventService.Exists(dialogueName);
                        if (!dialogueExists)
                        {
                            errorMessage = "Dialoge " + dialogueName + " is invalid" + GetClosestMatchMessage(dialogueName, GameRules<FrameworkRules>.Instance.GetKeys<IGameEvent>());
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    case("historical"):
                        string pagenName = args[2];
                        bool pagenExists = GameRules<MyChildRules>.Contains<PageRule>(pagenName);
                        if (!pagenExists)
                        {
                            errorMessage = "Pagerule " + pagenName + " is invalid" + GetClosestMatchMessage(pagenName, GameRules<MyChildRules>.Instance.GetKeys<PageRule>());
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    case("item"):
                        string gameItemName = args[2];
                        bool gameItemExists = GameRules<MyChildRules>.Contains<GameItem>(gameItemName);
                        if (!gameItemExists)
                        {
                            errorMessage = "Gameitem " + gameItemName + " is invalid" + GetClosestMatchMessage(gameItemName, GameRules<MyChildRules>.Instance.GetKeys<GameItem>());
                            return false;
                        }
                        else
                        {
                            // The optional fourth token names the inventory that receives the
                            // item, and it must exist too.
                            if (args.Length > 3)
                            {
                                gameItemName = args[3];
                                gameItemExists = GameRules<MyChildRules>.Contains<GameInventory>(gameItemName);
                                if (!gameItemExists)
                                {
                                    errorMessage = "Inventory " + gameItemName + " is invalid" + GetClosestMatchMessage(gameItemName, GameRules<MyChildRules>.Instance.GetKeys<GameInventory>());
                                    return false;
                                }
                            }
                            return true;
                        }
                    case("promise"):
                        string promiseName = args[2];
                        bool promiseExists = GameRules<MyChildRules>.Contains<Activity>(promiseName);
                        if (!promiseExists)
                        {
                            errorMessage = "Promise " + promiseName + " is invalid" + GetClosestMatchMessage(promiseName, GameRules<MyChildRules>.Instance.GetKeys<Activity>());
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    case("dirt"):
                        float dirtValue;
                        // Only a numeric check; float.TryParse follows the current culture, so
                        // whether "0,5" passes depends on the machine's settings.
                        bool dirtValid = float.TryParse(args[2], out dirtValue);
                        if (!dirtValid)
                        {
                            errorMessage = "Unable to convert "+args[2]+" to float";
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    default:
                        // For example "add hunger 5" checks property "hunger" with value "5".
                        return ParsePropertyAdd(args[1], args[2], ref errorMessage);
                }
            }

            /// <summary>
            /// A leading "$" is stripped so "$hunger" and "hunger" check the same property; the
            /// value must parse as an int or a float whatever the property's type, so "true" fails
            /// here.
            /// </summary>
            public static bool ParsePropertyAdd(string name, string value, ref string errorMessage)
            {
                if (name.StartsWith("$"))
                {
                    name = name.Substring(1);
                }
                if (!GlobalProperties.Contains(name))
                {
                    errorMessage = name + " is invalid property" + GetClosestMatchMessage(name, GlobalProperties.GetKeys());
                    return false;
                }

                // Try parse value as an integer
                int integer = 0;
                if (int.TryParse(value, out integer))
                {
                    return true;
                }

                // Try parse value as a float
                float floatNum = 0f;
                if (float.TryParse(value, out floatNum))
                {
                    return true;
                }

                // Only reached on failure; the property's type is read so the message can name it.
                GameProperty prop = GlobalProperties.Instance[name];
                errorMessage = "Unable to convert " + value + " to type " + prop.Type + " OR it's invalid for Add macro";
                return false;
            }

            /// <summary>
            /// Checks only the sub-keyword against a fixed list, case-insensitively; any optional
            /// third token is not looked at.
            /// </summary>
            public static bool Play(string[] args, ref string errorMessage)
            {
                switch (args[1].ToLower())
                {
                    case("audio"):
                    case("sfx"):
                    case("music"):
                    case("stinger"):
                    case("motion"):
                    case("audiostop"):
                        return true;
                    default:
                        errorMessage = args[1] + " is invalid option for Play";
                        return false;
                }
            }

            /// <summary>
            /// Accepts fewer options than Play; "sfx" and "motion" are not among them.
            /// </summary>
            public static bool Stop(string[] args, ref string errorMessage)
            {
                switch (args[1].ToLower())
                {
                    case("audio"):
                    case("music"):
                    case("stinger"):
                        return true;
                    default:
                        errorMessage = args[1] + " is invalid option for Stop";
                        return false;
                }
            }

            /// <summary>
            /// The period must match a TimeOfDayPeriod enum name ignoring case, so "morning" and
            /// "Morning" both pass if the enum has that member.
            /// </summary>
            public static bool Major(string[] args, ref string errorMessage)
            {
                string periodName = args[1];
                bool activityExists = Enum.GetNames(typeof(PRIBEVAN.GameTime.TimeOfDayPeriod)).Contains(periodName, StringComparer.OrdinalIgnoreCase);
                if (!activityExists)
                {
                    errorMessage = "Period name " + periodName + " is invalid" + GetClosestMatchMessage(periodName, Enum.GetNames(typeof(PRIBEVAN.GameTime.TimeOfDayPeriod)));
                    return false;
                }
                else
                {
                    return true;
                }
            }

            /// <summary>
            /// Mirrors Add for buff, activity and item, but its failure messages for those three do
            /// not add a closest-match hint, and activity names must be real activities rather than
            /// labels.
            /// </summary>
            public static bool Remove(string[] args, ref string errorMessage)
            {
                switch (args[1].ToLower())
                {
                    case("buff"):
                        string buffName = args[2];
                        bool buffExists = GameRules<MyChildRules>.Contains<Trait>(buffName);
                        if (!buffExists)
                        {
                            errorMessage = "Buff " + buffName + " is invalid";
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    case("activity"):
                        string activityName = args[2];
                        bool activityExists = GameRules<MyChildRules>.Contains<Activity>(activityName);
                        if (!activityExists)
                        {
                            errorMessage = "Activity " + activityName + " is invalid";
                            return false;
                        }

                        // The optional fourth token limits removal to a time period and must be a
                        // TimeOfDayPeriod name.
                        if (args.Length > 3)
                        {
                            // Check if that name is valid timeperiod enum
                            string periodName = args[3];
                            bool timePeriodExists = Enum.GetNames(typeof(PRIBEVAN.GameTime.TimeOfDayPeriod)).Contains(periodName, StringComparer.OrdinalIgnoreCase);
                            if (!timePeriodExists)
                            {
                                errorMessage = "Period name " + periodName + " is invalid" + GetClosestMatchMessage(periodName, Enum.GetNames(typeof(PRIBEVAN.GameTime.TimeOfDayPeriod)));
                                return false;
                            }
                        }
                        return true;
                    case("item"):
                        string gameItemName = args[2];
                        bool gameItemExists = GameRules<MyChildRules>.Contains<GameItem>(gameItemName);
                        if (!gameItemExists)
                        {
                            errorMessage = "Gameitem " + gameItemName + " is invalid";
                            return false;
                        }
                        else
                        {
                            if (args.Length > 3)
                            {
                                gameItemName = args[3];
                                gameItemExists = GameRules<MyChildRules>.Contains<GameInventory>(gameItemName);
                                if (!gameItemExists)
                                {
                                    errorMessage = "Inventory " + gameItemName + " is invalid";
                                    return false;
                                }
                            }
                            return true;
                        }
                    case("promise"):
                        errorMessage = "Remove promise has not been implemented";
                        return false;
                    default:
                        errorMessage = args[1] + " is invalid option for REMOVE macro";
                        return false;
                }
            }

            /// <summary>
            /// The 3-token range fixes the shape as keyword, name, value, for example "set mood
            /// Happy".
            /// </summary>
            public static bool Set(string[] args, ref string errorMessage)
            {
                string name = args[1];
                string value = args[2];
                return ParsePropertySet(name, value, ref errorMessage);
            }

            /// <summary>
            /// Unlike ParsePropertyAdd, a leading "$" is not stripped here, so "$mood" must exist
            /// under that exact key.
            /// </summary>
            public static bool ParsePropertySet(string name, string value, ref string errorMessage)
            {
                if (!GlobalProperties.Contains(name))
                {
                    errorMessage = name + " is invalid property" + GetClosestMatchMessage(name, GlobalProperties.GetKeys());
                    return false;
                }

                GameProperty prop = GlobalProperties.Instance[name];
                Type propType = prop.Type;


                int integer = 0;
                // Int, bool and float values are accepted for any property type, so "set mood 3"
                // passes even when mood is an enum.
                if (int.TryParse(value, out integer))
                {
                    return true;
                }


                float floatNum = 0f;
                bool boolToBe = false;
                // The bool test comes before the float test, so "True" or "false" pass here.
                if (bool.TryParse(value, out boolToBe))
                {
                    return true;
                }
                else if (float.TryParse(value, out floatNum))
                {
                    return true;
                }
                try
                {
                    // Only enum-typed properties reach a name check; for example "Happy" passes if
                    // it is a member name, ignoring case.
                    if (propType.IsEnum)
                    {
                        bool doesEnumContain = Enum.GetNames(propType).Contains(value, StringComparer.OrdinalIgnoreCase);
                        if (!doesEnumContain)
                        {
                            errorMessage = "Enum value " + value + " is invalid" + GetClosestMatchMessage(value, Enum.GetNames(propType));
                            return false;
                        }
                        return true;
                    }
                }
                catch (Exception e)
                {
                    // This branch logs and returns false without filling errorMessage, so the
                    // caller keeps whatever message it passed in.
                    Log.Error("Macro", "Exception caught trying to set property " + name + " with value " + value + ". Exception: " + e, null);
                    return false;
                }

                // Reached by strings that are not numbers, booleans or enum names, such as "hello"
                // for a string or int property.
                errorMessage = "Was unable to parse value " + value + " to non-string value";
                return false;
            }
        }

        /// <summary>
        /// Checkers for item actions; each requires the named GameItem to implement the interface
        /// or class that the action needs.
        /// </summary>
        public static class GameItemMacro
        {

            /// <summary>
            /// Break alone allows the argument to be a property that resolves to an item name,
            /// through Macro.TryGetStringFromPossibleProperty.
            /// </summary>
            public static bool Break(string[] args, ref string errorMessage)
            {
                string name = args[1];
                GameItem item;
                // In case the first param is a name
                if (!GameRules<MyChildRules>.Contains<GameItem>(name))
                {
                    // Try parse the name from how ever many possible properties possible to nest
                    name = Macro.TryGetStringFromPossibleProperty(name);
                    // A null result or a resolved name that is still not a GameItem both end in
                    // the same error, which quotes the original argument.
                    if (name == null || !GameRules<MyChildRules>.Contains<GameItem>(name))
                    {
                        errorMessage = "Unable to parse param " + args[1] + " to GameItem";
                        return false;
                    }
                }

                // From here name is known to exist, so item can be read and tested for
                // IBreakableItem.
                item = GameRules<MyChildRules>.Get<GameItem>(name, false);
                IBreakableItem managedItem = item as IBreakableItem;
                if (managedItem == null)
                {
                    errorMessage = "Unable to break item " + item.Name + " since it's not a breakable gameitem";
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Unlike Break, only a direct item name is accepted; the item must implement
            /// IEquippableItem.
            /// </summary>
            public static bool Equip(string[] args, ref string errorMessage)
            {
                string name = args[1];
                GameItem item;
                // In case the first param is a name
                if (!GameRules<MyChildRules>.Contains<GameItem>(name))
                {
                    errorMessage = "Unable to parse param " + args[1] + " to GameItem";
                    return false;
                }

                item = GameRules<MyChildRules>.Get<GameItem>(name, false);

                IEquippableItem managedItem = item as IEquippableItem;
                if (managedItem == null)
                {
                    errorMessage = "Unable to equip item " + item.Name + " since it's not a equippable gameitem";
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Uses the same check as Equip, including the same "equip" wording in its error.
            /// </summary>
            public static bool Unequip(string[] args, ref string errorMessage)
            {
                string name = args[1];
                GameItem item;
                // In case the first param is a name
                if (!GameRules<MyChildRules>.Contains<GameItem>(name))
                {
                    errorMessage = "Unable to parse param " + args[1] + " to GameItem";
                    return false;
                }

                item = GameRules<MyChildRules>.Get<GameItem>(name, false);
                IEquippableItem managedItem = item as IEquippableItem;
                if (managedItem == null)
                {
                    errorMessage = "Unable to equip item " + item.Name + " since it's not a equippable gameitem";
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Not listed in the keyword table; it requires the item to be a ClothingItem.
            /// </summary>
            public static bool ChangeClothes(string[] args, ref string errorMessage)
            {
                string name = args[1];
                GameItem item;
                // In case the first param is a name
                if (!GameRules<MyChildRules>.Contains<GameItem>(name))
                {
                    errorMessage = "Unable to parse param " + args[1] + " to GameItem";
                    return false;
                }

                item = GameRules<MyChildRules>.Get<GameItem>(name, false);
                ClothingItem managedItem = item as ClothingItem;
                if (managedItem == null)
                {
                    errorMessage = "Unable to change into item " + item.Name + " since it's not a clothing gameitem";
                    return false;
                }

                return true;
            }


        }

        public static class Spawn
        {
            /// <summary>
            /// A name that is not an INavigation passes without further checks; a navigation name
            /// must be a plain Navigation or a GroupedNavigation.
            /// </summary>
            public static bool DespawnItem(string[] args, ref string errorMessage)
            {
                bool despawnAll;
                string name = args[1];
                despawnAll = GameRules<MyChildRules>.Contains<INavigation>(name);
                List<string> navNames = new List<string>();
                if (despawnAll)
                {
                    INavigation nav = GameRules<MyChildRules>.Get<INavigation>(args[1]);
                    if (nav is Lantaro.MyChild.Navigation)
                    {
                        navNames.Add(nav.Name);
                    }
                    else if (nav is GroupedNavigation)
                    {
                        // A grouped navigation contributes each of its member navigation names to
                        // the list.
                        navNames.AddRange((nav as GroupedNavigation).NavigationNames);
                    }
                    else
                    {
                        errorMessage = "INavigation " + nav.Name + " is neither Navigation or GroupedNavigation";
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// The item must exist; the optional position must, when it names an INavigation, be of
            /// a supported kind, while a position that names no navigation is accepted.
            /// </summary>
            public static bool SpawnItem(string[] args, ref string errorMessage)
            {
                if (!GameRules<MyChildRules>.Contains<GameItem>(args[1]))
                {
                    errorMessage = "Unable to parse param " + args[1] + " to GameItem";
                    return false;
                }

                // Check if positional name is valid
                string name = args.Length > 2 ? args[2] : string.Empty;
                // Short-circuiting keeps the lookup from running on the empty name when no
                // position token was given.
                bool spawnPositionalValid = args.Length > 2 && GameRules<MyChildRules>.Contains<INavigation>(name);

                GameItem item = GameRules<MyChildRules>.Get<GameItem>(args[1]);
                List<string> navNames = new List<string>();
                if (spawnPositionalValid)
                {
                    INavigation nav = GameRules<MyChildRules>.Get<INavigation>(args[2]);
                    if (nav is Lantaro.MyChild.Navigation)
                    {
                        navNames.Add(nav.Name);
                    }
                    else if (nav is GroupedNavigation)
                    {
                        navNames.AddRange((nav as GroupedNavigation).NavigationNames);
                    }
                    else
                    {
                        errorMessage = "INavigation " + nav.Name + " is neither Navigation or GroupedNavigation";

                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Takes arguments without the keyword, so args[0] is the item and args[1] the optional
            /// position, and reports errors through an out parameter.
            /// </summary>
            public static bool Validate_SpawnItem(string[] args, out string errorMessage)
            {
                errorMessage = string.Empty;
                if (!GameRules<MyChildRules>.Contains<GameItem>(args[0]))
                {
                    errorMessage = "Unable to parse param " + args[0] + " to GameItem";
                    return false;
                }

                if (args.Length > 1)
                {
                    // Check if positional name is valid
                    bool spawnPositionalValid;
                    string name = args[1];
                    spawnPositionalValid = GameRules<MyChildRules>.Contains<INavigation>(name);
                    if (spawnPositionalValid)
                    {
                        INavigation nav = GameRules<MyChildRules>.Get<INavigation>(args[1]);
                        if (!(nav is Lantaro.MyChild.Navigation) && !(nav is GroupedNavigation))
                        {
                            errorMessage = "INavigation " + nav.Name + " is neither Navigation or GroupedNavigation";
                            return false;
                        }
                    }
                }

                string prefabName = null;
                GameItem gameItem = GameRules<MyChildRules>.Get<GameItem>(args[0]);
                // Only FindableDrawing and PickUpItem map to a prefab path; every other ItemType
                // leaves prefabName null and fails below.
                switch (gameItem.ItemType)
                {
                    case(ItemType.FindableDrawing):
                        prefabName = "Prefabs/SpawnableItems/FindableDrawingContainer";
                        break;
                    case(ItemType.PickUpItem):
                        prefabName = "Prefabs/SpawnableItems/PickUpContainer";
                        break;
                }

                if (string.IsNullOrEmpty(prefabName))
                {
                    errorMessage = "Unable to spawn item " + gameItem.Name + " of type " + gameItem.ItemType + " as there is no prefab made for it";
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Fire and FireASAP run the same check: the name must be a registered IGameEvent, and a
        /// failure suggests only the RuleUtil match.
        /// </summary>
        public static class Event
        {
            public static bool Fire(string[] args, ref string errorMessage)
            {
                string creatureName = args[1];

                if (GameRules<FrameworkRules>.Contains<IGameEvent>(creatureName))
                {
                    return true;
                }

                string closestMatch = PRIBEVAN.RuleUtil.FindClosestMatch(creatureName, GameRules<FrameworkRules>.Instance.GetKeys<IGameEvent>());
                errorMessage = creatureName + " is invalid GameEvent name - Closest match is "+ closestMatch;
                return false;
            }

            public static bool FireASAP(string[] args, ref string errorMessage)
            {
                string creatureName = args[1];

                if (GameRules<FrameworkRules>.Contains<IGameEvent>(creatureName))
                {
                    return true;
                }

                string closestMatch = PRIBEVAN.RuleUtil.FindClosestMatch(creatureName, GameRules<FrameworkRules>.Instance.GetKeys<IGameEvent>());
                errorMessage = creatureName + " is invalid GameEvent name - Closest match is "+ closestMatch;
                return false;
            }
        }

        /// <summary>
        /// Lock and Unlock accept any INavigation, while UnlockOnly and GoTo also require a plain
        /// Navigation, so a GroupedNavigation name fails those two.
        /// </summary>
        public static class Navigation
        {
            /// <summary>
            /// On failure the message carries the single RuleUtil suggestion instead of
            /// GetClosestMatchMessage's two.
            /// </summary>
            public static bool Lock(string[] args, ref string errorMessage)
            {
                string navName = args[1];

                if (GameRules<MyChildRules>.Contains<INavigation>(navName))
                {
                    return true;
                }
                else
                {
                    string closestMatch = PRIBEVAN.RuleUtil.FindClosestMatch(navName, GameRules<MyChildRules>.Instance.GetKeys<INavigation>());
                    errorMessage = navName + " is invalid navigation name - Closest match is "+ closestMatch;
                    return false;
                }
            }

            public static bool Unlock(string[] args, ref string errorMessage)
            {
                string navName = args[1];

                if (GameRules<MyChildRules>.Contains<INavigation>(navName))
                {
                    return true;
                }
                else
                {
                    string closestMatch = PRIBEVAN.RuleUtil.FindClosestMatch(navName, GameRules<MyChildRules>.Instance.GetKeys<INavigation>());
                    errorMessage = navName + " is invalid navigation name - Closest match is "+ closestMatch;
                    return false;
                }
            }

            public static bool UnlockOnly(string[] args, ref string errorMessage)
            {
                string navName = args[1];

                if (GameRules<MyChildRules>.Contains<INavigation>(navName))
                {
                    /* only normal navs can be goto */
                    INavigation nav = GameRules<MyChildRules>.Get<INavigation>(navName);
                    // The as cast gives null for GroupedNavigation and any other INavigation,
                    // which the next check turns into an error naming the actual type.
                    Lantaro.MyChild.Navigation gotoNav = nav as Lantaro.MyChild.Navigation;
                    if (gotoNav == null)
                    {
                        errorMessage = "Can't run UnlockOnly on navigation of type " + nav.GetType().Name +
                                       ", must be normal " + typeof (Lantaro.MyChild.Navigation).Name;
                        return false;
                    }
                    return true;
                }
                else
                {
                    string closestMatch = PRIBEVAN.RuleUtil.FindClosestMatch(navName, GameRules<MyChildRules>.Instance.GetKeys<INavigation>());
                    errorMessage = navName + " is invalid navigation name - Closest match is "+ closestMatch;
                    return false;
                }
            }

            public static bool GoTo(string[] args, ref string errorMessage)
            {
                string navName = args[1];

                if (GameRules<MyChildRules>.Contains<INavigation>(navName))
                {
                    /* only normal navs can be goto */
                    INavigation nav = GameRules<MyChildRules>.Get<INavigation>(navName);
                    Lantaro.MyChild.Navigation gotoNav = nav as Lantaro.MyChild.Navigation;
                    if (gotoNav == null)
                    {
                        errorMessage = "Can't run Goto on navigation of type " + nav.GetType().Name;
                        return false;
                    }

                    return true;
                }
                else
                {
                    string closestMatch = PRIBEVAN.RuleUtil.FindClosestMatch(navName, GameRules<MyChildRules>.Instance.GetKeys<INavigation>());
                    errorMessage = navName + " is invalid navigation name - Closest match is "+ closestMatch;
                    return false;
                }
            }
        }

        /// <summary>
        /// Not listed in the keyword table; each method returns true for any arguments.
        /// </summary>
        public static class Panel
        {
            public static bool Show(string[] args, ref string errorMessage)
            {
                return true;
            }

            public static bool Hide(string[] args, ref string errorMessage)
            {
                return true;
            }

            public static bool Toggle(string[] args, ref string errorMessage)
            {
                return true;
            }
        }

        public static class Live2D
        {
            /// <summary>
            /// The value is parsed before the name is checked, so a macro with both a bad value and
            /// a bad name reports only the value.
            /// </summary>
            public static bool ParamDirectly(string[] args, ref string errorMessage)
            {
                string paramName = args[1];
                float floatToBe;
                if (!float.TryParse(args[2], out floatToBe))
                {
                    errorMessage = "Can't parse "+args[2]+" to float when trying to modify Live2D parameter "+paramName;
                    return false;
                }

                // The parameter name is looked up among the map's values, not its keys.
                if (!Live2DParameterDictionary.ContainsValue(paramName))
                {
                    errorMessage =paramName +"is an invalid param name for modifying the Live2D character";
                    return false;
                }

                return true;
            }
        }

        public static class Other
        {
            /// <summary>
            /// The first argument names a notification type and the second a notification that must
            /// exist as a tutorial or note notification.
            /// </summary>
            public static bool Queue(string[] args, ref string errorMessage)
            {
                string notifyType = args[1];
                string notifyValue = args[2];

                // The type name is converted to its rule key before lookup, so the closest-match
                // suggestion is made from that key rather than from the raw text.
                string notifyKey = Notification.GetRuleTypeName(notifyType);
                if (!GameRules<FrameworkRules>.Contains<INotificationConfig>(notifyKey))
                {
                    errorMessage = notifyType + " is invalid name for notification type" + GetClosestMatchMessage(notifyKey, GameRules<FrameworkRules>.Instance.GetKeys<INotificationConfig>());
                    return false;
                }

                if (!GameRules<FrameworkRules>.Contains<TutorialNotification>(notifyValue) && !GameRules<FrameworkRules>.Contains<NoteNotification>(notifyValue))
                {
                    // The suggestion list comes only from tutorial notification keys, so a
                    // misspelled note name may get an unrelated hint.
                    errorMessage = notifyValue +" doesn't exist as notification" +  GetClosestMatchMessage(notifyValue, GameRules<FrameworkRules>.Instance.GetKeys<TutorialNotification>());
                    return false;
                }

                return true;
            }
        }
    }
}
