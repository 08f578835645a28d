/*
 * Holds one data-driven event, read from JSON, and runs it when invoked. PreProcess and Process
 * each replace missing lists with empty ones and pass the call on to the event's properties,
 * triggers and restrictions. Invoke first resolves the invoker and target. It then checks
 * CanInvoke, applies side effects in OnPreFire (goals, global properties, animator variables),
 * calls the subclass hook InvokeInternal, and counts a success in OnPostFire. Invoker,
 * InvokingBehaviour and Target live on the event instance, so they keep whatever the latest
 * targeted invocation set.
 */
using System.Collections.Generic;
using System.Diagnostics;
using PRIBEVAN.Storage;
using UnityEngine;
using Newtonsoft.Json;

namespace PRIBEVAN.Events
{
	public class GameEvent : IGameEvent, IStorage, IPriority, ICategory, INamed, IProcess
	{
        /// <summary>
        /// Placeholder name that IsNullOrUndefined treats the same as a null or empty string.
        /// </summary>
        public const string Undefined = "Undefined";
        public const string PropertyPrefixForNiceName = "Event/";

        /// <summary>
        /// Each list below stays null until Initialise runs, so the Count accessors throw
        /// NullReferenceException if read before PreProcess or Process.
        /// </summary>
        [JsonProperty(PropertyName = "Hooks")]
        internal List<string>          _parentEvents;
        [JsonProperty(PropertyName = "Children")]
        internal List<string>          _childEvents;
        [JsonProperty(PropertyName = "DelayedChildren")]
        internal List<DelayedEvent>      _delayedChildEvents;
        [JsonProperty(PropertyName = "Goals")]
        internal List<string>          _goals;
        [JsonProperty(PropertyName = "Set")]
        internal List<GameProperty>      _set;
        [JsonProperty(PropertyName = "Add")]
        internal List<GameProperty>      _add;
        [JsonProperty(PropertyName = "Toggle")]
        internal List<string>          _toggle;
        [JsonProperty(PropertyName = "AnimVarSet")]
        internal List<GameProperty>      _animSet;
        [JsonProperty(PropertyName = "AnimVarAdd")]
        internal List<GameProperty>      _animAdd;
        [JsonProperty(PropertyName = "AnimVarToggle")]
        internal List<string>          _animToggle;
        [JsonProperty(PropertyName = "Triggers")]
        public List<EventTrigger>    _triggers;
        [JsonProperty(PropertyName = "Restrictions")]
        public List<EventCondition>  _restrictions;

        public bool IsInCategory(string category) { return Category.EqualsInvariant(category); }

        public bool IsSpecificType(System.Type type) { return GetType() == type; }

        /// <summary>
        /// True only for an interface type that derives from IGameEvent and is neither IGameEvent
        /// nor IObserveableGameEvent itself; a class type always gives false.
        /// </summary>
        public static bool IsObserveableGameEventInterface<TGameEventTypeInterface>()
            where TGameEventTypeInterface : IGameEvent
        {
	        return typeof(TGameEventTypeInterface).IsInterface &&
                   typeof(TGameEventTypeInterface) != typeof(IObserveableGameEvent) &&
                   typeof(TGameEventTypeInterface) != typeof(IGameEvent);
        }
        
        public static bool IsNullOrUndefined(string s) { return string.IsNullOrEmpty(s) || s == Undefined; }
        
        
        [JsonIgnore]
        public IEnumerable<string> ParentEvents => _parentEvents;
        [JsonIgnore]
        public int                 ParentCount  => _parentEvents.Count;
        [JsonIgnore]
        public IEnumerable<string> ChildEvents  => _childEvents;
        [JsonIgnore]
        public int                 ChildCount   => _childEvents.Count;
        [JsonIgnore]
        public IEnumerable<DelayedEvent> DelayedChildEvents => _delayedChildEvents;
        [JsonIgnore]
        public int DelayedChildCount => _delayedChildEvents.Count;
        [JsonIgnore]
        public IEnumerable<string>        Goals               => _goals;
        [JsonIgnore]
        public int                        GoalCount           => _goals.Count;
        [JsonIgnore]
        public IEnumerable<GameProperty>  Set                 => _set;
        [JsonIgnore]
        public IEnumerable<GameProperty>  Add                 => _add;
        [JsonIgnore]
        public IEnumerable<string>        Toggle              => _toggle;
        [JsonIgnore]
        public IEnumerable<GameProperty>  AnimVarSet          => _animSet;
        [JsonIgnore]
        public IEnumerable<GameProperty>  AnimVarAdd          => _animAdd;
        [JsonIgnore]
        public IEnumerable<string>        AnimVarToggle       => _animToggle;
        [JsonIgnore]
        public IEnumerable<EventTrigger>  Triggers            => _triggers;
        [JsonIgnore]
        public IEnumerable<EventCondition>      Restrictions        => _restrictions;
        [JsonIgnore]
        protected object Invoker { get; private set; }
        [JsonIgnore]
        protected ManagedBehaviour InvokingBehaviour { get; private set; }
        [JsonIgnore]
        public Behaviour           Target            { get; private set; }

        [JsonProperty]
        public string                Name         { get; set; }
        [JsonProperty]
        public string Category { get; set; }
        [JsonProperty]
        public int                   Priority     { get; set; }
        /// <summary>
        /// With OneShot the controller refuses any invocation once InvocationCount is non-zero.
        /// </summary>
        [JsonProperty]
        internal virtual EventFiring Firing       { get; private set; }
        /// <summary>
        /// All fires every child; Random fires one regular child picked at random. Any other value
        /// makes the controller report failure after this event has already run.
        /// </summary>
        [JsonProperty]
        internal virtual ChildEventHandling ChildHandling { get; private set; }
        /// <summary>
        /// None needs no invoker; any other value requires a ManagedBehaviour invoker and picks
        /// which Behaviour is stored in Target.
        /// </summary>
        [JsonProperty]
        internal InvocationTarget    Targetting   { get; set; }
        /// <summary>
        /// Seconds the controller waits before firing this event, added to any delay the caller
        /// passes.
        /// </summary>
        [JsonProperty]
        public         float Delay                { get; private set; }
        /// <summary>
        /// When above zero, every regular child is queued with this delay instead of firing at
        /// once; delayed children keep their own delays.
        /// </summary>
        [JsonProperty]
        public         float ChildDelay           { get; private set; }

        /// <summary>
        /// Counts delayed children too, though Random child handling only picks from regular
        /// children.
        /// </summary>
        public bool HasChildren() { return ChildCount != 0 || DelayedChildCount != 0; }

        /// <summary>
        /// CanInvoke and InvokeInternal are subclass hooks; the base accepts every invocation and
        /// always reports success.
        /// </summary>
        public virtual bool CanInvoke() { return true; }
        protected virtual bool InvokeInternal() { return true; }

        internal bool Invoke(object invoker)
        {
            // Must run first: it records Invoker, InvokingBehaviour and Target, which OnPreFire
            // then reads.
            if (!HasInvokerRequirements(invoker)) { return false; }

            if (!CanInvoke())
            {
                Log.Warn(Log.EVENTS,
                         "Invalid invocation for game event: '" + Name + "' of firing type: '" + Firing + "'.");
                return false;
            }
            // Side effects run before InvokeInternal, so goals, property changes and animator
            // changes stay applied even when InvokeInternal returns false; only the count is
            // skipped.
            OnPreFire();
            bool success = InvokeInternal();
            if (success)
            {
                OnPostFire();
            }
            else
            {
                Log.Error(Log.EVENTS, "Failed to invoke game event, please check the error log for the specific GameEvent error");    
            }
            
            return success;
        }

        internal virtual void OnPreFire()
        {
            StartGoalsRunning();
            SetGameProperties();
            SetAnimatorVariables();
        }

        /// <summary>
        /// InvocationCount grows only in OnPostFire, that is only on success, so a failed first
        /// attempt leaves HasFired false.
        /// </summary>
        [JsonIgnore]
        public bool HasFired       => InvocationCount != 0;
        public int  InvocationCount { get; private set; }
        [JsonIgnore]
        public string FiredPropertyName => "Fired" + Name;
        [JsonIgnore]
        public string HasFiredPropertyName => "HasFired" + Name;
        internal virtual void OnPostFire()
        {
            InvocationCount++;
        }

        /// <summary>
        /// Replaces each null list with an empty one so the accessors and loops never meet null; a
        /// second call leaves existing lists as they are, but OnInitialise runs on every call.
        /// </summary>
        private void Initialise()
        {
            if (_childEvents == null) { _childEvents = new List<string>(); }
            if (_delayedChildEvents == null) { _delayedChildEvents = new List<DelayedEvent>(); }
            if (_parentEvents == null) { _parentEvents = new List<string>(); }
            if (_goals == null) { _goals = new List<string>(); }
            if (_set == null) { _set = new List<GameProperty>(); }
            if (_add == null) { _add = new List<GameProperty>(); }
            if (_toggle == null) { _toggle = new List<string>(); }
            if (_triggers == null) { _triggers = new List<EventTrigger>(); }
            if (_restrictions == null) { _restrictions = new List<EventCondition>(); }
            if (_animSet == null) { _animSet = new List<GameProperty>(); }
            if (_animAdd == null) { _animAdd = new List<GameProperty>(); }
            if (_animToggle == null) { _animToggle = new List<string>(); }

            OnInitialise();
        }

        protected virtual void OnInitialise() { }

        public void PreProcess()
        {
            Initialise();
            // Only the GameProperty lists, triggers and restrictions are passed on; the toggle
            // lists hold plain names with nothing to prepare.
            foreach (GameProperty property in Set) { property.PreProcess(); }
            foreach (GameProperty property in Add) { property.PreProcess(); }
            foreach (GameProperty property in AnimVarSet) { property.PreProcess(); }
            foreach (GameProperty property in AnimVarAdd) { property.PreProcess(); }
            foreach (EventTrigger trigger in Triggers) { trigger.PreProcess(); }
            foreach (EventCondition condition in Restrictions) { condition.PreProcess(); }
            OnPreProcess();
        }

        protected virtual void OnPreProcess() { }

        public void Process()
        {
            Initialise();
            foreach (GameProperty property in Set) { property.Process(); }
            foreach (GameProperty property in Add) { property.Process(); }
            foreach (GameProperty property in AnimVarSet) { property.Process(); }
            foreach (GameProperty property in AnimVarAdd) { property.Process(); }
            foreach (EventTrigger trigger in Triggers)
            {
                trigger.Process();
                // Owner is assigned after the trigger's own Process call, and likewise for each
                // restriction below.
                trigger.Owner = Name;
            }
            foreach (EventCondition condition in Restrictions)
            {
                condition.Process();
                condition.Owner = Name;
            }
            OnProcess();
        }

        protected virtual void OnProcess() { }

        public void PostProcess()
        {
            OnPostProcess();
        }

        protected virtual void OnPostProcess() { }

        /// <summary>
        /// Compiled only into editor builds. Logs each goal name not registered as an IGoal, then
        /// walks parent and child names from the end, logging each one that does not resolve to a
        /// GameEvent; names that resolve are skipped with continue.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        private void PostProcessInEditor()
        {
	        foreach (string goal in Goals)
	        {
		        Log.ErrorIf(Log.EVENT,
		                    !GameRules<FrameworkRules>.Contains<IGoal>(goal),
		                    "Could not find the goal '" +
		                    goal + "' within GoalRules. This goal MAY NOT be run within in event '" + Name +
		                    "'. Known goals include: " 
		                    + string.Join(", ", GameRules<FrameworkRules>.Instance.GetKeys<IGoal>()));
	        }
	        
            for (int i = _parentEvents.Count - 1; i >= 0; i--)
            {
                string parentName = _parentEvents[i];
                GameEvent pEvent  = GameRules<FrameworkRules>.Get<IGameEvent>(parentName, false) as GameEvent;
                if (pEvent != null) { continue; }

                if (_parentEvents.Contains(Name))
                {
                    Log.Error(Log.EVENT, "Event '" + Name + "' referenced itself as its parent, recursion is not allowed, removing the reference");
                }
                else
                {
                    Log.Error(Log.EVENT,
                              "Event '" + Name + "'s 'Parent '" + parentName + "' does not exist, removing the reference");    
                }
                
            }

            for (int i = _childEvents.Count - 1; i >= 0; i--)
            {
                string childName = _childEvents[i];
                GameEvent cEvent = GameRules<FrameworkRules>.Get<IGameEvent>(childName, false) as GameEvent;
                if (cEvent != null) { continue; }

                if (_childEvents.Contains(Name))
                {
                    Log.Error(Log.EVENT,
                              "Event '<b>" + Name + "<b>' referenced itself as its child, recursion is not allowed, removing the reference");
                }
                else
                {
                    Log.ErrorIf(Log.EVENT, GameRules<FrameworkRules>.Get<IGameEvent>(childName, false) != null, "Event '" + Name + "' exists! ");
                    Log.Error(Log.EVENT,
                              "Event '<b>" + Name + "</b>'s 'Child '<b>" + childName + "</b>' does not exist, removing the reference");    
                }
                
            }
        }

        internal bool HasParent() { return ParentCount != 0; }

        /// <summary>
        /// With [Conditional], calls and their argument evaluation vanish from non-editor builds. A
        /// child equal to this event's Name under EqualsInvariant is refused, and a repeat is
        /// ignored.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        internal void AddChild(string child)
        {
            if (child.EqualsInvariant(Name))
            {
                Log.Error(Log.EVENT, "Recursion is forbidden '" + child + "'");
                return;
            }
            if (_childEvents.Contains(child)) { return; }
            _childEvents.Add(child);
        }

        [Conditional("UNITY_EDITOR")]
        internal void RemoveChild(string child)
        {
            if (_childEvents.Contains(child)) { _childEvents.Remove(child); }
            else
            {
                Log.Error(Log.EVENT,
                          "Couldn't remove child event, since the event " + "'" + Name + "' did not have child called '" +
                          child + "'");
            }
        }
        
        /// <summary>
        /// Duplicates are detected by name only, so adding the same child again with a different
        /// delay keeps the first delay.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        internal void AddDelayedChild(string childName, float delay)
        {
	        if (childName.EqualsInvariant(Name))
	        {
		        Log.Error(Log.EVENT, "Recursion is forbidden '" + childName + "'");
		        return;
	        }
	        if (_delayedChildEvents.ContainsNamed(childName)) { return; }
	        DelayedEvent delayedEvent = new DelayedEvent()
	                                    {
		                                    Name = childName, Delay = delay
	                                    };
	        _delayedChildEvents.Add(delayedEvent);
        }

        [Conditional("UNITY_EDITOR")]
        internal void AddParent(string parent)
        {
            if (parent.EqualsInvariant(Name))
            {
                Log.Error(Log.EVENT, "Recursion is forbidden '" + parent + "'");
                return;
            }
            if (!_parentEvents.Contains(parent)) { _parentEvents.Add(parent); }
        }

        [Conditional("UNITY_EDITOR")]
        internal void RemoveParent(string parent)
        {
            if (_parentEvents.Contains(parent)) { _parentEvents.Remove(parent); }
            else
            {
                Log.Error(Log.EVENT,
                          "Couldn't remove parent event, since the event " + "'" + Name +
                          "' did not have parent called '" + parent + "'");
            }
        }

        /// <summary>
        /// These use IsNullOrEmpty, so they return false instead of throwing even before Initialise
        /// has run.
        /// </summary>
        internal bool HasGameProperties() { return !_set.IsNullOrEmpty() || !_add.IsNullOrEmpty() || !_toggle.IsNullOrEmpty(); }
        internal bool HasAnimatorVars()   { return !_animSet.IsNullOrEmpty() || !_animAdd.IsNullOrEmpty() || !_animToggle.IsNullOrEmpty(); }
        internal bool RequiresInvocationTarget() { return Targetting != InvocationTarget.None; }
        /// <summary>
        /// Returns true at once when Targetting is None. Otherwise the invoker must be a non-null
        /// ManagedBehaviour and TryGetTarget must find a Behaviour; each failure logs and returns
        /// false, which stops Invoke before CanInvoke.
        /// </summary>
        internal bool HasInvokerRequirements(object invoker)
        {
            if (Targetting == InvocationTarget.None) { return true; }

            if (invoker == null)
            {
                Log.Error(Log.EVENTS, "Could not invoke the game event '" + Name + "' since the invoker was null. Please tell us what is firing this event!");
                return false;
            }

            Invoker = invoker;
            InvokingBehaviour = invoker as ManagedBehaviour;

            if (InvokingBehaviour == null)
            {
                Log.Error(Log.EVENTS, "Could not invoke the game event '" + Name +
                "', since it required an invoker, but that invoker was a ManagedBehaviour, got type: '" + Invoker.GetType() + "'");
                return false;
            }

            Behaviour target;
            if (TryGetTarget(out target)) { Target = target; }
            else
            {
                Log.Error(Log.EVENTS, "Failed invocation for game event: '" + Name + "' of firing type: '" + Firing + "', since a target could not be set");
                return false;
            }

            return true;
        }

        /// <summary>
        /// An out-of-range index logs and returns string.Empty instead of throwing.
        /// </summary>
        internal string GetChild(int index)
        {
            if (!_childEvents.ExistsAt(index))
            {
                Log.Error(Log.EVENT, "No child exists at index '" + index + "' on the game event: '" + Name + "'");
                return string.Empty;
            }

            return _childEvents[index];
        }

        /*
         * ===================================================================================================================== 
         *  Pre invocation work.
         * ===================================================================================================================== 
         */

        void StartGoalsRunning()
        {
            // Goal names are looked up among the IGoal components found on the invoking behaviour
            // and run in list order; a missing name logs and the rest still run. This needs
            // InvokingBehaviour, so an event with Targetting None runs goals only if an earlier
            // invocation left one set.
            if (GoalCount == 0) { return; }

            Log.ErrorIf(Log.EVENT, InvokingBehaviour == null, "Goals can only be run from the invoking behaviour, there was none for this event '" + Name + "'");
            if (InvokingBehaviour == null) { return; }

            IGoal[] goals = Goal.FindAllGoals(InvokingBehaviour);
            Log.ErrorIf(Log.EVENT, goals.IsNullOrEmpty(),
                        "Could not find any goals on the invoking gameobject '" +
                        InvokingBehaviour.gameObject.name + "'. Components that are goals must implement the " +
                        "IGoal interface", InvokingBehaviour.gameObject);
            foreach (string goalName in Goals)
            {
                IGoal goal = (goals.FindNamed(goalName));
                if (goal != null)
                {
                    goal.Run();  
                }
                else
                {
                    Log.Error(Log.EVENTS,
                              "Could not find goal '" + goalName + "' on the invoking gameobject '" +
                              InvokingBehaviour.gameObject.name + "'. Components that are goals must implement the " +
                              "IGoal interface", InvokingBehaviour.gameObject);
                }
            }
        }

        void SetGameProperties()
        {
            // Writes go straight to GlobalProperties in order Set, then Add, then Toggle, so a
            // name listed in both Set and Add ends at the set value plus the added one.
            if (!HasGameProperties()) return;

            foreach (GameProperty gameProperty in Set) { GlobalProperties.Set(gameProperty.Name, gameProperty.Value); }
            foreach (GameProperty gameProperty in Add) { GlobalProperties.Add(gameProperty.Name, gameProperty.Value); }
            foreach (string toggle in Toggle)       { GlobalProperties.Toggle(toggle); }
        }

        void SetAnimatorVariables()
        {
            if (!HasAnimatorVars()) return;
            // No target, as with Targetting None, skips animator work without logging; a target
            // without an Animator logs an error.
            if (Target == null) return;

            Animator animator = Target.GetComponent<Animator>();
            if (animator == null)
            {
                Log.Error(Log.EVENT, "Couldn't set animation variables in event: '" + Name + "', since the target did not have an Animator", Target.gameObject);
                return;
            }

            foreach (GameProperty gameProperty in AnimVarSet) { animator.SetVar(gameProperty); }
            foreach (GameProperty gameProperty in AnimVarAdd) { animator.AddToVar(gameProperty); }

            foreach (string toggle in AnimVarToggle) { animator.ToggleVar(toggle); }
        }

        /// <summary>
        /// Every case needs a ManagedBehaviour invoker because of the first check, even Player and
        /// Camera. Target uses the invoker's ITargetComponent.TargetComponent, and an unknown enum
        /// value logs and fails.
        /// </summary>
        bool TryGetTarget(out Behaviour target)
        {
            target = null;
            if (InvokingBehaviour == null)
            {
                return false;
            }

            switch (Targetting)
            {
                case InvocationTarget.Invoker:
                    target = InvokingBehaviour;
                    break;
                case InvocationTarget.Player:
                    target = Game.Player;
                    break;
                case InvocationTarget.Camera:
                    target = Game.WorldCamera;
                    break;
                case InvocationTarget.Target:
                    ITargetComponent targetComponent = InvokingBehaviour as ITargetComponent;
                    if (targetComponent == null)
                    {
                        Log.Error(Log.EVENT, "Target did not implement the interface '" + typeof(ITargetComponent) + "', the event will not be able to invoke without a target!", InvokingBehaviour);
                        return false;
                    }

                    if (targetComponent.TargetComponent == null)
                    {
                        Log.Error(Log.EVENT, "Target component's target property was null, the event will not be able to invoke without a target!", InvokingBehaviour);
                        return false;
                    }
                    target = targetComponent.TargetComponent;
                    break;
                default:
                    Log.Error(Log.EVENT, "Invocation target is not implemented " + Targetting);
                    return false;
            }

            return true;
        }
	}
}
