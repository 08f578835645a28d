/*
 * Implements the dialogue controller on top of a DialogueImplementation found in the scene. It
 * forwards listener registration, option selection and statistics queries to that implementation's
 * Dialogue object, and runs dialogue as a coroutine on the DialogueService singleton. It also
 * rewrites dialogue text: each game-data key, a special character from GameDataSettings.Keys
 * followed by a word, is replaced through that character's data replacer. The replaced keys and
 * their values are encoded as "key=value" pairs that are passed on for localisation. Run starts
 * the coroutine whose handle Stop needs, and it sets Dialogue.IsProcessing so that
 * IsDialogueRunning reports true right away.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PRIBEVAN;
using Dialogue = PRIBEVAN.Dialogue;
using PRIBEVAN.Localisation;
using UnityEngine;

namespace PRIBEVAN
{
    public class YarnDialogueAdapter : AbstractDialogueController
    {
        protected YarnDialogueAdapter() { }

        public YarnDialogueAdapter(MonoBehaviour behaviour) : base(behaviour)
        {
            _yarnDialogueFiles = new Dictionary<string, TextAsset>();
        }

        /// <summary>
        /// Characters that end a key after its special character, such as the ',' in "%Name,".
        /// GetEndOfKeywordChars extends this list with the special characters themselves.
        /// </summary>
        static readonly char[] EndOfKeywordChars = {' ', ',', '\'', '.', '\'', '[', ']', '/', '\\', '(', ')', '{', '}', '-', '!', '?', '~' };

        const string MacroEndChars = ">>";
        const string MacroBeginChars = "<<";

      

        /// <summary>
        /// Returns the shared static array itself, so a caller that changes it changes it for every
        /// later use.
        /// </summary>
        public static char[] GetEndOfKeywordBlockChars()
        {
            return EndOfKeywordChars;
        }

        /// <summary>
        /// Filled by the first GetEndOfKeywordChars call and reused afterwards.
        /// </summary>
        char[] _endOfKeywordCache;

        /// <summary>
        /// The argument only matters while the cache is null or empty; later calls return the
        /// cached array whatever is passed. Including the special characters lets one key end where
        /// the next begins: in "%Name%Town" the first key stops at index 5, giving "Name".
        /// </summary>
        public char[] GetEndOfKeywordChars(bool excludeExternalDataCharacters = false)
        {
            if (CollectionExtension.IsNullOrEmpty(_endOfKeywordCache))
            {
                var endsOfKeywordCharacters = new List<char>(EndOfKeywordChars);
                if (!excludeExternalDataCharacters)
                {
                    endsOfKeywordCharacters.AddRange(Singleton<DialogueService>.Instance.Settings.GameDataSettings.Keys);
                }
                _endOfKeywordCache = endsOfKeywordCharacters.ToArray();
            }
            return _endOfKeywordCache;
        }

       
        /// <summary>
        /// Found once and then cached. While no implementation is in the scene, each access retries
        /// the lookup, logs an error and returns null.
        /// </summary>
        public DialogueImplementation Yarn
        {
            get { 
                if (_yarnImplementation == null)
                {
                    _yarnImplementation = Game.Find<DialogueImplementation>();
                }

                Log.ErrorIf("Dialogue", _yarnImplementation == null, "Could not find dialogue implementation in the scene");
                return _yarnImplementation; }
        }

        public override bool TryGetStatistics(string keyStore, out  Dictionary<string,int> overallValues, out int treesCompletedCount)
        {
            return Yarn.Dialogue.TryGetStatistics(keyStore, out overallValues, out treesCompletedCount);
        }

        public override string GetDebugPosition()
        {
            return Yarn.GetDialogueLogPrefix();
        }

        public override string GetDebugState()
        {
            return "Dialogue IsRunning: " +
                   IsDialogueRunning() +
                   "\nPanel:  " +
                   Yarn.Panel +
                   "\nFile: " +
                   Yarn.Dialogue.Filename +
                   "\nNodeTitle: " +
                   Yarn.Dialogue.currentNode.title +
                   "\nNodeTags: " +
                   Yarn.Dialogue.currentNode.tag +
                   "\nNodeText: " +
                   Yarn.Dialogue.currentNode.text;
        }

        /// <summary>
        /// True only for the key "End", ignoring case. That key comes from '~' in the text becoming
        /// "%End", and such keys are left out of the encoded pairs.
        /// </summary>
        public bool IsPunctuation(string text)
        {
            return "End".Equals(text, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Resolves the keys in rawText. When a known localisation key is given, it then returns
        /// the localised text for that key with the encoded pairs, instead of the resolved text. A
        /// given key that is not found returns the resolved text at once and skips the '~' and '§'
        /// steps. With no key, an error is logged and processing goes on with the resolved text.
        /// </summary>
        public override string GetGameData(string rawText,string key = null)
        {
            if (string.IsNullOrEmpty(rawText))
            {
                return string.Empty;
            }

            var resultText = rawText;

            var exceptionList = new StringBuilder();
            
            var keysRemoved = new List<string>();
            var valuesChoosen = new List<string>();
            var dialogueGameDataSettings = Singleton<DialogueService>.Instance.Settings.GameDataSettings;

            // Only text containing '%' is resolved here; otherwise resultText stays rawText and
            // the pair list stays empty.
            if (rawText.Contains("%"))
            {
                // Only logs the problem; resolution still runs with whatever keys are set.
                if (CollectionExtension.IsNullOrEmpty(dialogueGameDataSettings.Keys))
                {
                    Log.Error("Settings are not initialised yet cannot replace contextual text");
                }

                // Fills keysRemoved and valuesChoosen in step, one entry per replaced key, so an
                // index refers to the same key in both lists.
                resultText = getGameData(rawText, keysRemoved, valuesChoosen);

                for (var index = 0; index < keysRemoved.Count; index++)
                {
                    if (IsPunctuation(keysRemoved[index])) continue;

                    // Every key, whichever special character it came with, gets its value from the
                    // replacer registered for '%'.
                    var getDataReplacerFunction = dialogueGameDataSettings.GetDataReplacerT2('%');
                    var pribevanDialogueKeyStatisticSettingsObject = dialogueGameDataSettings.GetDataReplacerObject('%');

                    var tmpResult = getDataReplacerFunction(keysRemoved[index], valuesChoosen[index]);
                    
                    if (!string.IsNullOrEmpty(tmpResult))
                    {
                        var context = pribevanDialogueKeyStatisticSettingsObject.GetParameter(keysRemoved[index], "LocContext");

                        // When a key's LocContext parameter names one of the two protagonists, the
                        // pair carries the ChosenCharacter global property instead of the
                        // replacer's value.
                        var isProtagonist = context.Equals("Klaus", StringComparison.OrdinalIgnoreCase) || context.Equals("Karin", StringComparison.OrdinalIgnoreCase);

                        if (isProtagonist)
                        {
                            var chosen = AbstractGameProperties<GlobalProperties>.Get<string>("ChosenCharacter");

                            exceptionList.Append(keysRemoved[index] + "=" + chosen);
                        }
                        
                        else 
                        {
                            exceptionList.Append(keysRemoved[index] + "=" + tmpResult);
                        }
                    }
                    else
                    {
                        // An empty or null replacer result still adds an entry, as "key=Error", so
                        // no key drops out of the list.
                        exceptionList.Append(keysRemoved[index] + "=Error");
                    }


                    // A '|' goes between this entry and the next key that is not End, if any.
                    if (index < keysRemoved.Count - 1)
                    {
                        var nextIndex = index + 1;

                        // Example: keys Name, End, Town with values Ann and Oslo give
                        // "Name=Ann|Town=Oslo". At Name a later non-End key exists, so '|' is
                        // added; End is skipped; Town is last, so nothing follows it.
                        if (keysRemoved.FindIndex(nextIndex, k => !IsPunctuation(k)) != -1)
                        {
                            exceptionList.Append("|");
                        }
                    }
                }
            }

            var exceptionEncoded = exceptionList.ToString();

            // Check if there is also a key provided which means localise the string
            if (!string.IsNullOrEmpty(key))
            {
                if (LocalisationService.HasKey(key, true))
                {
                    // The localised text replaces the resolved text entirely; the encoded pairs
                    // are passed along with the key.
                    resultText = Singleton<LocalisationService>.Instance.GetLocalisedText(key, exceptionEncoded);
                }
                
                else
                {
                    return resultText;
                }
            }
            
            else
            {
                Log.Error("Localisation", "TODO: No Localised key passed for: " + rawText);
            }

            if (string.IsNullOrEmpty(resultText))
            {
                return string.Empty;
            }

            // '~' in the resolved or localised text becomes an "End" key and goes through the data
            // replacers. The keys from this pass go into lists that are then discarded, so they
            // are not encoded.
            if (resultText.Contains("~"))
            {
                resultText = resultText.Replace("~", "%End");

                var keysRemovedSecondChance = new List<string>();
                var valuesChoosenSecondChance = new List<string>();
                resultText = getGameData(resultText, keysRemovedSecondChance, valuesChoosenSecondChance);
            }

            // Runs last, after all key resolution, so a '%' written as '§' ends up as a literal
            // '%' instead of being read as a key.
            if (resultText.Contains("§"))
            {
                resultText = resultText.Replace("§", "%");
            }

            return resultText;
        }

        /// <summary>
        /// Replaces the occurrences of each special character in turn, appending every replaced key
        /// and its value to the two lists. It starts over if special characters remain, for example
        /// when a replacement value contained one.
        /// </summary>
        string getGameData(string rawText, List<string> keysRemoved, List<string> valuesChosen)
        {
            var dialogueGameDataSettings = Singleton<DialogueService>.Instance.Settings.GameDataSettings;

            if (!rawText.ContainsAny(dialogueGameDataSettings.Keys))
            {
                return rawText;
            }

            var currentIndex = 0;

            foreach (var specialChar in dialogueGameDataSettings.Keys)
            {
                var found = true;
                
                while (found)
                {
                    // ResolveNextExternalText always works on the first occurrence of the
                    // character, so each pass here replaces the first remaining key of that
                    // character until IndexOf finds none.
                    currentIndex = rawText.IndexOf(specialChar, currentIndex);
                    
                    if (currentIndex == -1)
                    {
                        currentIndex = 0;
                        found = false;
                        break;
                    }

                    var dataReplacerFunction = dialogueGameDataSettings.GetDataReplacer(specialChar);
                    
                    rawText = ResolveNextExternalText(rawText, specialChar, dataReplacerFunction, keysRemoved, valuesChosen);
                }

                currentIndex = 0;
            }

            // Parse the whole text again if there are any other specialChars left
            if (rawText.ContainsAny(dialogueGameDataSettings.Keys))
            {
                return getGameData(rawText, keysRemoved, valuesChosen);
            }

            return rawText;
        }

        /// <summary>
        /// Replaces the first key of specialCharacter. The key runs from that character up to, but
        /// not including, the first end-of-keyword character after it, or to the end of the text.
        /// For "Hi %Name, bye" the start is 3 and the ',' is at 8, so count is 5. "%Name" is cut
        /// out, "Name" is recorded, and the replacer's result is inserted at index 3.
        /// </summary>
        string ResolveNextExternalText(string text, char specialCharacter, Func<string, string> source, List<string> keys, List<string> valuesChosen)
        {
            int startIndex = text.IndexOf(specialCharacter);

            if (startIndex == -1) return text;

            char[] chars = GetEndOfKeywordChars();
            int endOfExternalTextIndex = text.IndexOfAny(chars, startIndex + 1);

            if (endOfExternalTextIndex == -1)
            {
                endOfExternalTextIndex = text.Length;
            }

            int count = endOfExternalTextIndex - startIndex;

            // A count of 1 or 2 means an empty or one-letter key; it is logged but still replaced.
            if (count <= 2)
            {
                Log.Error("Dialogue", "Found invalid text sequence for special char '" + specialCharacter + "'. Valid end of key sequence chars are: " + string.Join("\n" ,StringExtensions.ToStringArray(EndOfKeywordChars)) + "\n\n" + "Text was: " + text + ". End index was: " + endOfExternalTextIndex + ". Next was: " + startIndex + ". Length of whole segment was: " + count);
            }

            var dataReplacerFunction = Singleton<DialogueService>.Instance.Settings.GameDataSettings.GetDataReplacer(specialCharacter);

            string resolve = text.Substring(startIndex, count);

            string textWithoutOpenKey = text.Remove(startIndex, count);

            string keyName = GetKeyName(resolve);
            
            // Add the key name for statistics
            keys.Add(keyName);

            string chosenText = dataReplacerFunction(keyName);

            valuesChosen.Add(chosenText);

            return textWithoutOpenKey.Insert(startIndex, chosenText);
        }

        /// <summary>
        /// Strips the leading special character. Input of length 2 or less is logged and returned
        /// whole, so "%A" yields "%A" rather than "A"; null or empty input gives an empty string.
        /// </summary>
        public static string GetKeyName(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                Log.Error("Dialogue", "Key name was null");
                return string.Empty;
            }
            
            if (key.Length <= 2)
            {
                Log.Error("Dialogue", "Key was invalid too small ('" + key.Length + "' chars): '" + key + "'");
                return key;
            }

            return key.Substring(1);
        }

        /// <summary>
        /// UnityEvent.AddListener accepts duplicates, so removing first keeps a single subscription
        /// however often a caller registers; the other Register methods follow the same pattern.
        /// </summary>
        public override void RegisterForChatOptions(UnityEngine.Events.UnityAction onChatOptionsAction)
        {
            Yarn.Dialogue.OnChatOptions.RemoveListener(onChatOptionsAction);
            Yarn.Dialogue.OnChatOptions.AddListener(onChatOptionsAction);
        }


        public override void DeregisterForChatOptions(UnityEngine.Events.UnityAction onChatOptionsAction)
        {
            Yarn.Dialogue.OnChatOptions.RemoveListener(onChatOptionsAction);
        }


        public override void RegisterForOptionlessChat(UnityEngine.Events.UnityAction onOptionlessChatAction)
        {
            Yarn.Dialogue.OnOptionlessChat.RemoveListener(onOptionlessChatAction);
            Yarn.Dialogue.OnOptionlessChat.AddListener(onOptionlessChatAction);
        }

        public override void DeregisterForOptionlessChat(UnityEngine.Events.UnityAction onOptionlessChatAction)
        {
            Yarn.Dialogue.OnOptionlessChat.RemoveListener(onOptionlessChatAction);
        }

        public override void RegisterForStart(UnityEngine.Events.UnityAction onStartAction)
        {
            Yarn.Dialogue.OnChatStart.RemoveListener(onStartAction);
            Yarn.Dialogue.OnChatStart.AddListener(onStartAction);
        }
        public override void DeregisterForStart(UnityEngine.Events.UnityAction onStartAction)
        {
            Yarn.Dialogue.OnChatStart.RemoveListener(onStartAction);
        }

        public override void RegisterForComplete(UnityEngine.Events.UnityAction<string> onCompleteAction)
        {
            Yarn.Dialogue.OnChatComplete.RemoveListener(onCompleteAction);
            Yarn.Dialogue.OnChatComplete.AddListener(onCompleteAction);
        }

        public override void DeregisterForComplete(UnityEngine.Events.UnityAction<string> onCompleteAction)
        {
            Yarn.Dialogue.OnChatComplete.RemoveListener(onCompleteAction);
        }

        public override void RegisterForDialogueComplete(UnityEngine.Events.UnityAction<string> onDialogueCompleteEvent)
        {
            Yarn.Dialogue.OnDialogueComplete.RemoveListener(onDialogueCompleteEvent);
            Yarn.Dialogue.OnDialogueComplete.AddListener(onDialogueCompleteEvent);
        }

        public override void DeregisterForDialogueComplete(UnityEngine.Events.UnityAction<string> onDialogueCompleteEvent)
        {
            Yarn.Dialogue.OnDialogueComplete.RemoveListener(onDialogueCompleteEvent);
        }

        /// <summary>
        /// Clears every listener from all five events, including listeners added by other code, not
        /// only those registered through this adapter.
        /// </summary>
        public override void DeregisterAll()
        {
            Yarn.Dialogue.OnChatOptions.RemoveAllListeners();
            Yarn.Dialogue.OnOptionlessChat.RemoveAllListeners();
            Yarn.Dialogue.OnChatStart.RemoveAllListeners();
            Yarn.Dialogue.OnChatComplete.RemoveAllListeners();
            Yarn.Dialogue.OnDialogueComplete.RemoveAllListeners();
        }

        public override bool IsDialogueRunning()
        {
            var yarn = Yarn;

            // Yields false when there is no implementation, without touching Dialogue.
            // IsProcessing, which Run sets and Stop clears, also counts as running.
            return yarn != null && (yarn.Dialogue.IsRunning || yarn.Dialogue.IsProcessing);
        }

        public override void SelectedOption(int dialogueIndex)
        {
            Yarn.SelectOption(dialogueIndex);
        }

        private Dictionary<string, TextAsset> _yarnDialogueFiles;

        /// <summary>
        /// An event lacking a file, sequence or text is logged and ignored. File texts are cached
        /// by file name, and the first text stored for a name is kept.
        /// </summary>
        public override void Run(IDialogueGameEvent dialogueEvent)
        {
            if (string.IsNullOrEmpty(dialogueEvent.File) || string.IsNullOrEmpty(dialogueEvent.Sequence) || dialogueEvent.Text == null)
            {
                Log.Error("Dialogue", "Dialogue event had null values in its config: " + dialogueEvent.Name);
                return;
            }

            if (!_yarnDialogueFiles.ContainsKey(dialogueEvent.File))
            {
                _yarnDialogueFiles.Add(dialogueEvent.File, dialogueEvent.Text);
            }

            // Set before the coroutine starts so IsDialogueRunning already reports true.
            Yarn.Dialogue.IsProcessing = true;

            // The handle is kept for Stop; a second Run overwrites it, so Stop then targets only
            // the latest coroutine.
            _yarnRunDialogueCoroutine = Singleton<DialogueService>.Instance.StartCoroutine(Yarn.RunDialogue(dialogueEvent.Sequence, dialogueEvent.Text, dialogueEvent.Delay, dialogueEvent));
        }

        private Coroutine _yarnRunDialogueCoroutine;


        /// <summary>
        /// Clears IsProcessing even when no coroutine was started. Nulling the handle makes a
        /// repeated Stop leave the coroutines alone.
        /// </summary>
        public override void Stop()
        {
            Yarn.Dialogue.IsProcessing = false;
            
            if(_yarnRunDialogueCoroutine != null)
            {
                Singleton<DialogueService>.Instance.StopCoroutine(_yarnRunDialogueCoroutine);
                _yarnRunDialogueCoroutine = null;
            }
        }

        private DialogueImplementation _yarnImplementation;

        public override void Release()
        {
            // Only empties the file-text cache; listeners and any running coroutine are untouched.
            _yarnDialogueFiles.Clear();
        }
    }
}
