using System;
using System.Collections.Generic;

using PRIBEVAN;

namespace PRIBEVAN.Events
{
    /// <summary>
    /// This base type is so we can add derived versions of its parent to a generic collection without casting. It is added to the collection and obtained for its generic type (through OnAddSettingToController Func pattern below) 
    /// </summary>
    public class EventTypeTrigger : IEventTypeTrigger
    {
        /// <summary>
        /// Owner is set before the add, so every trigger in the collection has an Owner, which
        /// EvaluateEvents needs.
        /// </summary>
        internal virtual void AddSettingTo(GameEventController owner, ICollection<EventTypeTrigger> collection)
        {
            Owner = owner; 
            collection.Add(this);
        }

        protected GameEventController Owner { get; private set; }

		internal virtual void LateUpdate()
        {						
        }
    }

    /// <summary>
    /// Class to encapsulate a specific Type of GameEvent and provide Triggering capabilities
    /// i.e. a Move Event for a HexCard will be derived from this with the Type <HexMoveEvent> 
    /// </summary>
    public class EventTypeTrigger<TEventType> : EventTypeTrigger where TEventType : GameEvent, new()
    {
        protected List<TEventType> _events;

        public EventTypeTrigger()
            : this(false)
        {
        }

        public EventTypeTrigger(bool includeSubtypes)
        {
            EventType = typeof(TEventType);
            // _events is fetched once here. The parameterless constructor passes includeSubtypes
            // as false.
            _events = GameRules<FrameworkRules>.GetAs<IGameEvent, TEventType>(includeSubtypes);
        }

		public Type EventType { get; private set; }

		/// <summary>
		/// Sealed, so derived triggers change behaviour through EvaluateEvents, which runs on every
		/// LateUpdate.
		/// </summary>
		internal sealed override void LateUpdate()
        {
			EvaluateEvents();
        }

		/// <summary>
		/// Fires through this trigger's Owner, with Owner.Behaviour as the invoker.
		/// </summary>
		protected void FireImmediate(TEventType gameEvent, GameEventController owner)
		{
			if (Owner.FireEventInternal(gameEvent, Owner.Behaviour))
			{
			}
		}

        protected virtual void OnIntialise()
        {
        }

        protected virtual void EvaluateEvents()
        {
            // Each passing trigger fires the event, so an event with two passing triggers can fire
            // twice in one LateUpdate unless CanInvoke returns false by the second.
            foreach (TEventType gameEvent in _events)
            {
                foreach (var trigger in gameEvent.Triggers)
                {
					// Need to determine if we haven't reached the Limit before evaluating time this trigger.
					if (Owner.ConditionsPass(trigger.Conditions) && Owner.CanInvoke(gameEvent))
					{
						OnConditionsPass(gameEvent, Owner);
					}
                }
            }
        }

        protected virtual void OnConditionsPass(TEventType gameEvent, GameEventController owner)
        {
			FireImmediate(gameEvent, Owner);
        }
    }
}
