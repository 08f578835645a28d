/*
 * Base behaviour for one character mode. It registers itself with Game, reacts to touches on the
 * Live2D body and compares equal to its own StateID. OnBodyTouched sends each input kind to a
 * virtual handler: head drags play a ruffle motion and end with a ruffle event, and body clicks
 * pass through OnClicked to Tickle. Both paths can add a small Comfort amount, while the
 * TraumatizedForTickle flag or an away state turns touches into day events, prompts or activities
 * instead. Subclasses supply the mode's ID, mood and property names, and override handlers to
 * refuse or silence touches.
 */
using System;
using DG.Tweening;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lantaro.MyChild
{
    /// <summary>
    /// TCharacterMode must be a struct that is IConvertible and IFormattable, the shape of an enum;
    /// StateID is the value that Equals compares against.
    /// </summary>
    public abstract class CharacterState<TCharacterMode> 
        : ManagedBehaviour,
          ISimpleStateTransition<TCharacterMode>,
          ISimpleState<TCharacterMode>,
          Partner.ICharacter,
          IEquatable<TCharacterMode>
        where TCharacterMode : struct, IConvertible, IFormattable
    {
        /// <summary>
        /// Found in OnGameLoaded; while it is null, BodyIsVisible reports the body as visible.
        /// </summary>
        private Live2DRepositioner _live2DRepositioner;
        /// <summary>
        /// Added to the Comfort property by a head drag start (unless the child is sleeping) and by
        /// each body tickle, so three tickles add 0.15.
        /// </summary>
        public const float MicroIncrementOfComfortForTouchEvents = 0.05f;
        public const int MaxTickles = 3;
        private int _tickleCount;

        public abstract TCharacterMode StateID { get; }
        public abstract Mood CausesMood { get; }
        public abstract string PropertyName { get; }
        public abstract string PercentagePropertyName { get; }

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        protected override void OnGameLoaded()
        {
            // The game must define PropertyName; a missing property is only logged, and loading
            // continues.
            Log.ErrorIf("Property", !GlobalProperties.Contains(PropertyName), $"The property for the character state '{GetType()}' could not be found, name was: '{PropertyName}");

            base.OnGameLoaded();

            _live2DRepositioner = Game.Find<Live2DRepositioner>();
        }

        protected override void OnRegister()
        {
            base.OnRegister();

            // Registered under the generic base type rather than the concrete subclass.
            Game.Register<CharacterState<TCharacterMode>>(this);
        }

        public virtual void OnMessage(Partner.CanvasGroupMessage type)
        {
            Log.Error("Character", $"State '{StateID}' heard that canvas group messaged '{type}'");

            switch (type)
            {
                case Partner.CanvasGroupMessage.OnShow:
                    break;
                case Partner.CanvasGroupMessage.OnHide:
                    break;
            }
        }
        
        /// <summary>
        /// Routes input by kind.
        /// </summary>
        public virtual void OnBodyTouched(Partner.BodyPart bodyPart, Partner.BodyInputType bodyInputType)
        {
            switch (bodyInputType)
            {
                case Partner.BodyInputType.StartDrag:
                    // While TraumatizedForTickle is set, a drag start runs the WhenTickleNo day
                    // event if today has one, and OnStartDrag is skipped.
                    if (GlobalProperties.Get<bool>("TraumatizedForTickle"))
                    {
                        if (GameManager.Instance.TryFindDayEvent("WhenTickleNo", out var dayEventName))
                            GameEventService.Fire(dayEventName, this);
                        break;
                    }

                    OnStartDrag(bodyPart);
                    break;
                // Drags always pass through; the base OnDrag does nothing.
                case Partner.BodyInputType.Drag:
                    OnDrag(bodyPart);
                    break;
                case Partner.BodyInputType.EndDrag:
                    // A drag refused at its start does not end in a ruffle.
                    if (GlobalProperties.Get<bool>("TraumatizedForTickle"))
                        break;

                    OnEndDrag(bodyPart);
                    break;
                case Partner.BodyInputType.Click:
                    OnClicked(bodyPart);
                    break;
            }
        }

        protected virtual void OnStartDrag(Partner.BodyPart bodyPart)
        {
            if (bodyPart != Partner.BodyPart.Head)
                return;

            const string motionName = "Ruffle";

            // A missing Ruffle mapping or a missing Live2D controller ends the handler before any
            // motion plays or any Comfort is added.
            if (!Live2DDictionaryMapping.Live2DMotionDictionary.ContainsKey(motionName))
            {
                Log.Error("Live2D", "Motion did not exist in the Motion list: '" + motionName + "'");
                return;
            }

            var live2Dcontroller =  Singleton<Live2DManager>.Instance == null ? null : Singleton<Live2DManager>.Instance.Live2DController;
            var randomMotionName = Live2DDictionaryMapping.Live2DMotionDictionary[motionName];
            
            if (live2Dcontroller == null)
                return;

            live2Dcontroller.StartRandomMotion(randomMotionName, 3);

            // Comfort rises only after the motion has started, and never while
            // ChildInteractionState is Sleeping; when unset, that state reads as Normal.
            if (GlobalProperties.Get("ChildInteractionState", 
                    Model.InteractionState.Normal) != Model.InteractionState.Sleeping)
            {
                GlobalProperties.Add("Comfort", 
                    MicroIncrementOfComfortForTouchEvents);
            }
        }

        protected virtual void OnDrag(Partner.BodyPart bodyPart) {}

        protected virtual void OnEndDrag(Partner.BodyPart bodyPart)
        {
            // Only a head drag that reaches EndDrag fires the ruffle event; traumatized drags are
            // filtered out earlier, in OnBodyTouched.
            if (bodyPart == Partner.BodyPart.Head)
                GameEventService.Fire(GlobalEventConstants.LIVE2D_RUFFLEHAIR, this);
        }

        /// <summary>
        /// Reached from OnClicked once its checks pass; only body clicks tickle.
        /// </summary>
        protected virtual void Tickle(Partner.BodyPart bodyPart)
        {
            if (bodyPart != Partner.BodyPart.Body) 
                return;

            const string motionName = "Tickle";
            // Unlike the ruffle path, a missing Tickle mapping is only logged, and the tickle
            // still goes ahead.
            Log.ErrorIf("Live2D", !Live2DDictionaryMapping.Live2DMotionDictionary.ContainsKey(motionName), "Motion did not exist in the Motion list: '" + motionName + "'");
            
            // Comfort is added before the controller check, so it rises even when no Live2D
            // controller exists.
            GlobalProperties.Add("Comfort", MicroIncrementOfComfortForTouchEvents);
            
            var live2Dcontroller = Singleton<Live2DManager>.Instance == null ? null : Singleton<Live2DManager>.Instance.Live2DController;
			// The motion name is built from the constant itself, in upper-invariant form, instead
			// of being looked up in Live2DMotionDictionary.
			var randomMotionName = StringExtensions.AddCharacterBeforeCamel(motionName, '_').ToUpperInvariant();
            
            if (live2Dcontroller != null)
            {
                live2Dcontroller.StartRandomMotion(randomMotionName, 3);
                GameEventService.Fire(GlobalEventConstants.LIVE2D_TICKLE, this);
                var audioController = Audio.AudioManager.GetController<Fabric.FabricAudioController>();
                audioController.PlayMotionEvent(motionName);
            }
			
			// The Tickled prompt is tried whether or not a motion played.
			Singleton<GameManager>.Instance.TryRunPrompt("Tickled");
        }
        
        protected virtual void OnClicked(Partner.BodyPart bodyPart)
        {
            // The away state decides the response; when unset, it reads as Available.
            Model.AwayState awayState = GlobalProperties.Get("ChildAwayState", Model.AwayState.Available);

            // The OnBedStudy hit area responds only while the child is in that away state; in any
            // other state, clicks on it are dropped.
            if (bodyPart == Partner.BodyPart.OnBedStudy && awayState != Model.AwayState.OnBedStudy)
                return;

            if (awayState == Model.AwayState.OnBedStudy)
            {
                Singleton<GameManager>.Instance.TryRunPrompt("StudyingInBedroom");
                Singleton<ActivityService>.Instance.RunActivity("TapBoy");
            }
            else if (awayState == Model.AwayState.OnBedDrawing)
            {
                Singleton<GameManager>.Instance.TryRunPrompt("DrawingInBedroom");
                Singleton<ActivityService>.Instance.RunActivity("TapBoy");
            }
            else if (awayState == Model.AwayState.TiedToTree)
            {
                Singleton<GameManager>.Instance.TryRunPrompt("TiedToTree");
                Singleton<ActivityService>.Instance.RunActivity("TapBoy");
            }
            else if (awayState == Model.AwayState.Ill)
            {
                Singleton<GameManager>.Instance.TryRunPrompt("SickInBed");
                Singleton<ActivityService>.Instance.RunActivity("TapBoy");
            }
            else if (awayState == Model.AwayState.InBed)
            {
                // InBed runs the activity without any prompt.
                Singleton<ActivityService>.Instance.RunActivity("TapBoy");
            }
            else
            {
                // Available and any other away state fall through to here: a click is dropped
                // while motions are queued or while the child is sleeping.
                if (Live2DController.AreMotionsQueued)
                    return; 

                if (GlobalProperties.Get("ChildInteractionState",
                        Model.InteractionState.Normal) == Model.InteractionState.Sleeping)
                    return;
                
                // A traumatized click behaves like a refused drag start: the WhenTickleNo day
                // event fires if one is found, and no tickle follows.
                if (GlobalProperties.Get<bool>("TraumatizedForTickle"))
                {
                    if (GameManager.Instance.TryFindDayEvent("WhenTickleNo", out var dayEventName))
                        GameEventService.Fire(dayEventName, this);

                    return;
                }

                // When the current panel hides the body, clicks never tickle.
                if (BodyIsVisible())
                    Tickle(bodyPart);
            }
        }

        protected virtual bool BodyIsVisible()
        {
            if (_live2DRepositioner != null && _live2DRepositioner.CurrentLive2DPanel != null)
                return _live2DRepositioner.CurrentLive2DPanel.ShowBody;

            return true;
        }

        #region ISimpleState<TCharacterMode> implementation
        /// <summary>
        /// These empty hooks let subclasses override only the transition steps they need, as
        /// HappyState and SadState do with Entered.
        /// </summary>
        public virtual void Enter(ISimpleState<TCharacterMode> last) {}
        public virtual void Exit(ISimpleState<TCharacterMode> next) {}
        public virtual void Entered() {}
        public virtual void UpdateState() {}
        public virtual void Exited() {}
        #endregion

#region IEquatable<TCharacterMode> implementation

        public virtual bool Equals(TCharacterMode other)
        {
            // Compares the two mode values, so a state equals the mode it represents.
            return other.Equals(StateID);
        }

#endregion
    }
}
