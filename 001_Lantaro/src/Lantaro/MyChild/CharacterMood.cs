/*
 * Tracks a character's moods from the traits currently acting on it. CharacterMoodMatrix owns the
 * list of active traits and advances them each frame. For every influence on a trait, it has that
 * state's CharacterEvaluator add a clamped value to its Dominance. It then ranks the evaluators
 * into a dominant and a chasing state, derives an emotion strength from the gap between them, and
 * may switch the Character's state. It finally calls UpdateDominance, which stores each sum as the
 * strength that LateUpdate publishes as a 0 to 1 global property. Traits are saved and loaded
 * through CharacterMoodState, and are dropped when they expire or complete, or when the day or
 * chapter changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Partner;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Analytics;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Collects one CharacterState's dominance for a single frame. During
    /// CharacterMoodMatrix.Update, ApplyTrait is called for each influencing trait and adds to
    /// Dominance; UpdateDominance then stores the sum in _strength and zeroes Dominance.
    /// GetStrength therefore always returns the total from the last completed frame, not the one
    /// being built.
    /// </summary>
    public class CharacterEvaluator : PRIBEVAN.ManagedBehaviour
    {
        [SerializeField] private CharacterState _state; // Exposed for debugging in the inspector
        [SerializeField] [Range(1f, 10f)] private float _strength; // Exposed for debugging in the inspector
        [SerializeField] private StringFloatDictionary _debugValues = null;
        public PRIBEVAN.StringFloatDictionary DebugValues // Used to debug in the inspector
        {
            // Created on first access, so RemoveTraitFromDebugValues and ApplyTrait can run even
            // before OnAwake has replaced the dictionary.
            get { return _debugValues ?? (_debugValues = new PRIBEVAN.StringFloatDictionary()); }
        }
        /// <summary>
        /// Running sum for the frame in progress. It may go negative while traits add to it and is
        /// only clamped when UpdateDominance copies it into _strength.
        /// </summary>
        private float _dominance;
        
        protected override void OnReset()
        {
            // Takes the CharacterState on the same GameObject; GetState and GetStateName depend on
            // this reference being set.
            _state = GetComponent<CharacterState>();
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            // Replaces any serialized dictionary, so per-trait debug entries start empty each
            // session.
            _debugValues = new StringFloatDictionary();
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
        }


        /// <summary>
        /// Note that this is truncated so that it's always to 1 decimal place to avoid any floating point noise
        /// messing with the ChasingState detection.
        /// 
        /// At least that's my best guess as to why having the values rounded early was fixing the inspector stuff
        /// </summary>
        public float Dominance
        {
            get { return _dominance; }
            // Truncation happens on every assignment, including each += in ApplyTrait, so the
            // total is re-truncated after every trait is added.
            private set { _dominance = value.Truncate(1); }
        }

        public void UpdateDominance()
        {
            // Clamping here makes a negative frame total read as strength 0 and caps large totals
            // at 10; for example, a sum of -3.5 gives 0 and a sum of 12 gives 10. Dominance is
            // then zeroed so the next frame's ApplyTrait calls start from nothing.
            _strength = Mathf.Clamp(Dominance, 0, 10);
            Dominance = 0;
        }

        public float GetStrength()
        {
            return _strength;
        }

        public string GetStateName()
        {
            return _state.name;
        }

        public CharacterState GetState()
        {
            return _state;
        }

        public void RemoveTraitFromDebugValues(ITrait trait)
        {
            if (DebugValues.ContainsKey(trait.Name))
            {
                DebugValues.Remove(trait.Name);
            }
        }

        /// <summary>
        /// Turns the influencer's duration into a fraction of the trait's duration so it can be
        /// compared with trait.GetProgress(). For example, a trait of 10 with an influencer of 4
        /// gives 0.4, while an influencer of 15 is clamped to 10 and gives 1, meaning it lasts the
        /// whole trait.
        /// </summary>
        private float GetInfluenceEnd(ITrait trait, ref TraitInfluencer influencer)
        {
            float influenceEnd = Mathf.Clamp(influencer.Duration, 0, trait.Duration);
            float influenceEndZeroToOne = influenceEnd / trait.Duration;
            return influenceEndZeroToOne;
        }

        /// <summary>
        /// Adds this trait's share to Dominance, but only when the trait has an influence for this
        /// evaluator's own state. A zero influencer returns before touching DebugValues. Once
        /// progress passes the influence's end, the contribution is 0 and the debug entry shows 0.
        /// </summary>
        public void ApplyTrait(ITrait trait)
        {
            TraitInfluencer influencer;
            
            if (trait.FindInfluence(_state.StateID, out influencer))
            {
                if (influencer.IsZero)
                {
                    return;
                }
            
                if (!DebugValues.ContainsKey(trait.Name))
                {
                    DebugValues.Add(trait.Name, 0);
                }
            
                float dominantValue = 0;
                float percentageTraitComplete = trait.GetProgress();
                float influenceEnd = GetInfluenceEnd(trait, ref influencer);

                // The comparison is strict, so at exactly the end fraction the influence still
                // applies for that frame.
                if (percentageTraitComplete > influenceEnd)
                {
                    DebugValues[trait.Name] = 0;
                    return;
                }
                
                if (influencer.Curve != null)
                {
                    // With a curve, the value at the current progress is clamped to 0..1,
                    // truncated, scaled by Amount and clamped to ±10. For example, a curve value
                    // of 0.75 truncates to 0.7, and with Amount 5 that gives 3.5.
                    float curveResult = influencer.Curve.Evaluate(percentageTraitComplete);
                    float clampedResult = Mathf.Clamp(curveResult, 0, 1);
                    clampedResult = clampedResult.Truncate(1);
                    float result = clampedResult * influencer.Amount;
                    result = Mathf.Clamp(result, -10, 10);
                    dominantValue = result;
                }
                else
                {
                    // Without a curve, the full Amount applies for the whole influence window,
                    // limited to ±10.
                    dominantValue = Mathf.Clamp(influencer.Amount, -10, 10);
                }

                // Contributions from several traits add up. For example, +3.5 and -2 leave 1.5,
                // and the total may also be negative until UpdateDominance clamps it.
                Dominance += dominantValue;
                DebugValues[trait.Name] = dominantValue;
            }
        }
    }


    public class Live2DParams
    {
        public const string HEAD_ANGLE_X = "PARAM_ANGLE_X";
        public const string HEAD_ANGLE_Y = "PARAM_ANGLE_Y";
        public const string HEAD_ANGLE_Z = "PARAM_ANGLE_Z";
        public const string EYE_LEFT_OPEN = "PARAM_EYE_L_OPEN";
        public const string EYE_LEFT_SMILE = "PARAM_EYE_L_SMILE";
        public const string EYE_RIGHT_OPEN = "PARAM_EYE_R_OPEN";
        public const string EYE_RIGHT_SMILE = "PARAM_EYE_R_SMILE";
        public const string MUD_FACE_LEFT = "PARAM_MUDLEFT";
        public const string MUD_FACE_RIGHT = "PARAM_MUDRIGHT";
        public const string MUD_FACE_FOREHEAD = "PARAM_MUDTOP";
        public const string MUD_BODY = "PARAM_MudBODY";
        public const string BODY_HIDE = "PARAM_hideBODY";
    }

    /// <summary>
    /// Bounds that pair with the parameter names above: head angles run from -30 to 30, eye
    /// openness from 0 to 1.5 and eye smile from 0 to 1.
    /// </summary>
    public class Live2DLimits
    {
        public const float HEAD_MIN_ANGLE = -30;
        public const float HEAD_MAX_ANGLE = 30;
        public const float EYE_LEFT_OPEN_MIN = 0.0f;
        public const float EYE_LEFT_OPEN_MAX = 1.5f;
        public const float EYE_LEFT_SMILE_MIN = 0;
        public const float EYE_LEFT_SMILE_MAX = 1;
        public const float EYE_RIGHT_OPEN_MIN = 0.0f;
        public const float EYE_RIGHT_OPEN_MAX = 1.5f;
        public const float EYE_RIGHT_SMILE_MIN = 0;
        public const float EYE_RIGHT_SMILE_MAX = 1;
    }
    
    /// <summary>
    /// Save payload that Save fills and Load reads; it holds only the trait list.
    /// </summary>
    public class CharacterMoodState : ISaveData
    {
        public List<Trait> Traits;

        public static CharacterMoodState Default
        {
            get
            {
                // Starts from the rule traits flagged IsApplied. The JSON round trip builds new
                // Trait objects, so a default save never shares instances with the rule
                // definitions.
                var defaultTraits = GameRules<MyChildRules>.Get<Trait>().Where(trait => trait.IsApplied);
                string serializedTraits = defaultTraits.Serialize(StorageFormat.Json);
                List<Trait> desTraits = serializedTraits.Deserialize<List<Trait>>(StorageFormat.Json);
                return new CharacterMoodState
                {
                    Traits = desTraits

                };
            }
        }
    }
    
    /// <summary>
    /// A concrete event type that carries the newly added Trait to listeners.
    /// </summary>
    public class UnityTraitEvent : UnityEngine.Events.UnityEvent<Trait> {}
    
    public class CharacterMoodMatrix : Singleton<CharacterMoodMatrix>, ISerialisable<CharacterMoodState>,
        IPersistant
    {
        [SerializeField] private float _dirtyness;
        [SerializeField] private int _hidingBody;

        [SerializeField] private Character _character;
        /// <summary>
        /// Found among the parent objects and cached on first use; OnReset, OnDestroy and
        /// PreGameReset reset or clear the cache.
        /// </summary>
        public Character Character
        {
            get
            {
                if (_character == null)
                {
                    _character = GetComponentInParent<Character>();
                }

                return _character;
            }
        }

        [Header("Moods")]
        [SerializeField] [Range(0, 10)] private float _happy;
        [SerializeField] [Range(0, 10)] private float _sad;
        [SerializeField] [Range(0, 10)] private float _anxious;
        [SerializeField] [Range(0, 10)] private float _angry;
        [SerializeField] [Range(0, 10)] private float _trauma;
        [SerializeField] [Range(0, 10)] private float _shame;

        /// <summary>
        /// Filled lazily by GetState. The comparer compares and hashes modes by their integer
        /// value.
        /// </summary>
        private Dictionary<CharacterMode, CharacterState> _characterStateMap = new Dictionary<CharacterMode, CharacterState>(CharactermodeComparer.Instance);
        
        private CharacterEvaluator[] _evaluators;
        public CharacterEvaluator[] AllEvaluators
        {
            get
            {
                if (_evaluators == null)
                {
                    // Passing true includes inactive objects, so evaluators stay reachable while
                    // their state's GameObject is deactivated by CharacterState.Exited. The array
                    // is cached once, so evaluators added later are not seen.
                    _evaluators = Character.gameObject.GetComponentsInChildren<CharacterEvaluator>(true);
                }

                return _evaluators;
            }
        }
        
        private Live2DController _live2DController;
        
        private Live2DController Live2D
        {
            get
            {
                if (_live2DController == null)
                {
                    _live2DController = FindObjectOfType<Live2DController>();
                }
                
                return _live2DController;
            }
        }

        /// <summary>
        /// Raised by addNewTrait after the copy has been started and stored.
        /// </summary>
        [HideInInspector] public UnityTraitEvent OnNewTraitAdded = new UnityTraitEvent();

        /// <summary>
        /// Created empty in OnAwake and replaced with the saved list by Load.
        /// </summary>
        private List<Trait> _activeTraits;

        public IEnumerable<Trait> Traits { get { return _activeTraits; } }

        [Header("Interaction")] 
        [SerializeField] private InteractionState _currentInteractionState;
        [SerializeField] private InteractionState _lastInteractionState;

        public string PersistantInstanceID
        {
            // A fixed ID; anything assigned to the setter is ignored.
            get { return "CharacterMatrix"; }
            set { }
        }

        /// <summary>
        /// Walks backwards because RemoveTrait shrinks the list while it is being walked. A trait
        /// is dropped when it has expired, when its progress tracker has completed, or when the
        /// tracker's elapsed time exactly equals its duration. Each removal goes through
        /// RemoveTrait, which calls Stop first.
        /// </summary>
        void PruneActiveTraits()
        {
            for (int i = _activeTraits.Count - 1; i >= 0; i--)
            {
                Trait trait = _activeTraits[i];

                if (trait.HasExpired)
                {
                    RemoveTrait(trait.Name);
                }
                else
                {
                    if (trait.ProgressTracker != null)
                    {
                        if (trait.ProgressTracker.HasCompleted)
                        {
                            RemoveTrait(trait.Name);
                        }
                        else
                        {
                            if (trait.ProgressTracker.Elapsed == trait.ProgressTracker.Duration)
                            {
                                RemoveTrait(trait.Name);
                            }
                        }
                    }
                }
            }
        }

        public bool Save(CharacterMoodState obj)
        {
            PruneActiveTraits();
            // Hands the live list to the save object rather than a copy, after pruning so dead
            // traits are not written.
            obj.Traits = _activeTraits;

            foreach (Trait trait in _activeTraits)
            {
            }
            
            return _activeTraits != null;
        }

        /// <summary>
        /// Adopts the saved list as the active one, prunes it, and restarts every remaining trait
        /// with isRestart true so that its progress callbacks run again.
        /// </summary>
        public bool Load(CharacterMoodState obj, int saveFileDataVersion)
        {
            _activeTraits = obj.Traits;
            
            PruneActiveTraits();

            // Need to restart the trait progress call back action too..
            int count = _activeTraits.Count;
            for(int i=count-1;i>-1; i--)
            {
                Trait trait = _activeTraits[i];
                trait.Start(isRestart: true);
            }

            return _activeTraits != null;
        }


        protected override void OnAwake()
        {
            base.OnAwake();
            _activeTraits = new List<Trait>();
        }

        protected override void OnRegister()
        {
            base.OnRegister();

            Game.Register<CharacterMoodMatrix>(this, false);
        }
        
        public override void PreGameReset()
        {
            base.PreGameReset();
            // Calls OnDestroy directly so the cached character and trait list are cleared at once,
            // then schedules the component itself for destruction.
            OnDestroy();
            Destroy(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
           _character = null;
            _activeTraits?.Clear();
        }

        /// <summary>
        /// Ignores repeat notifications of the same state and keeps the previous one in
        /// _lastInteractionState. Any state other than Sleeping clears IsSleeping and publishes the
        /// character's gradual mood. Sleeping overrides Mood with Mood.Sleeping. A state that is
        /// neither Normal nor Sleeping is logged as an error, but it has already received the
        /// non-sleeping updates.
        /// </summary>
        public void OnInteractionChanged(GameProperty interactionProperty)
        {
            InteractionState state = interactionProperty.Get<InteractionState>();

            if (state == _currentInteractionState)
            {
                return;
            }

            _lastInteractionState = _currentInteractionState;
            _currentInteractionState = state;

            if (state != InteractionState.Sleeping)
            {
                GlobalProperties.Set("IsSleeping", false);
                Mood gradualMoodOfCurrentState = Character.GetGradualMoodOfCurrentState();
                GlobalProperties.Set("Mood", gradualMoodOfCurrentState);
            }
            
            switch (state)
            {
                case InteractionState.Normal:
                    break;

                case InteractionState.Sleeping:
                    GlobalProperties.Set("IsSleeping", true);
                    GlobalProperties.Set("Mood", Mood.Sleeping);
                    break;

                default:
                    Log.Error("State", typeof(InteractionState).Name + " type not implemented: " + state, this);
                    break;
            }
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();

            // Subscribes to state changes before syncing, so later transitions reach
            // OnEnteredState.
            Character.OnEntered += OnEnteredState;
            Character.OnExited += OnExitedState;

            CharacterMode stateID = Character.CurrentStateID;

            // Brings every state's active flag in line with the character's current mode: only the
            // current state is entered, and every other state is exited, which deactivates its
            // GameObject.
            foreach (var state in Character.States)
            {
                if(state.StateID != stateID)
                {
                    state.Exited();
                }
                else
                {
                    state.Entered();
                }
            }
            
            // Applies the DisabledIn rules for the starting mode, since no Entered event fired for
            // it.
            OnEnteredState(stateID);

            PruneActiveTraits();

            // Need to restart the trait progress call back action too..
            int count = _activeTraits.Count;
            for(int i=count-1;i>-1; i--)
            {
                Trait trait = _activeTraits[i];
                // Each remaining trait is started again, this time with isRestart false.
                trait.Start(isRestart: false);
            }

            // The same starting pair that Update resets to at the beginning of every ranking pass.
            _currentDominantState = CharacterMode.Happy;
            _currentChasingState = CharacterMode.Sad;
            
            GlobalProperties.Register("Day",OnDayChange);
            GlobalProperties.Register("Chapter",OnChapterChange);

            
            // Seeds the current state from the stored property before listening, so the first
            // change is compared against the real value and not the default.
            _currentInteractionState = GlobalProperties.Get("ChildInteractionState", InteractionState.Normal);
            GlobalProperties.Register("ChildInteractionState",OnInteractionChanged);
            
        }
        
        // This is for updating cached data on day change for the purpose of sending analytics
        private void OnDayChange(GameProperty property)
        {
            // Until the service pulse has finished, the handler returns early; day-scoped traits
            // then stay in place and no stats are sent.
            if (!Singleton<ServiceManager>.Instance.FinishedPulse)
            {
                return;
            }

            int count = _activeTraits.Count;

            
            for (int i = count-1; i >= 0; i--)
            {
                var trait = _activeTraits[i];
                if (trait.EndsAfter == EndsAfter.Day)
                {
                    RemoveTrait(trait.Name);
                }
            }
            
                 // Mood values are read back from the global properties, which
                 // CalculateModeStrengthAndSaveToProperty stores as a tenth of the 0..10
                 // strengths; a Happy strength of 7 is therefore reported as 0.7.
                 Dictionary<string, System.Object> traitEvents = new Dictionary<string, System.Object>
			    {
					{ "Day",  GlobalProperties.Get<int>("Day", 0) },
                    { "Cash", GlobalProperties.Get<int>("Cash", 0) },
                    { "Comfort", MyChildProperty.Comfort },
                    { "Fullness", MyChildProperty.Fullness },
                    { "Cleanliness", MyChildProperty.Cleanliness },
                    { "Dominant", _currentDominantState },
                    { "Chasing", _currentChasingState },
                    { "EmotionStrength", _currentEmotionStrength },
                    { "Emotion", _currentEmotion },
                    { "Happiness", GlobalProperties.Get<float>("Happiness", 0) },
                    { "Anger", GlobalProperties.Get<float>("Anger", 0) },
                    { "Anxiety", GlobalProperties.Get<float>("Anxiety", 0) },
                    { "Sadness", GlobalProperties.Get<float>("Sadness", 0) },
                    { "Trauma", GlobalProperties.Get<float>("Trauma", 0) },
                    { "Shame", GlobalProperties.Get<float>("Shame", 0) },
			    };
			Analytics.CustomEvent("NewDayStats", traitEvents);
        }
        
        /// <summary>
        /// Same gate and reverse walk as OnDayChange, removing traits scoped to a chapter, but
        /// without sending analytics.
        /// </summary>
        private void OnChapterChange(GameProperty property)
        {
            if (!Singleton<ServiceManager>.Instance.FinishedPulse)
            {
                return;
            }
            int count = _activeTraits.Count;

            for (int i = count-1; i >= 0; i--)
            {
                var trait = _activeTraits[i];
                if (trait.EndsAfter == EndsAfter.Chapter)
                {
                    RemoveTrait(trait.Name);
                }
            }
        }

        protected override void OnReset()
        {
            _character = GetComponentInParent<Character>();
        }

        private void OnEnteredState(CharacterMode characterMode)
        {
            // Traits listed as disabled in the new mode are disabled, and every other trait is
            // re-enabled, so leaving a mode undoes its disabling.
            foreach (var trait in Traits)
            {
                if (trait.DisabledIn.Contains(characterMode))
                {
                    trait.Disable();
                }
                else
                {
                    trait.Enable();
                }
            }
        }

        private void OnExitedState(CharacterMode characterMode)
        {
        }

        /// <summary>
        /// An unknown name gets a fresh copy from the rules. A name already active is removed and
        /// then re-added, which replaces it with a new copy whose progress starts over.
        /// </summary>
        public void AddTrait(string traitName)
        {
            var foundTrait = _activeTraits.FindNamed(traitName);

            if (foundTrait == null)
            {
                addNewTrait(traitName);
            }
            else
            {
                RemoveTrait(foundTrait.Name);
                var tra = _activeTraits.FindNamed(traitName);
                // If the name can still be found after removal, re-adding would lead straight back
                // here and recurse without end, so the method logs and gives up instead.
                if (tra != null)
                {
                    Log.Error("Traits", "Trait was not removed, this will cause recursion");
                    return;
                }

                AddTrait(foundTrait.Name);
            }
        }

        /// <summary>
        /// Looks the trait up in the rules and returns with an error if it is missing. The JSON
        /// round trip gives this character its own copy, so starting and advancing it never changes
        /// the rule definition.
        /// </summary>
        private void addNewTrait(string name)
        {
            Trait newTrait = GameRules<MyChildRules>.Get<Trait>(name);

            if (newTrait == null)
            {
                Log.Error("Trait", "Could not find trait in trait rules: " + name, this);
                return;
            }

            string traitJson = newTrait.Serialize();
            newTrait = traitJson.Deserialize<Trait>();

            newTrait.Start(false);
            // The completion handler removes the trait from the active list and clears its debug
            // entries.
            newTrait.OnCompletedOrStopped += OnTraitComplete;

            _activeTraits.Add(newTrait);
            
            if (OnNewTraitAdded != null)
            {
                OnNewTraitAdded.Invoke(newTrait);
            }
        }

        /// <summary>
        /// Unsubscribes first so the handler cannot fire twice for the same trait. It then clears
        /// the trait's entry from the evaluator of every state it influenced, so the debug view
        /// stops showing stale values.
        /// </summary>
        private void OnTraitComplete(Trait trait)
        {
            trait.OnCompletedOrStopped -= OnTraitComplete;
            _activeTraits.Remove(trait);

            foreach (TraitInfluencer influence in trait.Influences)
            {
                CharacterState characterState = Character.GetState<CharacterState>(influence.State);
                characterState.Evaluator.RemoveTraitFromDebugValues(trait);
            }

        }
        
        

        public bool HasTraitOrTraitWithLabel(string traitName)
        {
            // When the name matches one of the Labels constants (ignoring case), any active trait
            // with that name or carrying that label counts, whether or not it IsApplied. Any other
            // name must match an active trait that is also IsApplied.
            if (ConstantsLoader<Labels>.Values.Contains(traitName, StringComparer.OrdinalIgnoreCase))
            {
                Trait foundTrait = _activeTraits.Find(trait => trait.Name.Equals(traitName, StringComparison.OrdinalIgnoreCase) || trait.HasLabel(traitName, StringComparison.InvariantCultureIgnoreCase));

                return foundTrait != null; 
            }


            Trait activeTrait = _activeTraits.FindNamed(traitName);
            return activeTrait != null && activeTrait.IsApplied;
        }

        public void RemoveTrait(string traitName)
        {
            // Guards calls made before OnAwake has created the list.
            if (_activeTraits == null)
            {
                return;
            }

            Trait activeTrait = _activeTraits.FindNamed(traitName);

            if (activeTrait == null)
            {
                return;
            }

            // Stops the trait before dropping it from the list.
            activeTrait.Stop();
            _activeTraits.Remove(activeTrait);
        }

        [Conditional("UNITY_EDITOR")]
        public void DebugTraits()
        {
            foreach (var activeTrait in _activeTraits)
            {
                
            }
        }
        
        /// <summary>
        /// Runs after Update's UpdateDominance, so it reads the strengths stored in the same frame
        /// for all six moods.
        /// </summary>
        private void LateUpdate()
        {
            CalculateModeStrengthAndSaveToProperty(ref _happy, CharacterMode.Happy, "Happiness");
            CalculateModeStrengthAndSaveToProperty(ref _angry, CharacterMode.Angry, "Anger");
            CalculateModeStrengthAndSaveToProperty(ref _anxious, CharacterMode.Anxious, "Anxiety");
            CalculateModeStrengthAndSaveToProperty(ref _sad, CharacterMode.Sad, "Sadness");
            CalculateModeStrengthAndSaveToProperty(ref _trauma, CharacterMode.Trauma, "Trauma");
            CalculateModeStrengthAndSaveToProperty(ref _shame, CharacterMode.Shame, "Shame");
        }

        public CharacterState GetState(CharacterMode mode)
        {
            if (!_characterStateMap.ContainsKey(mode))
            {
                // Cached per mode after the first lookup through the Character.
                _characterStateMap.Add(mode, Character.GetState<CharacterState>(mode) );
            }

            return _characterStateMap[mode];
        }

        public void CalculateModeStrengthAndSaveToProperty(ref float floatProperty, CharacterMode mode, string propertyName)
        {
            float orig = floatProperty;
            
            floatProperty = GetState(mode).Evaluator.GetStrength();
            // Publishes only when the strength has actually changed, scaled to 0..1; for example,
            // a strength of 6 becomes 0.6.
            if (Mathf.Abs(orig - floatProperty) > Mathf.Epsilon)
            {
                GlobalProperties.Set(propertyName, 0.1f * floatProperty);
            }
        }

        [Header("DominantState")]
        [SerializeField] private CharacterMode _currentDominantState;
        [SerializeField] [Range(0, 10)] private float _currentDominance;

        public CharacterMode CurrentDominantState { get { return _currentDominantState; } }

        [Header("ChasingState")]
        [SerializeField] private CharacterMode _currentChasingState;
        [SerializeField] [Range(0, 10)] private float _currentChasingDominance;

        public CharacterMode CurrentChasingState { get { return _currentChasingState; } }

        /// <summary>
        /// CalcuateEmotionalStrengths only ever assigns Mild, Moderate or Strong.
        /// </summary>
        public enum CharacterEmotionStrength
        {
            Neutral = 0,
            Mild,
            Moderate,
            Strong,
        }
        
        [Header("Resultant Emotion")]
        [SerializeField] private CharacterEmotionStrength _currentEmotion;

        [SerializeField][Range(0, 10)][Tooltip("0 = Blank, 1 = Mild, 2-3 = Moderate, 4+ = Strong")]
        private int _currentEmotionStrength;

        public CharacterEmotionStrength EmotionalStrength
        {
            get { return _currentEmotion; }
        }

        public int CurrentEmotionStrength
        {
            get { return _currentEmotionStrength; }
        }

       [SerializeField] private bool _isConventionalChasingStateBehaviour;
        
        public const int MaxStatBonus = 3;
        
        /// <summary>
        /// Each frame the method prunes and advances traits and feeds every influence into its
        /// state's evaluator. It then ranks the evaluators' fresh Dominance sums, derives the
        /// emotion strength, and may switch the character's state. It ends by latching every
        /// evaluator. It does nothing until the ServiceManager reports that loading has finished.
        /// </summary>
        public void Update()
        {
            if (!Singleton<ServiceManager>.Instance.IsLoaded)
            {
                return;
            }
            
            PruneActiveTraits();

            Character thisCharacter = Character;
            
            for (int i = _activeTraits.Count - 1; i >= 0; i--)
            {
                Trait trait = _activeTraits[i];

                trait.Progress();

                // We do this in an if instead of an assert because the trait could expire this frame.
                if (trait.Influences == null)
                {
                    // Removed directly, without the Stop call that RemoveTrait makes.
                    _activeTraits.Remove(trait);
                    continue;
                }

                // Expired traits add nothing this frame; they leave the list on the next prune.
                if (trait.HasExpired)
                {
                    continue;
                }

                foreach (TraitInfluencer influence in trait.Influences)
                {
                    CharacterState thisEmotionalState = GetState(influence.State);
                    // Each evaluator looks up its own state's influence on the trait, so a trait
                    // touches only the states it names.
                    thisEmotionalState.Evaluator.ApplyTrait(trait);
                }
            }

            // Each ranking starts over from Happy as dominant and Sad as chasing, both at zero.
            _currentChasingState = CharacterMode.Sad;
            _currentChasingDominance = 0;
            _currentDominance = 0;
            _currentDominantState = CharacterMode.Happy;

            // The ranking reads this frame's unclamped sums, and later evaluators win ties. For
            // example, with Happy 2, Sad 5 and Angry 3 in that order: Happy sets the dominance to
            // 2; Sad beats it, becoming dominant at 5 with Happy chasing at 2; Angry beats only
            // the chaser, giving Sad 5 and Angry 3. A state scoring 0 against a dominance of 0
            // also takes over, because of the >= comparison.
            foreach (CharacterEvaluator evaluator in AllEvaluators)
            {
                var thisDom = evaluator.Dominance;
                var thisState = evaluator.GetState().StateID;
                
                // If current State Matches this state in the loop, then retrieve the values
                // as the loop may have already changed the _current states.
                if (thisState == _currentDominantState)
                {
                    _currentDominance = thisDom;
                }
                else
                {
                    if (thisDom >= _currentDominance)
                    {
                        _currentChasingDominance = _currentDominance;
                        _currentChasingState = _currentDominantState;
                        _currentDominantState = thisState;
                        _currentDominance = thisDom;
                    }
                    else
                    {
                        if (thisDom >= _currentChasingDominance)
                        {
                            _currentChasingDominance = thisDom;
                            _currentChasingState = thisState;
                        }
                    }
                }
            }

            // Happy's strength from the previous frame, used as the fallback dominance.
            float defaultState = GetState(CharacterMode.Happy).Evaluator.GetStrength();

            // Sometimes when no traits are triggered, you might find that we're say Sad but we have no dominance
            // Fix this issue by falling back to default Happy State
            if (_currentDominance == 0 && _currentDominantState != CharacterMode.Happy)
            {
                // Save any previous data to chasing state
                _currentChasingDominance = _currentDominance;
                // At this point the chasing dominance is 0, because the dominant value that moves
                // into it was 0.
                _currentChasingState = _currentDominantState;
                
                // Reset Dominant State
                _currentDominantState = CharacterMode.Happy;
                _currentDominance = defaultState;
            }
            

            // Sanity check to make sure the Chasing and Dominant states aren't the same.
            if (_currentChasingState == _currentDominantState)
            {
                Log.ErrorOnce(
                    "Buffs", 
                    "Invalid " + _currentChasingState.ToString() + "State", 
                    "Dominant and Chasing states are the same", 
                    this);
            }
            
            // Clamped only after the fallback, so negative sums are shown as 0 and the emotion
            // calculation never sees values outside 0..10.
            _currentDominance = Mathf.Clamp(_currentDominance, 0, 10);
            _currentChasingDominance = Mathf.Clamp(_currentChasingDominance, 0, 10);

            // This is exclusively for how happy we think a line should sound etc.
            CalcuateEmotionalStrengths(_currentDominance, _currentChasingDominance, _currentDominantState,
                _currentChasingState);

            // Important the state is reset AFTER all the dominant values are set.
            if (thisCharacter.CurrentStateID != _currentDominantState)
            {
                // While the child sleeps, the character keeps its current state even when the
                // ranking changes.
                InteractionState interactionState = GlobalProperties.Get("ChildInteractionState", InteractionState.Normal);
                if (interactionState != InteractionState.Sleeping)
                {
                    thisCharacter.SetState(_currentDominantState);
                }
            }

            foreach (CharacterEvaluator evaluator in AllEvaluators)
            {
                // Must come last: it stores this frame's sums as strengths and zeroes Dominance
                // for the next frame's ApplyTrait calls.
                evaluator.UpdateDominance();
            }
        }


        /// <summary>
        /// The strength is the gap between the dominant and chasing values, clamped to 0..10 and
        /// rounded to the nearest integer. When either state is Happy, a gap up to 1 is Mild, up to
        /// 3 is Moderate, and anything above is Strong. Otherwise Mild is skipped and anything up
        /// to 3 is Moderate. For example, Sad 5 against Angry 3 gives 2, which is Moderate; Happy 6
        /// against Sad 1.4 gives 5, which is Strong.
        /// </summary>
        private void CalcuateEmotionalStrengths(float dominantDominance, float chasingDominance, CharacterMode dominantState, CharacterMode chasingState)
        {
            // Edge case when there is no chasing state. 
            if (dominantState == CharacterMode.Happy || chasingState == CharacterMode.Happy)
            {
                _isConventionalChasingStateBehaviour = true;
                
                // NOTE/WARNING: Hardwired strength cap at 10. We don't have the same problem for mild and moderate
                // because we don't exceed {1,3}. We just never go below 0 or above 1.
                float result = dominantDominance - chasingDominance;

                result = Mathf.Clamp(result, 0, 10);

                _currentEmotionStrength = Mathf.RoundToInt(result);

                if(_currentEmotionStrength <= 1)
                {
                    _currentEmotion = CharacterEmotionStrength.Mild;
                }
                else if(_currentEmotionStrength <= 3)
                {
                    _currentEmotion = CharacterEmotionStrength.Moderate;
                }
                else
                {
                    _currentEmotion = CharacterEmotionStrength.Strong;
                }
            }
            else
            {
                _isConventionalChasingStateBehaviour = false;
                float result = dominantDominance - chasingDominance;

                // I know this is redundant because the first param to clamp is also 0,
                // but this reminds us how to change the upper limit on these buffs.
                result = Mathf.Clamp(result, 0, 10);

                // I hate this name but it should represent a more nuanced way of showing
                // emotion
                _currentEmotionStrength = Mathf.RoundToInt(result);

                if(_currentEmotionStrength <= 3)
                {
                    _currentEmotion = CharacterEmotionStrength.Moderate;
                }
                else
                {
                    _currentEmotion = CharacterEmotionStrength.Strong;
                }
            }
        }
    }

    /// <summary>
    /// Compares and hashes CharacterMode by its integer value for the state cache.
    /// </summary>
    class CharactermodeComparer : IEqualityComparer<CharacterMode>
    {
        public static readonly CharactermodeComparer Instance = new CharactermodeComparer();

        public bool Equals(CharacterMode x, CharacterMode y)
        {
            return x == y;
        }

        public int GetHashCode(CharacterMode obj)
        {
            return (int)obj;
        }
    }
    
    /// <summary>
    /// Base for each mood state, linking it to its evaluator. Entering activates the state's
    /// GameObject and sets its global property to true; exiting deactivates it and sets the
    /// property to false.
    /// </summary>
    public abstract class CharacterState : CharacterState<CharacterMode>
    {
        [SerializeField] private CharacterEvaluator _evaluator;
        public CharacterEvaluator Evaluator { get { return _evaluator; } }

        [SerializeField] private Character _stateMachine;
        
        /// <summary>
        /// Found among the parent objects and cached on first use; PreGameReset clears the cache so
        /// it is looked up again.
        /// </summary>
        protected Character CharacterStateMachine
        {
            get
            {
                if(_stateMachine != null)
                {
                    return _stateMachine;
                }

                _stateMachine = gameObject.GetComponentInParent<Character>();
                
                return _stateMachine;
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
        }
        
        protected override void OnReset()
        {
            _stateMachine = gameObject.GetComponentInParent<Character>();
        }

        public override void PreGameReset()
        {
            base.PreGameReset();
            _stateMachine = null;
        }

        public override void Entered()
        {
            base.Entered();
            gameObject.SetActive(true);

            GlobalProperties.Set(PropertyName, true);
        }
        
        public override void Exited()
        {
            base.Exited();
            gameObject.SetActive(false);
            GlobalProperties.Set(PropertyName, $"CharacterState/{PropertyName}", false, false);
        }
    }
}
