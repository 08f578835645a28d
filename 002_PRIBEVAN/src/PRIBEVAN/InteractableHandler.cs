/*
 * Starts an interaction through its base goal handler. On completion it fires an optional named
 * game event, runs a subclass hook and invokes OnInteractionCompleted. Whether it can be
 * interacted with depends on that event: with no event name it is always interactable; otherwise
 * the event must exist and be fireable. A restart is refused with a warning while the runtime list
 * of remaining goals is non-empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace PRIBEVAN
{
    /// <summary>
    /// Represents a Start of an interaction that will start by firing an Event.
    /// It can optionally listen to goals for when it completes.
    /// </summary>
    public class InteractableHandler : AbstractGoalHandler, IInteractable, IViewInteraction
    {
        /// <summary>
        /// Goals still outstanding; a null or empty list means no interaction is running.
        /// </summary>
        [Space]
        [Header("Runtime")]
        [Goal]
        [SerializeField]
        private List<string> _goalsRemaining;

        [Space]
        [Header("Event")]
        [GameEvent(AllowNull = true)]
        [SerializeField]
        [MenuMethod("Refresh")]
        private string _eventName;

        [UnityEngine.Serialization.FormerlySerializedAs("_target")]
        [SerializeField]
        private Behaviour _targetComponent;

        public UnityAction OnInteractionCompleted;

        public string EventName { get { return _eventName; } }

        /// <summary>
        /// Clears the event name; the event field points to this method through its MenuMethod
        /// attribute.
        /// </summary>
        protected override void Refresh()
        {
            _eventName = string.Empty;
        }

        public virtual void OnHoverEnter(Component uiComponent)
        {

        }

        public virtual void OnHoverExit(Component uiComponent)
        {

        }

        public bool IsRunningInteraction()
        {
            return _goalsRemaining.IsNullOrEmpty() == false;
        }

        public override void Run()
        {
            if (IsRunningInteraction())
                Log.Warn("Interaction", "Interaction is already running. We must wait for the goals to complete before we can attempt to start it again");
            else
                base.Run();
        }

        /// <summary>
        /// Order matters to listeners: the game event fires first, then OnInteractedInternal, then
        /// the completion callback that AbstractViewInteraction subscribes to.
        /// </summary>
        protected override void OnCompleted()
        {
            if (!string.IsNullOrEmpty(_eventName))
            {
                GameEventService.Fire(_eventName, this);
            }

            OnInteractedInternal();

            // Signal to anyone listening to the interaction, it has completed
            if (OnInteractionCompleted != null)
                OnInteractionCompleted.Invoke();
        }

        protected virtual void OnInteractedInternal()
        {

        }

        /// <summary>
        /// For example, an event name that GameEventService does not know makes this false, and the
        /// view component then ignores both clicks and hover.
        /// </summary>
        public virtual bool IsInteractable()
        {
            bool isInteractable = false;

            if (string.IsNullOrEmpty(_eventName))
            {
                // No event definition, its always interactable
                isInteractable = true;
            }
            else
            {
                // Make sure we have a valid event
                if (!GameEventService.Exists(_eventName))
                {
                    isInteractable = false;
                }
                else if (GameEventService.CanFire(_eventName) == false)
                {
                    isInteractable = false;
                }
                else
                {
                    isInteractable = true;
                }
            }

            return isInteractable;
        }
    }
}
