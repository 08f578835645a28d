/*
 * General command handler that builds a menu of commands from its serialized fields, keyed as
 * Category/Name. Most groups are added only when their field is set: Action commands drive a
 * Gameplay, Behaviour commands enable, disable or toggle a component, Event commands fire a named
 * game event now or after _eventDelay, UI commands drive a panel and Audio commands play or stop a
 * sound. GameObject commands are always added, targeting _gameObject or, when it is unset, this
 * handler's own GameObject.
 */
using System.Collections.Generic;

using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class FrameworkCommand : AbstractCommandHandler
    {
        [Header("Command Params")]
        [MenuMethod("ClearEvent")]
        [GameEvent(AllowNull = true, UsedInContext = "Event/")]
        [Tooltip("The event raised by the 'FireEvent' Command")]
        [SerializeField]
        private string _event;

        [Tooltip("The delay until the event is fired")]
        [Context(UsedInContext = "Event/")]
        [SerializeField]
        private float _eventDelay = 0;

        [Tooltip("The unity component used by Behaviour Commands or the 'FireEvent' Command")]
        [Context(UsedInContext = "Behaviour/")]
        [SerializeField]
        private Behaviour _behaviour;

        [Tooltip("The gameobject used by GameObject Commands (Uses the current GameObject unless specified)")]
        [SerializeField]
        [Context(UsedInContext = "GameObject/")]
        private GameObject _gameObject;

        [Tooltip("The gameplay action (or goal plan) for the Action Commands (goals can complete or fail, they can also be paused, resumed and cancelled)")]
        [SerializeField]
        [Context(UsedInContext = "Action/")]
        private Gameplay _action;

        [Tooltip("Any type of UI panel. UI Commands will run its custom Enable or Disable behaviours (fade-out, hide, immediate, etc)")]
        [SerializeField]
        [Context(UsedInContext = "UI/")]
        private AbstractPanel _panel;

        [Tooltip("The name of the sound event to play. Used by Audio Commands")]
        [MenuMethod("ClearEvent")]
        [Audio.AudioEvent]
        [SerializeField]
        private string _audioName;

        /// <summary>
        /// Referenced by name from the MenuMethod attributes above.
        /// </summary>
        private void ClearEvent()
        {
            this._event = null;
        }

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            // Keys added here must differ from those in the base list, because Dictionary.Add
            // throws on a duplicate key.
            var LCommands = base.CreateCommandList();

            if(this._action != null)
            {
                LCommands.Add("Action/Run", new RunGameplayCommand(this._action));
                LCommands.Add("Action/Cancel", new CancelGameplayCommand(this._action));
                LCommands.Add("Action/Pause", new PauseGameplayCommand(this._action));
                LCommands.Add("Action/Resume", new ResumeGameplayCommand(this._action));
            }

            if (this._behaviour != null)
            {
                LCommands.Add("Behaviour/Enable", new EnableBehaviourCommand(this._behaviour));
                LCommands.Add("Behaviour/Disable", new DisableBehaviourCommand(this._behaviour));
                LCommands.Add("Behaviour/Toggle", new ToggleBehaviourCommand(this._behaviour));
            }

            // All five GameObject commands share the one target chosen here; assigning _gameObject
            // afterwards has no effect on them until CreateCommandList runs again.
            var LGameObject = _gameObject != null ? _gameObject : this.gameObject;
            LCommands.Add("GameObject/Enable", new EnableGameObjectCommand(LGameObject));
            LCommands.Add("GameObject/Disable", new DisableGameObjectCommand(LGameObject));
            LCommands.Add("GameObject/Toggle", new ToggleGameObjectCommand(LGameObject));
            LCommands.Add("GameObject/Pool", new PoolGameObjectCommand(LGameObject));
            LCommands.Add("GameObject/Destroy", new DestroyGameObjectCommand(LGameObject));

            // The event invoker is _behaviour when set, else this handler; a _behaviour that is
            // not a ManagedBehaviour casts to null and leaves out both event commands.
            var LEventBehaviour = this._behaviour != null ? this._behaviour : this;
            var LManagedBehaviour = LEventBehaviour as ManagedBehaviour;
            if(string.IsNullOrEmpty(this._event) == false && LManagedBehaviour != null)
            {
                
                LCommands.Add("Event/FireEvent", new RaiseEventCommand(this._event, LManagedBehaviour));
                LCommands.Add("Event/FireDelayed", new RaiseDelayedEventCommand(this._event, LManagedBehaviour, this._eventDelay));
            }

            if(this._panel != null)
            {
                LCommands.Add("UI/Enable", new EnableUICommand(this._panel));
                LCommands.Add("UI/Disable", new DisableUICommand(this._panel));
                LCommands.Add("UI/Toggle", new ToggleUICommand(this._panel));
            }

            if(string.IsNullOrEmpty(this._audioName) == false)
            {
                LCommands.Add("Audio/Play", new PlayAudioCommand(this._audioName, true));
                LCommands.Add("Audio/Stop", new StopAudioCommand(this._audioName));
            }

            return LCommands;
        }
    }
}
