/*
 * Owns the queue of pending dialogue events and the controller that runs them, and forwards
 * queries and listener registration to that controller. Run adds an event to a priority queue and
 * ignores duplicates. Update then dequeues at most one event per DialogueInterval, and only when
 * CanRunImmediately finds no dialogue running and every restriction returning true. OnAwake
 * creates the controller, the restriction list and the settings, and the other members use them
 * without null checks. PreGameReset empties the queue and stops, releases and deregisters the
 * controller.
 */
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN.Sorting;
using UnityEngine;
using UnityEngine.Events;

namespace PRIBEVAN
{
    /// <summary>
    /// Service for Communicating with DialogueImplementation.
    /// Immediately informs Any DialogueImplementation that is currently present in the scene.
    /// Enqueues DialogueImplementation that are not yet loaded, and informs them when they are ready.
    /// </summary>
    public class DialogueService : Service<DialogueService>
    {
        #region Fields
        private AbstractDialogueController _controller;

        private DialogueCoroutineSettings _tagsHandler;

        public delegate bool ValidRestriction();

        /// <summary>
        /// Callers add delegates here to hold dialogue back; any delegate returning false makes
        /// CanRunImmediately false.
        /// </summary>
        public List<ValidRestriction> restrictions;

        #endregion
        #region Properties
        public AbstractDialogueController Controller
        {
            get { return this._controller; }
        }

        public DialogueSettings Settings
        {
            get;
            set;
        }

        public string GetDebugPosition()
        {
            return _controller.GetDebugPosition();
        }

        public string GetDebugState()
        {
            return _controller.GetDebugState();
        }

        public bool TryGetStatistics(string keystore, out Dictionary<string,int> overallValues, out int treesCompletedCount)
        {
            return _controller.TryGetStatistics(keystore, out overallValues, out treesCompletedCount);
        }
        #endregion

        protected override void OnAwake()
        {

            _controller = new YarnDialogueAdapter(this);

            restrictions = new List<ValidRestriction>();

            Settings = new DialogueSettings();
        }

        /// <summary> Select the option of provided index </summary>
        /// <param name="optionIndex"> option selected </param>
        public void SelectedOption(int optionIndex)
        {
            _controller.SelectedOption(optionIndex);
        }

        /// <summary>
        /// Returns true when dialogue is running and no other dialogue is queued for running.
        /// </summary>

        public bool IsActive()
        {
            return _controller.IsDialogueRunning() && Dialogues.Count == 0;
        }

        public string GetGameData(string rawText, string key = null)
        {
            return _controller.GetGameData(rawText, key);
        }

        /// <summary>
        /// Queues an IDialogueGameEvent for later processing, the event will be played as soon a Dialogue is available to run it
        /// </summary>
        /// <param name="dialogue">Dialogue event to add to the dialogue processing queue</param>
        public void Run(IDialogueGameEvent dialogue)
        {
            // Contains keeps each event to one entry: invoking the same event twice before it is
            // dequeued leaves a single entry.
            if (Dialogues.Contains(dialogue))
            {
                return;
            }

            Dialogues.Enqueue(dialogue);
        }

        public int QueuedDialogues { get { return Dialogues.Count; } }

        PriorityQueue<IDialogueGameEvent> _dialogues;
        private PriorityQueue<IDialogueGameEvent> Dialogues
        {
            get {
                // Created on first access, so Run, QueuedDialogues and PreGameReset all get a
                // queue even before Update has run.
                if (_dialogues == null)
                {
                    _dialogues = new PriorityQueue<IDialogueGameEvent>();
                }
                return _dialogues;
            }
        }

        protected virtual float DialogueInterval { get { return 0.25f; } }

        /// <summary>
        /// Advances the dialogue engine if one is available and loaded
        /// </summary>
        private void Update()
        {
            // Nothing is dispatched until the game reports ready and the service is loaded; the
            // interval counter does not advance meanwhile.
            if (!Game.IsReady() || IsLoaded == false)
            {
                return;
            }

            //@Note: Delaying dialogue a wee bit so it doesnt start running on the same frame as we do sort, right after LoadGameFinished for example.
            if (_counter < DialogueInterval)
            {
                // The counter is reset only after a dispatch. With 0.1 s frames it reads 0, 0.1
                // and 0.2, and the dispatch happens on the fourth frame at 0.3. While the queue is
                // empty the counter stays above the interval, so a newly queued event can start on
                // the next eligible frame.
                _counter += Time.deltaTime;
                return;
            }

            if (Dialogues.Count > 0)
            {
                // Checked again here because a dialogue may have started, or a restriction begun
                // failing, since the event was queued.
                if (!CanRunImmediately())
                {
                    return;
                }

                // Dequeued only after the readiness check, so a blocked event stays queued.
                _currentDialogue = Dialogues.Dequeue();

                bool running = _controller.IsDialogueRunning();

                Log.InfoRelease(Log.LogVerbosity.INFO, "Events", "Running dialogue event: " + _currentDialogue.Name);

                _controller.Run(_currentDialogue);
                _counter = 0;
            }
        }

        private IDialogueGameEvent _currentDialogue;
        private float _counter = 0;

        public bool CanRunImmediately()
        {
            if (_controller.IsDialogueRunning())
            {
                return false;
            }
            else
            {
                foreach (var restriction in restrictions)
                {
                    if (!restriction())
                    {
                        return false;
                    }
                }
            }

            return true;
        }



        public override void PreGameReset()
        {
            base.PreGameReset();
            // The queue is cleared first so no pending event survives the reset. DeregisterAll
            // also removes listeners that other systems registered through the Register methods
            // below, so they have to register again afterwards.
            Dialogues.Clear();
            _controller.Stop();
            _controller.Release();
            DeregisterAll();
        }

        protected override void OnDestroy()
        {
            _controller.Release();

            base.OnDestroy();
        }


        public void RegisterForChatOptions(UnityEngine.Events.UnityAction onChatOptionsAction)
        {
            // Every registration method passes listeners straight to the controller; the service
            // keeps no list of its own.
            _controller.RegisterForChatOptions(onChatOptionsAction);
        }
        public void DeregisterForChatOptions(UnityEngine.Events.UnityAction onChatOptionsAction)
        {
            _controller.DeregisterForChatOptions(onChatOptionsAction);
        }
        public void RegisterForOptionlessChat(UnityEngine.Events.UnityAction onOptionlessChatAction)
        {
            _controller.RegisterForOptionlessChat(onOptionlessChatAction);
        }
        public void DeregisterForOptionlessChat(UnityEngine.Events.UnityAction onOptionlessChatAction)
        {
            _controller.DeregisterForOptionlessChat(onOptionlessChatAction);
        }

        public void RegisterForStart(UnityEngine.Events.UnityAction onStartAction)
        {
            _controller.RegisterForStart(onStartAction);
        }

        public void DeregisterForStart(UnityEngine.Events.UnityAction onStartAction)
        {
            _controller.DeregisterForStart(onStartAction);
        }

        public void RegisterForComplete(UnityEngine.Events.UnityAction<string> onCompleteAction)
        {
            _controller.RegisterForComplete(onCompleteAction);
        }

        public void DeregisterForComplete(UnityEngine.Events.UnityAction<string> onCompleteAction)
        {
            _controller.DeregisterForComplete(onCompleteAction);
        }

        public void RegisterForDialogueComplete(UnityEngine.Events.UnityAction<string> onDialogueCompleteEvent)
        {
            _controller.RegisterForDialogueComplete(onDialogueCompleteEvent);
        }

        public void DeregisterForDialogueComplete(UnityEngine.Events.UnityAction<string> onDialogueCompleteEvent)
        {
            _controller.DeregisterForDialogueComplete(onDialogueCompleteEvent);
        }

        public void DeregisterAll()
        {
            _controller.DeregisterAll();
        }
    }
}
