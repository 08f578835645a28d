/*
 * Exposes audio and music actions, keyed by menu paths, to the command handler system. It also
 * defines the command classes that call AudioManager or a Fabric EventTrigger. Every entry is
 * bound to the single event name in _audioName, which is captured when CreateCommandList builds
 * the dictionary; with no name set, no audio keys are added at all.
 */
using Audio;
using PRIBEVAN.Commands;
using System.Collections.Generic;
using UnityEngine;
using Fabric;

namespace PRIBEVAN.Commands
{
    public class AudioCommand : AbstractCommandHandler
    {
        [Header("Command Params")]
        [Tooltip("The name of the sound event to play. Used by Audio Commands")]
        [MenuMethod("ClearEvent")]
        [AudioEvent]
        [SerializeField] private string _audioName;
        [Tooltip("Optional play audio on this target. Used by the PlayOnObject Audio Command")]
        [SerializeField] private GameObject _otherGameObject;
        [Tooltip("Only used for InterruptableDelayStop so far")]
        [SerializeField]
        private float _delay;

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            Dictionary<string, ICommand> list = base.CreateCommandList();
            // PlayOnObject uses the optional target when one is assigned, and otherwise this
            // handler's own object.
            GameObject relevantTarget = _otherGameObject != null ? _otherGameObject : gameObject;

            if (!string.IsNullOrEmpty(_audioName))
            {
                list.Add("Audio/PlayGlobal", new PlayAudioCommand(_audioName, false));
                list.Add("Audio/PlayGlobalMenu", new PlayMenuAudioCommand(_audioName, false));
                // Same event with restartIfPlaying set, which PlayAudioCommand passes to
                // PlayAudioEvent.
                list.Add("Audio/PlayGlobalAndForceRestart", new PlayAudioCommand(_audioName, true));
                list.Add("Audio/PlayOnObject", new PlayAudioOnObjectCommand(_audioName, relevantTarget));
                list.Add("Audio/Stop", new StopAudioCommand(_audioName));
                list.Add("Audio/StopDelayInterruptable", new InterruptableDelayedStopAudioCommand(_audioName, _delay));
                list.Add("Audio/Fade/In", new FadeInAudioCommand(_audioName));
                list.Add("Audio/Fade/Out", new FadeOutAudioCommand(_audioName));
                list.Add("Music/Stop", new StopMusicCommand(_audioName));
                list.Add("Music/PlayGlobal", new PlayMusicCommand(_audioName, false));
            }

            return list;
        }
    }

    public class RunFabricTriggerCommand : AbstractCommand
    {
        private EventTrigger _fabricTrigger;
        private string _audioEvent;

        /// <summary>
        /// The event name is written into the trigger at construction. A null trigger is logged
        /// then, and RunInternal later does nothing.
        /// </summary>
        public RunFabricTriggerCommand(EventTrigger fabricTrigger, string audioEvent) : base(null)
        {
            _audioEvent = audioEvent;
            _fabricTrigger = fabricTrigger;

            if (_fabricTrigger != null)
            {
                _fabricTrigger._eventName = _audioEvent;
            }
            else
            {
                Log.Error("Command", "Fabric '" + _audioEvent + "' trigger wall null.");
            }
        }

        protected override void RunInternal()
        {
            if (_fabricTrigger != null)
            {
                _fabricTrigger.PostEvent();
            }
        }

    }

    public class PlayAudioOnObjectCommand : AbstractCommand
    {
        private string _audioEvent;

        /// <summary>
        /// The target becomes the command's gameObject, where the event plays; a null target is
        /// only logged.
        /// </summary>
        public PlayAudioOnObjectCommand(string audioName, GameObject target) : base(target)
        {
            _audioEvent = audioName;
            Log.ErrorIf("Command", target == null, "Event Command specified a target, but the value was null");
        }

        protected override void RunInternal()
        {
            AudioManager.Controller.PlayAudioEventOnObject(_audioEvent, gameObject);
        }
    }

    public class PlayAudioCommand : AbstractCommand
    {
        private string _audioEvent;
        private bool _restartIfPlaying;

        public PlayAudioCommand(string audioName, bool restartIfPlaying):base(null)
        {
            _audioEvent = audioName;
            _restartIfPlaying = restartIfPlaying;
        }

        /// <summary>
        /// Returns without playing while ServiceManager has not reported FinishedPulse, so calls
        /// made before then are dropped, not queued.
        /// </summary>
        protected override void RunInternal()
        {

            if (!Singleton<ServiceManager>.Instance.FinishedPulse)
            {
                return;
            }

            AudioManager.Controller.PlayAudioEvent(_audioEvent, _restartIfPlaying);
        }
    }

    public class PlayMenuAudioCommand : AbstractCommand
    {
        private string _audioEvent;
        private bool _restartIfPlaying;

        public PlayMenuAudioCommand(string audioName, bool restartIfPlaying):base(null)
        {
            _audioEvent = audioName;
            _restartIfPlaying = restartIfPlaying;
        }

        /// <summary>
        /// Unlike PlayAudioCommand, plays without checking FinishedPulse.
        /// </summary>
        protected override void RunInternal()
        {
            AudioManager.Controller.PlayAudioEvent(_audioEvent, _restartIfPlaying);
        }
    }
}
