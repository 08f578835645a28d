/*
 * Drives the on-screen side of a dialogue run. It prints lines into the active panel's text with a
 * per-character reveal, shows answer buttons and waits for a choice, and executes macro and
 * command lines. Panel, text and answers are all looked up through the stored panel name on each
 * access, so ChangeDialoguePanel redirects every later call. Say, RunOptions, RunCommand and
 * RunDialogue are coroutines, so their waits only take effect when they are started with
 * StartCoroutine or yielded on. Variable commands go to GlobalProperties, and values for
 * enum-typed properties are parsed from strings or ints first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Serialization;

using PRIBEVAN.Notifications;

using TMPro;
using UnityEngine;

namespace PRIBEVAN {
    /// <summary>
    /// DialogueImplementation handles everything regarding the UI of the Dialogue and what to print on screen.
    /// It also handles the UI of the Dialogue Options
    /// (Display options ontop of the NPC and register players input).
    ///
    /// @Note: There will only ever be a instance of Dialogue at a time.
    /// </summary>
    public class DialogueImplementation : ManagedBehaviour {

        /// <summary> Maximum number of Dialogue Options on screen provided by UI. </summary>
        public const int MaxDialogueOptions = 3;
        /// <summary>
        /// Index of the answer the player picked. RunOptions sets it to -1 and polls until a button
        /// handler or SelectOption overwrites it. FormerlySerializedAs keeps values saved under the
        /// old field name.
        /// </summary>
        [FormerlySerializedAs("currentOption")]
        [HideInInspector]
        [SerializeField]
        private int _currentOption;

        /// <summary>
        /// Seconds between revealed characters in WaitForInput. After the first skip press the
        /// sped-up value replaces it, unless SetTextDelaySettings asked for instant display.
        /// </summary>
        [SerializeField]
        private float _initialTextDelayPerCharacter = 0.03f;
        private float _spedUpTextDelayPerCharacter = 0.015f;

        public DialogueDisplayMode DisplayMode { get; internal set; }

        /// <summary>
        /// When this is null or empty, FindPanel returns whichever panel Game.Find returns without
        /// a name.
        /// </summary>
        [SerializeField]
        private string _activePanelName = null;
        /// <summary>
        /// Panel is looked up again on every access, and Text, WaitingText and DialogueAnswers all
        /// go through it, so each of them costs a lookup and follows the latest
        /// ChangeDialoguePanel.
        /// </summary>
        public AbstractDialoguePanel Panel { get { return FindPanel(_activePanelName); } }

        private TextMeshProUGUI Text { get {  return Panel.Text; } }
        private TextMeshProUGUI WaitingText { get {  return Panel.WaitingText; } }
        private DialogueAnswers DialogueAnswers { get {  return Panel.DialogueAnswers; } }

        private bool _showAllTextInstantlyOnDialoguePress;

        /// <summary>
        /// Get the last dialogue game event object invoked and processed to know the current state of the dialogue
        /// service.
        /// </summary>
        public IDialogueGameEvent LastDialogueGameEventRun { get; private set; }

        private Dialogue      _dialogue;
        public Dialogue Dialogue { get { return _dialogue; } }
        /// <summary>
        /// _rawText and _key are kept so UpdateText can rebuild the current line when the language
        /// changes.
        /// </summary>
        private string _rawText;
        private string _key;

        public void SetTextDelaySettings(float initialDelay, float spedUpDelay, bool showAllTextOnPress)
        {
            _initialTextDelayPerCharacter = initialDelay;
            _spedUpTextDelayPerCharacter  = spedUpDelay;

            _showAllTextInstantlyOnDialoguePress = showAllTextOnPress;
        }


        /// <summary>
        /// Cached on the first successful lookup by HasTutorialNotificationPanel.
        /// </summary>
        AbstractModalPanel _tutorialNotificationPanel;

        protected override void OnAwake()
        {
            
            // Expects a Dialogue component on the same GameObject; RunOptions and RunDialogue use
            // it without a null check.
            _dialogue = GetComponent<Dialogue>();

            base.OnAwake();
        }

        protected override void OnGameLoaded()
        {
            // Answers are hidden at load. The listener is removed before it is added, so repeated
            // loads register OnLanguageChanged only once.
            DialogueAnswers.DisableAllAnswers();

            Singleton<LocalisationService>.Instance.OnLanguageUpdated.RemoveListener(OnLanguageChanged);
            Singleton<LocalisationService>.Instance.OnLanguageUpdated.AddListener(OnLanguageChanged);
        }
        void OnDestroy()
        {
            // Pairs with OnGameLoaded, so the localisation service stops calling this component
            // once it is destroyed.
            Singleton<LocalisationService>.Instance.OnLanguageUpdated.RemoveListener(OnLanguageChanged);
        }

        protected override void OnRegister()
        {
            Game.Register(this);
        }

        protected override void OnReset()
        {
            DialogueAnswers.DisableAllAnswers();
        }

        public bool ChangeDialoguePanel(string panelName)
        {
            // The name is stored only if a panel with it exists, so a failed change keeps the
            // previous panel active.
            var panel = Game.Find<AbstractDialoguePanel>(panelName);
            if (panel != null)
            {
                _activePanelName = panelName;
                return true;
            }
            else
            {
                Log.Error("Dialogue", "Did not find a panel named '" + panelName + "'", this.gameObject);
                return false;
            }
        }

        private AbstractDialoguePanel FindPanel(string panelName)
        {
            if (string.IsNullOrEmpty(panelName))
            {
                return Game.Find<AbstractDialoguePanel>();
            }
            else
            {
                return Game.Find<AbstractDialoguePanel>(panelName);
            }
        }

        public string Parse(string characterName, string line)
        {
            return line;
        }


        public IEnumerator Say(string characterName, string text, string key)
        {
            // Without a text target the coroutine ends at once: no line is shown and no input is
            // awaited.
            if (Text == null)
            {
                yield break;
            }

            this._rawText = text;
            this._key = key;
            // Clearing first means the default case, which only logs, leaves an empty box rather
            // than the previous line.
            Text.text = string.Empty;

            switch (DisplayMode)
            {
                // DisplayAndClose shows the whole line and returns at once without waiting for
                // input.
                case DialogueDisplayMode.DisplayAndClose:
                {
                    UpdateText();
                    yield break;

                }
                case DialogueDisplayMode.WaitForInput:
                {
                    yield return StartCoroutine(WaitForInput());
                    yield break;

                }
                default:
                {
                    Log.Error("Dialogue", "Text mode is not implemented");
                    yield break;
                }
            }
        }

        /// <summary> Wait for input with the ability to store previous lines. </summary>
        private IEnumerator WaitForInput()
        {

            // Typewriter reveal: frame time builds up across frames, and one character is shown
            // for each timePerChar that has elapsed.
            float timePerChar = _initialTextDelayPerCharacter;
            bool hasPressedToSkip = false;

            float accumulatedDeltaTime = 0f;
            int charactersToShow = 0;

            UpdateText();

            // Hack to work around an issue where the text doesn't get shown if using m_VisibleCharacters > 0 for Arabic letters
            if (Singleton<LocalisationService>.Instance.Language == "Arabic")
            {
                // For Arabic every character is visible from the start, so the reveal loop below
                // does not run.
                charactersToShow = Text.text.Length;
            }

            Text.maxVisibleCharacters = charactersToShow;

            while (charactersToShow < Text.text.Length)
            {
                // Yielding before the input check means a press on the frame the line started is
                // not read as a skip.
                yield return null;

                // Only the first press during the reveal counts: it either ends the reveal at once
                // or switches to the faster delay for the rest of the line.
                if (!hasPressedToSkip && CanSkipText())
                {
                    hasPressedToSkip = true;

                    if (_showAllTextInstantlyOnDialoguePress)
                    {
                        break; // Break out of the while loop.
                    }
                    else
                    {
                        timePerChar = _spedUpTextDelayPerCharacter;
                    }
                }

                accumulatedDeltaTime += Time.deltaTime;
                // Worked example: with 0.03 s per character and a 0.1 s frame, this loop shows
                // three more characters and carries 0.01 s into the next frame. Slow frames
                // therefore reveal several characters at once.
                while (accumulatedDeltaTime > timePerChar)
                {
                    accumulatedDeltaTime -= timePerChar;
                    charactersToShow += 1;
                }
                Text.maxVisibleCharacters = charactersToShow;
            }

            // Show all the characters in case we broke out of the previous while loop early.
            Text.maxVisibleCharacters = Text.text.Length;

            // GetKeyDown is true for only one frame, so this waits out the frame holding the skip
            // press and keeps that press from also closing the line.
            while (CanSkipText())
            {
                yield return null;
            }

            if (_isSkipping)
            {
                // After SkipAfter, the line closes by itself after the set number of seconds
                // instead of waiting for a press. The flag and time are then reset, so only this
                // one line is affected.
                yield return new WaitForSeconds(_skipAfter);

                _isSkipping = false;
                _skipAfter = 0;
            }
            else
            {
                // Otherwise the line stays until a fresh Space or left-click press.
                while(!CanSkipText())
                {
                    yield return null;
                }
            }
        }

        private void OnLanguageChanged()
        {
            UpdateText();
            // The rebuilt line is made fully visible at once.
            Text.maxVisibleCharacters = Text.text.Length;
        }

        private void UpdateText()
        {
            if (Singleton<LocalisationService>.Instance.Language == "Arabic")
            {
                // Both branches look up the displayed text through DialogueService.GetGameData
                // from the stored raw line and key.
                Text.text = Singleton<PRIBEVAN.DialogueService>.Instance.GetGameData(_rawText, _key);
            }
            else
            {
                Text.text = Singleton<PRIBEVAN.DialogueService>.Instance.GetGameData(_rawText, _key);
            }
        }

        public bool CanSkipTextDisplay()
        {
            return true;
        }

        public bool HasSkipTextDisplayInput()
        {
            // Input is ignored while the tutorial notification panel is showing, so presses made
            // then do not advance the dialogue.
            if (IsTutorialNotificationShowing())
            {
                return false;
            }

            return Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0);
        }

        private bool IsTutorialNotificationShowing()
        {
            if (!HasTutorialNotificationPanel())
            {
                return false;
            }

            return _tutorialNotificationPanel.HasActivateNotification;
        }

        private bool HasTutorialNotificationPanel()
        {
            if (_tutorialNotificationPanel == null)
            {
                // The panel is looked up by name on each call until it is found, then cached. If
                // no panel named UpperPanel exists, the tutorial check always reports false.
                _tutorialNotificationPanel = Game.Find<AbstractModalPanel>("UpperPanel");
            }

            return _tutorialNotificationPanel != null;
        }

        public void SkipAfter(float amount)
        {
            // Amounts under one second are ignored and leave any earlier skip request in place.
            if (amount < 1f)
            {
                return;
            }
            _skipAfter = amount;
            // Consumed by the next WaitForInput that finishes its reveal.
            _isSkipping = true;
        }

        #region Input handling
        private bool _isSkipping;
        private float _skipAfter;
        public bool CanSkipText()
        {
            return CanSkipTextDisplay() && HasSkipTextDisplayInput();
        }

        public void SelectOption(int index)
        {
            // Indices from MaxDialogueOptions upward are logged and leave the current choice
            // unchanged, so a RunOptions call keeps waiting.
            if (index < MaxDialogueOptions)
            {
                _currentOption = index;
            }
            else
            {
                Log.Error("Dialogue", "Could not select dialogue option '" + index + "', index was out of bounds! Maximum number of dialogue options is: " + MaxDialogueOptions);
            }
        }

        // Need to do this for the UI buttons...
        public void SelectOption00()
        {
            _currentOption = 0;
        }
        public void SelectOption01()
        {
            _currentOption = 1;
        }

        public void SelectOption02()
        {
            _currentOption = 2;
        }

        public void SelectOption03()
        {
            _currentOption = 3;
        }


        public IEnumerator RunOptions(List<Dialogue.Option> options)
        {
            // @Note: Need to yield return null, to have the current option set on screen properly
            _dialogue.SetCurrentOptionImmediate(0);
            yield return null;

            DialogueAnswers.SetActiveAnswers(options);

            // -1 marks that no choice has been made yet; the loop polls once per frame until a
            // button or SelectOption stores a different index.
            _currentOption = -1;
            while (_currentOption == -1)
            {
                yield return null;
            }

            // Answers are hidden before SetCurrentOption runs, so the chosen index is passed on
            // with the buttons already gone.
            DialogueAnswers.DisableAllAnswers();

            yield return StartCoroutine(_dialogue.SetCurrentOption(_currentOption));
        }
        #endregion
        #region Macro Handling

        public bool IsCustomMacro(string macroCommandName)
        {
            // A command counts as a custom macro when the service's MacroSettings has an entry
            // under its name; GetMacroExecutor fetches that entry.
            var msettings = DialogueService.Instance.Settings.MacroSettings;
            return msettings.Exists(macroCommandName);
        }

        public MacroExecutor       GetMacroExecutor(string macroCommandName)
        {
            var msettings = DialogueService.Instance.Settings.MacroSettings;
            return msettings.GetMacroExecutor<MacroExecutor>(macroCommandName);
        }



        public string GetDialogueLogPrefix()
        {
            return Dialogue.GetDialogueLogPrefix();
        }
        Coroutine _waitingDotsCoroutine;
        public void StartDisplayWaitingDots()
        {
            // The handle is kept so StopDisplayWaitingDots can stop this exact coroutine; a second
            // start overwrites it.
            _waitingDotsCoroutine = StartCoroutine(DisplayWaitingDots());
        }
        public void StopDisplayWaitingDots()
        {
            StopCoroutine(_waitingDotsCoroutine);
            if (WaitingText != null)
            {
                // Clears the dots so none remain after the wait.
                WaitingText.text = string.Empty;
            }
        }


        public IEnumerator DisplayWaitingDots()
        {
            if (WaitingText == null)
            {
                yield break;
            }

            WaitForSeconds waitSeconds = new WaitForSeconds(0.25f);
            // Cycles through one, two and three dots every quarter second and never ends on its
            // own; StopDisplayWaitingDots, or Unity stopping this behaviour's coroutines, ends it.
            int extraDots = 1;
            for (;;)
            {
                WaitingText.text = new string('.', extraDots);
                yield return waitSeconds;
                extraDots++;
                if (extraDots > 3)
                {
                    extraDots = 1;
                }
            }
        }

        public IEnumerator RunCustomMacro(string text)
        {
            text = text.Trim();
            // The wrapped form drops two characters from each end without checking them, so the
            // text must end with the closing pair. For example "<<wait 2>>" has length 10, and
            // Substring(2, 6) gives "wait 2".
            if (text.StartsWith("<<"))
            {
                // Ok! let's remove the annoying <<
                text = text.Substring(2, text.Length - 4).Trim();
            }

            // Tokens are split on single spaces; the first token is the macro name and the rest
            // are its arguments.
            string[] tokens = text.Split(' ');
            if (tokens.Length > 0)
            {
                if (IsCustomMacro(tokens[0]))
                {
                    // A leading '$' is stripped from each argument, so "$gold" reaches the
                    // executor as "gold"; the macro name itself is left as it is.
                    for (int i = 1; i < tokens.Length; i++)
                    {
                        if (tokens[i][0] == '$')
                        {
                            tokens[i] = tokens[i].Substring(1);
                        }
                    }
                    var contains = GetMacroExecutor(tokens[0]);
                    // WaitForExecutor macros show animated dots while Execute runs.
                    var am = contains as WaitForExecutor;
                    bool isWaitingExecutor = (am != null);
                    // When IsVerified fails, it is reported as a token count outside the
                    // MinNumOfParams to MaxNumOfParams range.
                    if (contains.IsVerified(tokens))
                    {
                        if (isWaitingExecutor)
                        {
                            StartDisplayWaitingDots();
                        }

                        // Execute's return value is yielded, so Unity waits on whatever it returns
                        // before the dots are stopped.
                        yield return contains.Execute(tokens);

                        if (isWaitingExecutor)
                        {
                            StopDisplayWaitingDots();
                        }
                    }
                    else
                    {
                        Log.Error("Dialogue", "Macro could not run because of tokens did not have the correct length '" + contains.MinNumOfParams + " - " + contains.MaxNumOfParams + "'  has '" + String.Join(" ", tokens));
                        yield break;
                    }
                }
                else
                {
                    Log.Error("Dialogue", GetDialogueLogPrefix() + "No Custom Macro exists '" + tokens[0] + "'");
                    yield break;
                }
            }
            else
            {
                Log.Error("Dialogue", GetDialogueLogPrefix() + "Empty Macro '" + text + "'");
                yield break;
            }
        }

        /// <summary>
        /// Follows the same macro path as RunCustomMacro but does not strip &lt;&lt; &gt;&gt;. It
        /// adds two built-in commands, wait and tell, which are tried only when no custom macro has
        /// that name.
        /// </summary>
        public IEnumerator            RunCommand(string line) {
            string[] tokens = line.Split(' ');
            if (tokens.Length > 0) {
                if (IsCustomMacro(tokens[0]))
                {
                    var executor = GetMacroExecutor(tokens[0]);
                    var am = executor as WaitForExecutor;
                    bool isWaitingExecutor = (am != null);
                    for (int i = 1; i < tokens.Length; i++)
                    {
                        if (tokens[i][0] == '$')
                        {
                            tokens[i] = tokens[i].Substring(1);
                        }
                    }
                    if (executor.IsVerified(tokens))
                    {
                        if (isWaitingExecutor)
                        {
                            StartDisplayWaitingDots();
                        }

                        yield return executor.Execute(tokens);

                        if (isWaitingExecutor && _waitingDotsCoroutine != null)
                        {
                            StopDisplayWaitingDots();
                        }
                    }
                    else
                    {
                        Log.Error("Dialogue", "Macro could not run because of tokens did not have the correct length '" + executor.MinNumOfParams + " - " + executor.MaxNumOfParams + "'  has '" + String.Join(" ", tokens));
                    }
                }
                else if (tokens[0].Equals("wait", StringComparison.OrdinalIgnoreCase))
                {
                    float timeToWait = -1f;
                    // "wait 0.5" parses as 0.5 with the invariant culture. The current culture is
                    // tried only when that parse fails or gives zero or less.
                    try { timeToWait = (float)Convert.ToDouble(tokens[1], CultureInfo.InvariantCulture); }
                    catch
                    { }
                    if (timeToWait <= 0f)
                    {
                        try { timeToWait = Convert.ToSingle(tokens[1]); }
                        catch
                        { }
                    }
                    // Negative values, including the -1 left when both parses fail, are logged as
                    // errors; zero is accepted.
                    if (timeToWait >= 0f)
                    {
                        Log.Warn(Log.LogVerbosity.TRACE, "Dialogue:Experimental", "Waiting for: " + timeToWait);

                        yield return new WaitForSeconds(timeToWait);
                    }
                    else
                    {
                        Log.Error("Dialogue:Experimental", "Failed to Wait, tokens format could not be parsed for: " + line);
                    }
                }
                else if (tokens[0].Equals("tell", StringComparison.OrdinalIgnoreCase))
                {
                    Log.Error("Dialogue:Experimental", "Sending Message to Object without verification, did it get there?");
                    // GameObject.Find searches active objects by name; when no object matches, the
                    // command does nothing further.
                    GameObject foundgo = GameObject.Find(tokens[1]);
                    if (foundgo != null)
                    {
                        // "tell Door to Open now" uses offset 3 and calls Open with "now"; "tell
                        // Door Open now" uses offset 2 with the same result. Only the single token
                        // after the method name is passed on.
                        int tokenOffset = (tokens[2].Equals("to", StringComparison.OrdinalIgnoreCase))?3:2;
                        string param = string.Empty;
                        if (tokens.Length > (tokenOffset+1)) // adding extra to:
                        {
                            param = tokens[tokenOffset+1];
                        }
                        // Note that even if we don't have the method implemented, we still keep going, otherwise it's pointless
                        // To call functions that don't exist
                        foundgo.SendMessage(tokens[tokenOffset], param, SendMessageOptions.DontRequireReceiver);
                    }
                }
                else
                {
                    // Lists every custom macro key to help spot a misspelled command.
                    Log.Error("Dialogue", "Macro of type '" + tokens[0] + "' does not exist. Valid keys are: " + String.Join(", ",
                        PRIBEVAN.DialogueService.Instance.Settings.MacroSettings.Keys) + "\nFound in line: '" + line + "'", this.gameObject);
                }
            }
        }
        #endregion

        public IEnumerator RunDialogue(string sequence, TextAsset file, float delay = 0f, IDialogueGameEvent dialogueGameEvent = null) {

            // Any nonzero delay is reported remotely as an error, but the dialogue still runs once
            // the delay ends.
            if (delay != 0f)
            {
                Log.Remote(Log.RemoteMessageType.Error, file.name + "@" + sequence + " is delayed but what is ensuring delayed dialogue events run in the correct order?", null);
            }
            float time = 0f;

            // The delay is counted in scaled frame time, so it stretches or stalls with
            // Time.timeScale.
            while (time < delay)
            {
                time += Time.deltaTime;
                yield return null;
            }


            //Only ever running 1 instance of dialogue at a time, so we send data back to dialogue service for every interaction
            // We don't need to keep track of any events that are going off regarding dialogue
            if (_dialogue.IsRunning)
            {
                // Waits a single frame if a dialogue is already running, then carries on either
                // way.
                yield return null;
            }

            // A null or empty sequence runs nothing and leaves LastDialogueGameEventRun unchanged.
            if (sequence != string.Empty && sequence != null)
            {
                LastDialogueGameEventRun = dialogueGameEvent;

                _dialogue.Run(file, sequence, 0);
            }
        }

        private bool IsString(string strA, string strB)
        {
            return string.Compare(strA, strB, System.StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        #region Variable system
        public void SetVar(string name, object value, System.Type type)
        {
            // The boxed value is unboxed to exactly the given type, so an int boxed with type
            // float throws InvalidCastException.
            if (type == typeof(int))
            {
                SetVar(name, (int)value);
            }
            else if (type == typeof(float))
            {
                SetVar(name, (float)value);
            }
            else if (type == typeof(bool))
            {
                SetVar(name, (bool)value);
            }
			else if (type == typeof(string))
			{
				SetVar(name, (string)value);
			}
            else
            {
                Log.Error("Dialogue", "Unsupported type: " + type);
            }
        }

        public void SetVar<T>(string name, T value)
        {
            // A null value sets nothing; instead it fires a game event named after the variable
            // and passes this component.
            if (value == null)
            {
                GameEventService.Fire(name, this);
                return;
            }

            if (!GlobalProperties.Contains(name))
            {
                // This is an error because there's a strong chance this will be set to something which can't be cast
                // This means lots of Props need to be set up correctly with this schema:
                // Boolean: bool
                // Mission: enum
                // Character: enum
                // Objective: ObjectiveStatus, ObjectiveName
                // Stats: float
                // Inventory: int
                Log.Error("Dialogue", "Variable '" + name + "' of type: '" + typeof(T) + "' is not a known Property. Can't set the value! See the closest property name in the next error message");
                return;
            }

            System.Type propType = GlobalProperties.Instance[name].Type;
            // Enum properties are not given the raw value; it is converted to the property's enum
            // type first.
            if (propType.IsEnum)
            {
                System.Type cs = typeof(T);

                try
                {
                    if (cs == typeof(string))
                    {

                        // Whitespace is removed and case is ignored, so "not started" matches a
                        // member named NotStarted.
                        var enm = Enum.Parse(propType, StringExtensions.RemoveWhitespace((string)(object)value), true);

                        GlobalProperties.Instance[name].Set(enm);

                    }
                    else if (cs == typeof(int))
                    {
                        // Note a little bit unsure about this one, since we need to remove spaces, and the indices don't stay the same.
                        string enumName = Enum.GetName(propType, value);
                        // The int is first mapped to its member name and then parsed back.
                        // Enum.GetName returns null for an int with no matching member, and
                        // Enum.Parse then throws into the catch below.
                        var enm = Enum.Parse(propType, enumName, true);

                        GlobalProperties.Instance[name].Set(enm);
                    }
                    else
                    {
                        Log.Error("Dialogue", "Variable '" + name + "' of type: '" + cs + "' can't be parsed from a '" + typeof(T) + "'!");
                    }
                }
                catch (System.Exception e)
                {
                    // Parse failures are only logged, so the property keeps its previous value.
                    Log.Error("Dialogue", "Variable '" + name + "' of type: '" + cs + "' using value: '" + value.ToString()+ "'. Exception was:" + e.Message + "\n" + e.StackTrace);
                }
            }
            else
            {
                // Non-enum properties receive the value unchanged through GlobalProperties.Set.
                GlobalProperties.Set(name, value);
            }
        }

        public T GetVar<T>(string name, T defaultValue = default(T))
        {
            return GlobalProperties.Get<T>(name, defaultValue);
        }

        public void AddToVar(string name, object value, System.Type type)
        {
            if (type == typeof(int))
            {
                AddToVar(name, (int)value);
            }
            else if (type == typeof(float))
            {
                AddToVar(name, (float)value);
            }
            else if (type == typeof(bool))
            {
                AddToVar(name, (bool)value);
            }
            else if (type == typeof(string))
            {
                AddToVar(name, (string)value);
            }
            else
            {
                Log.Error("Dialogue", "Unsupported type: " + type);
            }
        }

        public void SubtrackFromVar(string name, object value, System.Type type)
        {
            if (type == typeof(int))
            {
                // Subtraction adds the negated value for int and float; bool and string values are
                // passed to AddToVar unchanged.
                AddToVar(name, -(int)value);
            }
            else if (type == typeof(float))
            {
                AddToVar(name, -(float)value);
            }
            else if (type == typeof(bool))
            {
                AddToVar(name, (bool)value);
            }
            else if (type == typeof(string))
            {
                AddToVar(name, (string)value);
            }
            else
            {
                Log.Error("Dialogue", "Unsupported type: " + type);
            }
        }


        public void AddToVar<T>(string name, T value)
        {
            GlobalProperties.Add(name, value);
        }
        #endregion
    }
}
