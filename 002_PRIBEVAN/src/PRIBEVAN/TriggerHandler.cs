/*
 * Trigger-zone component that filters colliders by tag, can check a global property condition, and
 * runs command lists on enter, every frame while objects stay, and on exit. Enter and exit events
 * that arrive before loading is done are queued and replayed in OnGameLoaded. With tracking on,
 * the objects inside are kept by instance ID, which feeds the stay commands and the IsInside
 * queries. Each enter or exit runs its commands, then the virtual OnEnter or OnExit hook, then the
 * OnEntered or OnExited delegate. As an ITriggerCommand, it forwards to its first enter command.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PRIBEVAN.Commands;
using PRIBEVAN.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Debug = UnityEngine.Debug;

namespace PRIBEVAN
{
    /// <summary>
    /// Monolouge RangeHandler. Performs actions when actors enters and exits the trigger's zone
    /// </summary>
    public class TriggerHandler : ManagedBehaviour, ICopied, Commands.IHandler, ITriggerCommand
    {
        /// <summary>
        /// Operator for the optional condition. With None, OnAwake builds no condition and
        /// ConditionsPass returns true.
        /// </summary>
        [Space]

        [SerializeField]
        private ConditionalOperator _condition;

        /// <summary>
        /// Name of the global property that is tested. An empty name also disables the condition.
        /// </summary>
        [MenuMethod("Refresh")]
        [GlobalProperty]
        [SerializeField]
        private string _conditionName;

        /// <summary>
        /// If this condition is chosen then this property overrides the condition and makes this Property's value the Evaluator.
        /// Used mostly for getting non-booleans and comparing the specific values against another
        /// </summary>
        [SerializeField]
        public Events.PropertyChangedEvent PropertyChanged;

        /// <summary>
        /// Value to compare against. OnAwake combines it with _conditionName and _condition to
        /// build _conditional.
        /// </summary>
        [SerializeField]
        private GamePropertyConditionalValue _is;
        /// <summary>
        /// Built only in OnAwake, so later edits to the three condition fields do not rebuild it.
        /// </summary>
        private GamePropertyCondition _conditional;

        [Space]

        [SerializeField]
        private List<CommandBehaviour> _onEnterCommands;

        [SerializeField]
        private List<CommandBehaviour> _onStayCommands;

        [SerializeField]
        private List<CommandBehaviour> _onExitCommands;

        /// <summary>
        /// When false, AddIfUnadded records nothing. Stay commands then never run and IsInside
        /// returns false.
        /// </summary>
        [SerializeField]
        protected bool _trackingObjects;

        [Trigger]
        [FormerlySerializedAs("_triggerType")]
        [SerializeField]
        protected string _type;

        /// <summary>
        /// Collides accepts only colliders with this tag, except that "Untagged" accepts every
        /// collider.
        /// </summary>
        [Tag]
        [SerializeField]
        protected string _onTag;

        [Layer]
        [SerializeField]
        protected string _onLayer;

        /// <summary>
        /// Setup fills this from the same GameObject, and OnAwake forces it into trigger mode.
        /// </summary>
        [SerializeField]
        protected Collider _collider;

        [SerializeField]
        private Color _color;

        [HideInInspector]
        [SerializeField]
        private float _size;

        public IEnumerable<CommandBehaviour> OnEnterCommands
        {
            get { return _onEnterCommands; }
        }

        public IEnumerable<CommandBehaviour> OnStayCommands
        {
            get { return _onStayCommands; }
        }

        public IEnumerable<CommandBehaviour> OnExitCommands
        {
            get { return _onExitCommands; }
        }

        /// <summary>
        /// Objects currently inside, keyed by GetInstanceID so each object appears only once.
        /// Filled only while _trackingObjects is true.
        /// </summary>
        protected WeakDictionary<int, GameObject> _gameObjects;
		
		/// <summary>
		/// Colliders that entered or exited while IsLoaded was false. OnGameLoaded replays them.
		/// </summary>
		private List<Collider> _initialEntrances;
		private List<Collider> _initialExits;

        /// <summary>
        /// Raised last on each enter or exit, after the commands and the virtual hook.
        /// </summary>
        public UnityAction<GameObject> OnEntered;
        public UnityAction<GameObject> OnExited;
        
        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        protected override void OnCopied()
        {
            base.OnCopied();
            
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
            }
        }
        
        /// <summary>
        /// True while any object is tracked. Always false when tracking is off.
        /// </summary>
        public bool HasObjects()
        {
            return _gameObjects.Count != 0;
        }

        /// <summary>
        /// The errors are only logged. The lookup still runs and returns false for any object that
        /// is not tracked.
        /// </summary>
        public bool IsInside(GameObject gameObject)
        {
            Log.ErrorIf("Trigger", gameObject.tag != _onTag, "Object will never be inside of the trigger, since trigger is tracking the tag '" + _onTag + "' and the object is tagged as: '" + gameObject.tag);

            Log.ErrorIf("Trigger", !_trackingObjects, "Objects are not being tracked so they will never be inside of the trigger");
            return _gameObjects.Contains(gameObject.GetInstanceID());
        }

        public bool IsInside(int instanceID)
        {
            Log.ErrorIf("Trigger", !_trackingObjects, "Objects are not being tracked so they will never be inside of the trigger");
            return _gameObjects.Contains(instanceID);
        }

        public bool IsInside(IUnique unique)
        {
            Log.ErrorIf("Trigger", !_trackingObjects, "Objects are not being tracked so they will never be inside of the trigger");
            return _gameObjects.Contains(unique.GetInstanceID());
        }

        /// <summary>
        /// Returns the radius for a sphere collider and 1 for collider types other than sphere or
        /// box.
        /// </summary>
        public float Size
        {
            get
            {
                var sphere = _collider as SphereCollider;
                if (sphere != null)
                {
                    return sphere.radius;
                }

                var boxCollider = _collider as BoxCollider;
                if (boxCollider != null)
                {
                    var sqrSize = boxCollider.bounds.extents.sqrMagnitude;
                    return sqrSize == 0 ? 0 : (sqrSize/sqrSize);
                }

                return 1f;
            }
            // Only a SphereCollider given a positive value can be resized. Every other case throws
            // NotImplementedException, including a value of 0 on a sphere.
            set
            {
                var sphere = _collider as SphereCollider;
                if (sphere != null && value > 0.000f)
                {
                    sphere.radius = value;
                }
                else
                {
                    throw new System.NotImplementedException("Have not implement scaling of bounds yet. Might be nice with a slider in the inspector");
                }
            }
        }

		/// <summary>
		/// Replays all queued enters before any exit, each in arrival order, through the normal
		/// handlers, so every event still passes the tag and condition checks. For example, an
		/// object that entered and left during loading is added and then removed, which fires its
		/// enter commands and then its exit commands.
		/// </summary>
		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();

            foreach (var collider in _initialEntrances)
			{
                OnTriggerEnter(collider);
            }
            foreach (var collider in _initialExits)
			{
                OnTriggerExit(collider);
            }
		}
        
        /// <summary>
        /// Stay commands wait until Game reports ready. Unity does not call Update while the
        /// component is disabled.
        /// </summary>
        public void Update()
        {
            if (!Game.IsReady())
            {
                return;
            }

            UpdateOnStayObjects();
        }

        /// <summary>
        /// Each stay command runs once per tracked object per frame, so 3 objects and 2 commands
        /// give 6 runs. A command that is not an ITriggerCommand also runs once per object, but
        /// without the object.
        /// </summary>
        private void UpdateOnStayObjects()
        {
            if (!_trackingObjects) return;

            var keys = _gameObjects.Keys;
            var length = keys.Length;
            if (length == 0)
            {// Nothing to update
                return;
            }

            if (!IsTriggerable())
            {
                return;
            }

            foreach (var command in OnStayCommands)
            {
                if (command == null) continue;
                for (int i = 0; i < length; i++)
                {
                    var triggerCommand = command as ITriggerCommand;
                    if (triggerCommand == null)
                    {
                        command.Run();
                    }
                    else
                    {
                        triggerCommand.Run(_gameObjects.GetValue(i, true));
                    }
                }
            }
        }


        protected virtual void OnEnter(GameObject target)
        {
        }

        protected virtual void OnExit(GameObject target)
        {
        }

        /// <summary>
        /// A trigger type with no setting counts as visible.
        /// </summary>
        public bool IsVisible()
        {
            var setting = GetSetting();
            return setting == null || setting.IsVisible;
        }

        /// <summary>
        /// Loads TriggerSettings on every call and looks up the entry named by _type. Returns null
        /// when _type is empty.
        /// </summary>
        public TriggerTypeSetting GetSetting()
        {
            if (!string.IsNullOrEmpty(_type))
            {
                var settings = ScriptableObjectFactory.Load<TriggerSettings>();
                return settings.TriggerTypeSettings.FindNamed(_type);
            }
            return null;
        }

        /// <summary>
        /// Calls to this compile only when UNITY_EDITOR is defined. Hidden trigger types and
        /// triggers without a collider draw nothing. The icon is drawn before the enabled check, so
        /// it still shows while the component is disabled.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        public virtual void OnDrawGizmos()
        {
            if (!IsVisible()) return;


            if (_collider == null)
            {
                return;
            }

            if (Color == default(Color))
            {
                Color = new Color(158, 0, 188, 0.1f);
            }

            var setting = GetSetting();
            if (setting != null && !string.IsNullOrEmpty(setting.IconResourcePath))
            {
                Gizmos.DrawIcon(transform.position, setting.GetGizmoIconPath("Gizmos/DefaultTrigger"), true);
            }

            if (!enabled) return;

            var sphereCollider = _collider as SphereCollider;
            if (sphereCollider != null)
            {
                var m = Gizmos.color;
                Gizmos.color = Color;
                Gizmos.color = m;
                return;
            }

            var boxCollider = _collider as BoxCollider;
            if (boxCollider != null)
            {
                var m = Gizmos.color;
                Gizmos.color = Color;
                Gizmos.color = m;
                return;
            }
        }

        public string TriggerType
        {
            get
            {
                return _type;
            }
            // Assigning the current value does nothing. A null or empty value is refused with an
            // error, and the old type is kept.
            set
            {
                if (value == this._type)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(value))
                {
                    _type = value;
                }
                else
                {
                    Log.Error("Trigger", "Trigger's type type '" + GetType() + "' can not be null. Otherwise it cannot be found by category. Please set a category", gameObject);
                }

            }
        }

        /// <summary>
        /// Creates the tracking and queue collections, so any member that uses them fails if called
        /// before Awake. The condition object is built only when an operator is set.
        /// </summary>
        protected override void OnAwake()
        {
            _gameObjects = new WeakDictionary<int, GameObject>();
            _initialEntrances = new List<Collider>();
            _initialExits = new List<Collider>();

            if (_condition != ConditionalOperator.None)
            {
                _conditional = GamePropertyConditionalValue.CreateConditional(_conditionName, _condition, _is);
            }

            // A missing or "Untagged" tag disables the component, which also stops Update and so
            // the stay commands.
            if (string.IsNullOrEmpty(_onTag) || _onTag == "Untagged")
            {
                Log.Warn("Tag", "No Tag is specified for the trigger of type '" + GetType() + "'... Disabling trigger component", gameObject);
                enabled = false;
            }

            _collider.isTrigger = true;
        }

        /// <summary>
        /// Sets defaults for a newly added component: it takes the collider on this GameObject,
        /// puts it in trigger mode and sets the tag to "Player" when the tag is empty. OnReset
        /// calls it.
        /// </summary>
        public void Setup()
        {
            _collider = GetComponent<Collider>();
            if (_collider != null)
            {
                _collider.isTrigger = true;
            }

            if (string.IsNullOrEmpty(_onTag))
            {
                _onTag = "Player";
            }
        }

        protected override void OnReset()
        {
            Setup();
        }

        /// <summary>
        /// Does nothing when tracking is off. A repeated enter of the same object is ignored, so a
        /// single exit removes it.
        /// </summary>
        protected void AddIfUnadded(GameObject gameObject)
        {
            var instanceID = gameObject.GetInstanceID();
            if (_trackingObjects)
            {
                if (!_gameObjects.Contains(instanceID))
                {
                    _gameObjects.Add(instanceID, gameObject);
                }
            }
        }

        /// <summary>
        /// A missing entry only logs a warning. For example, an object that entered while the
        /// condition failed was never added, so its exit warns but still runs the exit commands.
        /// </summary>
        protected void RemoveIfAlive(GameObject gameObject)
        {
            var instanceId = gameObject.GetInstanceID();
            if (!_trackingObjects)
            {
                return;
            }

            if (_gameObjects.Contains(instanceId))
            {
                _gameObjects.Remove(instanceId);
            }
            else
            {
                Log.Warn("Trigger", "'" + GetType() + "' trigger attempted to remove weak reference to object '" + instanceId + "' but the reference does not exist", gameObject);
            }
        }

        /// <summary>
        /// Passes when no property name, no operator or no built condition is set. Otherwise the
        /// result comes from the named global property evaluated against _conditional.
        /// </summary>
        public bool ConditionsPass()
        {
            if (string.IsNullOrEmpty(_conditionName))
                return true;

            if (_condition == ConditionalOperator.None)
                return true;

            // Check the conditions
            if (_conditional != null)
            {
                return GlobalProperties.Evaluate(_conditionName, _conditional);
            }

            return true;
        }

        /// <summary>
        /// Returns true if this trigger can trigger!
        /// </summary>
        /// <returns></returns>
        public bool IsTriggerable()
        {
            // Both the base class's game-loaded flag and the condition must hold.
            if (IsGameLoaded && ConditionsPass())
			{
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when _onTag is "Untagged" or the collider carries _onTag. Subclasses may
        /// override it to change the filter.
        /// </summary>
        protected virtual bool Collides(Collider collider)
        {
            bool global = true;
            bool comparesToTag = collider.CompareTag(_onTag);

            // If nothing is defined, all events should be triggered
            if (_onTag == "Untagged")
            {
                if (global)
                {
                    return true;
                }
            }

            if (comparesToTag && global)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The checks run in order: queue while loading, then the tag filter, then triggerability.
        /// An object that is rejected here is not tracked.
        /// </summary>
        protected virtual void OnTriggerEnter(Collider collider)
        {
            if (!IsLoaded)
            {// Do not trigger if no game instance has been loaded yet!
                _initialEntrances.Add(collider);
                return;
            }

            // Check that the trigger should be triggered for this collider
            if (!Collides(collider))
            {
                return;
            }

            if (!IsTriggerable()) 
            {
                return;
            }


			var gameObject = collider.gameObject;
			AddIfUnadded(gameObject);
            TriggerOnEnter(gameObject);
        }

        /// <summary>
        /// Null command entries are skipped. ITriggerCommand entries receive the entering object,
        /// and the others run without it.
        /// </summary>
        private void TriggerOnEnter(GameObject go)
        {
            foreach (var command in OnEnterCommands)
            {
                if (command == null) continue;
                var triggerCommand = command as ITriggerCommand;
                if (triggerCommand == null)
                {
                    command.Run();
                }
                else
                {
                    triggerCommand.Run(go);
                }
            }
            OnEnter(go);

            if (OnEntered != null)
            {
                OnEntered(go);
            }
        }

        protected virtual void OnTriggerExit(Collider collider)
        {
            if (!IsLoaded)
			{
                _initialExits.Add(collider);
                return;
            }

            // Check that the trigger should be triggered for this collider
            if (!Collides(collider))
            {
                return;
            }

            // The object is untracked even when the trigger cannot fire, so IsInside and the stay
            // commands stop seeing it. The exit commands and events are skipped.
            if (!IsTriggerable())
			{
                if (_gameObjects.Contains(collider.gameObject.GetInstanceID())) RemoveIfAlive(collider.gameObject);
                return;
            }

            var gameObject = collider.gameObject;
            RemoveIfAlive(gameObject);
            TriggerOnExit(gameObject);
        }

        private void TriggerOnExit(GameObject go)
        {

            foreach (var command in OnExitCommands)
            {
                if (command == null) continue;
                var triggerCommand = command as ITriggerCommand;
                if (triggerCommand == null)
                {
                    command.Run();
                }
                else
                {
                    triggerCommand.Run(go);
                }
            }

            OnExit(go);
            if (OnExited != null)
            {
                OnExited(go);
            }
        }
        
        /// <summary>
        /// Returns the tracked objects as a list.
        /// </summary>
        public List<GameObject> GetObjects()
        {
            return _gameObjects.GetValuesList<GameObject>();
        }

        /// <summary>
        /// Only BoxCollider and SphereCollider are supported as the type argument. A mismatch logs
        /// an error and returns null, for example GetCollider&lt;BoxCollider&gt; on a trigger that
        /// holds a SphereCollider. Any other type argument also logs and returns null. A missing
        /// collider returns null without logging.
        /// </summary>
        public static TCollider GetCollider<TCollider>(TriggerHandler trigger) 
            where TCollider : Collider
        {
            if (trigger._collider == null)
            {
                return null;
            }

            if (typeof(TCollider) == typeof(BoxCollider))
            {
                var boxCollider = trigger._collider as BoxCollider;
                Log.ErrorIf("Trigger",
                    boxCollider == null,
                    "Trigger '" + trigger.GetType() + "' does not have a BoxCollider component assigned",
                    trigger.gameObject);
                return boxCollider as TCollider;
            }

            if (typeof(TCollider) == typeof(SphereCollider))
            {
                var sphereCollider = trigger._collider as SphereCollider;
                Log.ErrorIf("Trigger",
                    sphereCollider == null,
                    "Trigger '" + trigger.GetType() + "' does not have a SphereCollider component assigned",
                    trigger.gameObject);
                return sphereCollider as TCollider;
            }

            Log.Error("Trigger", "Trigger '" + trigger.GetType() + "' does not have a valid collider assigned!", trigger.gameObject);
            return null;
        }

        /// <summary>
        /// Asks the first enter command, and returns false when that command is missing or is not
        /// an ITriggerCommand.
        /// </summary>
        public bool HasPredefinedTarget()
        {
            var trigger = First();
            if (trigger != null)
            {
                return trigger.HasPredefinedTarget();
            }

            return false;
        }

        /// <summary>
        /// Forwards to the first enter command when it is an ITriggerCommand. Otherwise it does
        /// nothing.
        /// </summary>
        public void Run(GameObject gameObject)
        {
            var trigger = First();
            if (trigger != null)
            {
                trigger.Run(gameObject);
            }
        }

        /// <summary>
        /// Looks only at the first list entry. A null first entry, or one that is not an
        /// ITriggerCommand, gives null even when a later entry would qualify.
        /// </summary>
        private ITriggerCommand First()
        {
            var commandBehaviour = OnEnterCommands.FirstOrDefault();
            if (commandBehaviour != null)
            {
                var trigger = commandBehaviour as ITriggerCommand;
                return trigger;
            }

            return null;
        }
    }
}
