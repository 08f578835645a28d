/*
 * Drives the child character's Live2D face and body animation through the global "Mood" and
 * "Motion" properties. The class is a state machine over CharacterMode. Every few seconds, while
 * expressions are allowed, Update turns the current state's mood into a Low, Mid or Extreme
 * variant and writes it into "Mood". Handlers registered at game load push each Mood or Motion
 * change to the model, with the motion's audio event, and every expression change restarts the
 * update timer.
 */
using UnityEngine;
using PRIBEVAN;
using System.Collections.Generic;
using Partner;
using System;
using System.Text;
using UnityEngine.EventSystems;
using Partner.Live2D;
using Fabric;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class Character : SimpleHSM<CharacterMode>, Partner.ICharacter, ICanvasMessage, IBodyMessage
    {
        /// <summary>
        /// Serialized copy written only by the Mood setter; Update writes the property directly, so
        /// graded moods do not show here.
        /// </summary>
        [SerializeField] Mood _dbMoodState;

        public enum MoodGrading { Low, Mid, Extreme }
        /// <summary>
        /// Indexed by MoodGrading, so the enum order and this array must stay aligned.
        /// </summary>
        public readonly string[] GradualMoodPrefixes = { "Low", "Mid", "Extreme" };

        [SerializeField] CharacterMoodMatrix _moodMatrix;
        List<CharacterEvaluator> _evaluators;

        Live2DController _live2DController;

        /// <summary>
        /// Seconds since the last automatic expression update, reset by Update and by every
        /// expression change.
        /// </summary>
        float _counter = 0;
        string[] _moodNames = null;

        public IEnumerable<CharacterEvaluator> Evaluators
        {
            get { return _evaluators; }
        }

        /// <summary>
        /// Looked up on first use and cached; it searches again only while the cached reference is
        /// null.
        /// </summary>
        public Live2DController Live2D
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

        public CharacterMoodMatrix MoodMatrix
        {
            get
            {
                if (_moodMatrix == null)
                {
                    _moodMatrix = GetComponentInChildren<CharacterMoodMatrix>();
                }
                return _moodMatrix;
            }
        }

        /// <summary>
        /// Reads fall back to Blank when "Mood" is unset; writing the property lets its change
        /// handler show the expression.
        /// </summary>
        public Mood Mood {
            get { return GlobalProperties.Get("Mood", Mood.Blank); }
            set { _dbMoodState = value; ; GlobalProperties.Set("Mood", value); } }

        /// <summary>
        /// Defaults to Angry when "Motion" is unset; writing it reaches OnMotionChanged only after
        /// the game has loaded.
        /// </summary>
        public Motion Motion {
            get { return GlobalProperties.Get("Motion", Motion.Angry); }
            set { GlobalProperties.Set("Motion", value); }
        }
        protected override void OnAwake() {
            base.OnAwake();
            // The true argument includes evaluators on inactive children.
            _evaluators = new List<CharacterEvaluator>(GetComponentsInChildren<CharacterEvaluator>(true));
        }

        /// <summary>
        /// Is the character able to change it's expression when the current mood is the provided gradual version
        /// To grab an example of a graudal version of a mood, see Character.GetGradualMoodOfCurrentState();
        /// </summary>

        public static bool CanChangeExpressionToGradualBuff { get; private set; }
        /// <summary>
        /// Does nothing until the service manager has loaded. Once more than
        /// _live2DAutoUpdatePeriod seconds have built up, blocked expressions clear
        /// CanChangeExpressionToGradualBuff and return without resetting the counter, so the check
        /// repeats next frame. Otherwise the flag is set and the graded mood of the current state
        /// is written straight into "Mood".
        /// </summary>
        private void Update()
        {
            if( Singleton<ServiceManager>.Instance.IsLoaded == false)
            {
                return;
            }
            _counter += Time.deltaTime;

            if (_counter > _live2DAutoUpdatePeriod)
            {
                if (AreCharacterExpressionsAvailable() == false)
                {
                    CanChangeExpressionToGradualBuff = false;
                    return;
                }
                CanChangeExpressionToGradualBuff = true;

                Mood gradualMood = GetGradualMoodOfCurrentState();

                _counter = 0;

                GlobalProperties.Set("Mood", gradualMood);
            }
        }

        /// <summary>
        /// Get the current graduated mood of the current state.
        /// </summary>
        /// <returns>Current graduated mood of the current state</returns>
        public Mood GetGradualMoodOfCurrentState()
        {
            CharacterState currentState = GetCurrentState();
            return GetGradualMoodOfState(currentState);
        }

        /// <summary>
        /// Get the current graduated mood of the source stateID state.
        /// </summary>
        /// <returns>Current graduated mood of the source state</returns>
        public Mood GetGradualMoodOfState( CharacterMode stateId )
        {
            CharacterState stateToGradeMood = GetState<CharacterState>(stateId);
            return GetGradualMoodOfState(stateToGradeMood);
        }

        /// <summary>
        /// Get the current graduated mood of the source state, using the strength of the state's evaluator.
        /// </summary>
        /// <returns>Current graduated mood of the source state</returns>
        public Mood GetGradualMoodOfState( CharacterState state )
        {
            float strength = state.Evaluator.GetStrength() * .1f;
            return GetGradualMood( state.CausesMood, strength );
        }
        /// <summary>
        /// Retrieves the current state.
        /// </summary>
        /// <returns>The state that the character is currently in.</returns>
        public CharacterState GetCurrentState()
        {
            return GetState<CharacterState>(CurrentStateID);
        }

        public bool AreCharacterExpressionsAvailable()
        {
            // Expressions are blocked while the interaction state is Sleeping, the mood is Drowsy,
            // or "Live2D/IsExpressionLocked" is true; unset properties count as Normal and
            // unlocked.
            return GlobalProperties.Get("ChildInteractionState", Model.InteractionState.Normal) != Model.InteractionState.Sleeping && Mood != Mood.Drowsy && GlobalProperties.Get("Live2D/IsExpressionLocked", false) == false;
        }

        public string[] MoodNames
        {
            get {
                if (_moodNames.IsNullOrEmpty())
                {
                    _moodNames = Enum.GetNames(typeof(Mood));
                }
                return _moodNames;
                }
        }

        /// <summary>
        /// Will get the graduated mood of a specific mood in the form of Low/Mid/Extreme, + source mood
        /// If the result of that conversion is not a valid expression name, it will return the source mood instead.
        /// </summary>
        public Mood GetGradualMood( Mood mood, float amount )
        {
            // A mood whose name is exactly one of the prefixes is returned unchanged. Otherwise
            // the grade follows the registered CharacterMoodMatrix's EmotionalStrength: Neutral
            // gives Blank, and Mild, Moderate and Strong prefix the name with Low, Mid and
            // Extreme. For example, Angry at Moderate becomes "MidAngry", returned if Mood defines
            // it and otherwise falling back to Angry.
            string moodName = Enum.GetName(typeof(Mood), mood);
            if (moodName.EqualsAny(GradualMoodPrefixes))
            {
                return mood;
            }

            StringBuilder gradedMood = new StringBuilder();
            CharacterMoodMatrix moodMatrix = Game.Find<CharacterMoodMatrix>();

            switch (moodMatrix.EmotionalStrength)
            {
                case CharacterMoodMatrix.CharacterEmotionStrength.Neutral:
                    return Mood.Blank;
                case CharacterMoodMatrix.CharacterEmotionStrength.Mild:
                    gradedMood.Append(GradualMoodPrefixes[(int)MoodGrading.Low]);
                    gradedMood.Append(moodName);
                    break;
                case CharacterMoodMatrix.CharacterEmotionStrength.Moderate:
                    gradedMood.Append(GradualMoodPrefixes[(int)MoodGrading.Mid]);
                    gradedMood.Append(moodName);
                    break;
                case CharacterMoodMatrix.CharacterEmotionStrength.Strong:
                    gradedMood.Append(GradualMoodPrefixes[(int)MoodGrading.Extreme]);
                    gradedMood.Append(moodName);
                    break;
            }

            string graded = gradedMood.ToString();
            if (graded.EqualsAny(MoodNames) == false)
                return mood;

            return (Mood)Enum.Parse(typeof(Mood), graded, true);
        }

        public void ResetAutoExpressionUpdateCounter()
        {
            _counter = 0;
        }

        /// <summary>
        /// Forwards canvas messages to the current state, which must implement Partner.ICharacter
        /// or the cast throws.
        /// </summary>
        public void OnMessage(CanvasGroupMessage type)
        {
            ((Partner.ICharacter)Current).OnMessage(type);
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register<Character>(this);
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnGameLoaded()
        {
            // Change handlers exist only from game load on, so Mood or Motion set earlier do not
            // reach the model.
            GlobalProperties.Register("Mood", OnMoodChanged);
            GlobalProperties.Register("Motion", OnMotionChanged);
            base.OnGameLoaded();
        }

        protected override void OnReset()
        {
            base.OnReset();
            _moodMatrix = GetComponentInChildren<CharacterMoodMatrix>();
        }

        void OnMotionChanged(GameProperty motionProperty)
        {
            Motion motion = motionProperty.Get<Motion>();
            // The motion's audio event is played by its enum name before the animation starts.
            FabricAudioController audioController = Audio.AudioManager.GetController<FabricAudioController>();
            audioController.PlayMotionEvent(motion.ToString());
            TriggerMotion(motion);
        }

        /// <summary>
        /// Begin Animations
        /// </summary>
        void TriggerMotion(Motion motion)
        {
            string motionName = motion.ToString().AddCharacterBeforeCamel('_').ToUpperInvariant();
            Live2D.SetModelMotion(motionName, 3);
        }

        void OnMoodChanged(GameProperty moodProperty)
        {
            Mood mood = moodProperty.Get<Mood>();
            TriggerExpression(mood);
        }

        void TriggerExpression(Mood mood)
        {
            string fileNameExpression = Live2DUtil.ExpressionEnumToExpressionFile(mood);
            // Restarting the timer keeps a directly set mood on screen for a full period before
            // Update replaces it with the graded mood.
            ResetAutoExpressionUpdateCounter();
            Live2D.SetModelExpression(fileNameExpression, -1);
        }

        /// <summary>
        /// Seconds between automatic updates of the Live2D model to the gradual mood of the current state.
        /// </summary>
        [Range(0, 5)]
        [SerializeField] float _live2DAutoUpdatePeriod = 3;

        /// <summary>
        /// The hash is the current mode's numeric value, so it changes on every state transition
        /// and two characters in the same mode hash alike.
        /// </summary>
        public override int GetHashCode() {
            return (int)CurrentStateID;
        }


        /// <summary>
        /// Body touches are accepted but ignored here.
        /// </summary>
        public void OnBodyTouched(Partner.BodyPart bodyLocation, Partner.BodyInputType inputEventType) { }
    }
}
