/*
 * Runs game events by name from the GameRules registry. FireEvent runs an event at once through
 * FireEventInternal, or queues a GameEventInvocationInfo when the event or the caller asks for a
 * delay; Update then counts the queue down every frame. FireEventInternal checks firing rules and
 * restrictions, invokes the event, records it as completed, fires its children (all of them, or
 * one at random) and broadcasts an EventFired message. Update also lets the registered type
 * triggers run about every half second. Children go through the same public methods, so their own
 * delays, restrictions and children apply recursively.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using Debug = UnityEngine.Debug;

namespace PRIBEVAN.Events
{
    public class GameEventController : IController
    {
        const float TriggerProcessTimeInterval = 0.5f;

        /// <summary>
        /// Indices of children already ruled out during one random pick; cleared at the start of
        /// each InvokeRandomChildEvent.
        /// </summary>
        List<int>                       _ignoreList = new List<int>();
        /// <summary>
        /// Names of events that invoked successfully, added through AddOrUpdate.
        /// </summary>
        List<string>                    _completedEvents;
        List<GameEventInvocationInfo>   _delayedEvents;
        List<EventTypeTrigger>          _typeTriggers;
        [JsonIgnore]
        List<Predicate<GameEvent>>  _monitors;

        float _timeSinceLastInterval;

        public GameEventController()
        {
            _typeTriggers    = new List<EventTypeTrigger>();
            _completedEvents = new List<string>();
            _delayedEvents   = new List<GameEventInvocationInfo>();
        }

        public GameEventController(MonoBehaviour behaviour) : this()
        {
            Behaviour = behaviour;
            Owner     = behaviour.gameObject;
        }

        public IEnumerable<string> CompletedEvents => _completedEvents;
        public GameObject               Owner           { get; private set; }
        public MonoBehaviour        Behaviour       { get; private set; }

        [Conditional("UNITY_EDITOR")]
        public void AddMonitor(Predicate<GameEvent> monitor)
        {
	        if (this._monitors == null) { this._monitors = new List<Predicate<GameEvent>>(); }
	        this._monitors.Add(monitor);
        }

        public void AddSetting(EventTypeTrigger typeTrigger) { typeTrigger.AddSettingTo(this, _typeTriggers); }

        public bool FireDelayedEvent(string eventName, float delay, object invoker)
        {
	        // Takes the immediate path only when neither the caller nor the event asks for a
	        // delay. Example: delay 1.5 with an event Delay of 2 queues for 3.5 s. Only the
	        // event's own CanInvoke is checked here; OneShot and restrictions are checked when the
	        // queued entry fires.
	        if (delay <= 0f && !HasOwnDelay(eventName)) { return FireEvent(eventName, invoker); }

	        if (!GameRules<FrameworkRules>.Contains<IGameEvent>(eventName))
	        {
		        Log.Error(Log.EVENTS, "No game event of name: '" + eventName + "'");
		        return false;
	        }

	        GameEvent gameEvent = (GameEvent) GameRules<FrameworkRules>.Get<IGameEvent>(eventName, false);

	        if (!gameEvent.CanInvoke()) { return false; }

	        GameEventInvocationInfo dEvent = new GameEventInvocationInfo(gameEvent, delay + gameEvent.Delay, invoker);
	        if (!dEvent.IsValid)
	        {
		        Log.Error(Log.EVENTS,
		                  "The state of the invoker is not valid for the event '" + gameEvent +
		                  "'. Events that require an Invoker must implement the IUnique interface");
		        return false;
	        }

	        _delayedEvents.Add(dEvent);

	        return true;
        }

        bool HasOwnDelay(string eventName)
        {
	        if (!GameRules<FrameworkRules>.Contains<IGameEvent>(eventName)) { return false; }

	        GameEvent gameEvent = GameRules<FrameworkRules>.Get<IGameEvent>(eventName, false) as GameEvent;
	        return gameEvent != null && gameEvent.Delay > 0f;
        }

        public bool FireEvent(string eventName, object invoker)
        {
	        if (!GameRules<FrameworkRules>.Contains<IGameEvent>(eventName))
	        {
		        return false;
	        }

	        GameEvent gameEvent = GameRules<FrameworkRules>.Get<IGameEvent>(eventName, false) as GameEvent;

	        // An event with its own Delay goes back through FireDelayedEvent with zero extra
	        // delay, so it is queued for exactly gameEvent.Delay seconds and true means queued,
	        // not fired.
	        if (gameEvent.Delay > 0) { return FireDelayedEvent(eventName, 0, invoker); }
	        return FireEventInternal(gameEvent, invoker);
        }

        void InvokeAllChildEvents(GameEvent parent, object invoker)
        {
	        foreach (string childEventName in parent.ChildEvents)
	        {
		        // ChildDelay applies to every regular child, while delayed children use their own
		        // delays.
		        if (parent.ChildDelay > 0) { FireDelayedEvent(childEventName, parent.ChildDelay, invoker); }
		        else { FireEvent(childEventName, invoker); }
	        }
	        foreach (DelayedEvent delayedEvent in parent.DelayedChildEvents)
	        {
		        if (delayedEvent.Delay > 0) { FireDelayedEvent(delayedEvent.Name, delayedEvent.Delay, invoker); }
		        else { FireEvent(delayedEvent.Name, invoker); }
	        }
        }

        bool InvokeRandomChildEvent(GameEvent parent, object invoker)
        {
            // Missing children are ruled out first, then untried indices are picked at random
            // until one fires. Example: with 3 children and child 1 unregistered, the pick is from
            // {0,2}; if 0 fails, 2 is tried, and if that fails too the result is false. A child
            // that is queued counts as fired.
            _ignoreList.Clear();
	        int numChildren = parent.ChildCount;
	        for (int i = 0; i < numChildren; i++)
	        {
		        string name = parent.GetChild(i);
		        if (!GameRules<FrameworkRules>.Contains<IGameEvent>(name))
		        {
			        _ignoreList.Add(i);
			        Log.Error(Log.EVENTS, "Child event does not exist '" + name + "'");
		        }
	        }

	        Log.ErrorIf(Log.EVENTS, parent.DelayedChildCount != 0,
	                    "Delayed child found, but this is not implemented yet by the random choice event dispatch, yet");

	        bool fired = false;
	        while (!fired && _ignoreList.Count != numChildren)
	        {
		        int eventIndex = Enumerable.Range(0, numChildren).Except(_ignoreList).RandomElement();
		        string name     = parent.GetChild(eventIndex);
		        if (parent.ChildDelay > 0) { fired = FireDelayedEvent(name, parent.ChildDelay, invoker); }
		        else { fired = FireEvent(name, invoker); }
		        if (!fired) { _ignoreList.Add(eventIndex); }
	        }

	        return fired;
        }

        internal void DispatchEventMessage(GameEvent gameEvent) { MessageManager.BroadcastStatic<EventFired>(gameEvent.Name); }

        internal bool FireEventInternal(GameEvent gameEvent, object invoker)
        {
            if (!InvokeEvent(gameEvent, invoker))
            {
                Log.Warn(Log.EVENT, "Event '" + gameEvent.Name + "' could not be run!");
                return false;
            }
            
            // Children fire only after the parent has invoked. An unknown ChildHandling returns
            // false even though the parent already ran, and no message is broadcast.
            if (gameEvent.HasChildren())
            {
                if (gameEvent.ChildHandling == ChildEventHandling.All) { InvokeAllChildEvents(gameEvent, invoker); }
                else if (gameEvent.ChildHandling == ChildEventHandling.Random) { InvokeRandomChildEvent(gameEvent, invoker); }
                else
                {
                    Log.Error(Log.EVENT,
                              "Child event handling not implemented: '" + gameEvent.ChildHandling + "'");
                    return false;
                }
            }

            DispatchEventMessage(gameEvent);
            return true;
        }

        bool InvokeEvent(GameEvent gameEvent, object invoker)
        {
            if (!CanInvoke(gameEvent)) { return false; }

            bool success = gameEvent.Invoke(invoker);
            if (success) { _completedEvents.AddOrUpdate(gameEvent.Name); }

            Log.InfoRelease(Log.LogVerbosity.INFO, Log.EVENTS, "Successfully invoked event '" + gameEvent.Name + "' - firing counter is now: '" + gameEvent.InvocationCount + "'.");

            return success;
        }

        public void Update()
        {
            _timeSinceLastInterval += Time.deltaTime;
            // The timer resets to zero rather than subtracting the interval, so leftover time is
            // dropped: at 0.52 s the 0.02 s is lost.
            if (_timeSinceLastInterval >= TriggerProcessTimeInterval) { _timeSinceLastInterval = 0.0f; ProcessEventTriggers(); }

            ProcessDelayedEvents();
        }

        public void ProcessEventTriggers()
        {
            foreach (EventTypeTrigger trigger in _typeTriggers) { trigger.LateUpdate(); }
        }

        /// <summary>
        /// Iterates backwards because expired entries are removed by index. An entry whose invoker
        /// can no longer be found is dropped without firing; an event with no targetting stored
        /// InvokerID -1 and needs none.
        /// </summary>
        public void ProcessDelayedEvents()
        {
            if (_delayedEvents.IsNullOrEmpty()) { return; }

            int delayedEvents = _delayedEvents.Count;
            for (int i = delayedEvents - 1; i >= 0; i--)
            {
                _delayedEvents[i].Delay -= Time.deltaTime;
                if (_delayedEvents[i].Delay <= 0)
                {
	                int invokerId = _delayedEvents[i].InvokerID;
	                ManagedBehaviour invoker = Game.Instance.FindByInstanceID<ManagedBehaviour>(invokerId);

	                if (invoker != null || invokerId == -1)
	                {
		                GameEvent gameEvent = GameRules<FrameworkRules>.Get<IGameEvent>(_delayedEvents[i].Name, false) as GameEvent;
		                FireEventInternal(gameEvent, invoker);
	                }

	                _delayedEvents.RemoveAt(i);
                }
            }
        }

        public bool CanInvoke(string eventName)
        {
            if (!GameRules<FrameworkRules>.Contains<IGameEvent>(eventName))
            {
                Log.Error(Log.EVENTS, "No game event of name: '" + eventName + "'");
                return false;
            }

	        return CanInvoke(GameRules<FrameworkRules>.Get<IGameEvent>(eventName, false));
        }

        public bool CanInvoke(IGameEvent gameEvent)
        {
	        GameEvent e = (GameEvent) gameEvent;

            // OneShot blocks once InvocationCount is non-zero; restrictions are checked next, then
            // the event's own CanInvoke. The cast throws InvalidCastException for an IGameEvent
            // that is not a GameEvent.
            if (e.Firing == EventFiring.OneShot && e.InvocationCount != 0) { return false; }

            if (!ConditionsPass(e.Restrictions)) { return false; }
            return e.CanInvoke();
        }

        internal bool ConditionsPass(IEnumerable<EventCondition> conditions)
        {
            // Every condition must pass, and an empty list passes. A condition naming an unknown
            // global property fails, with the error logged once per property name.
            foreach (EventCondition condition in conditions)
            {
                if (!GlobalProperties.Contains(condition.Name))
                {
                    Log.ErrorOnce(Log.EVENT, "EventConditions.NameExists:" + condition.Name, "No property exists with name '" + condition.Name + "'. Condition invalid! Event will not fire!... Valid property names for conditions follow below:\n" + string.Join(", ", GlobalProperties.GetKeys()));    
                    return false;
                }

                if (!GlobalProperties.Instance[condition.Name].Evaluate(condition)) { return false; }
            }

            return true;
        }
    }
}
