using PRIBEVAN.Anims;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace PRIBEVAN
{
    /// <summary>
    /// Just a component that responds to animation events as configured
    /// in the inspector.
    /// </summary>
    public class AnimationEventHandler : MonoBehaviour, IAnimationStarted, IAnimationCompleted, ITargetComponent
    {
        /// <summary>
        /// The name of the animation state that is being waited on
        /// </summary>
        [FormerlySerializedAs("_animationState")]
        [SerializeField]
        private string _stateName;

        /// <summary>
        /// Event Animation event type for any animation starting (AnimatorStateInfo is filled correctly)
        /// </summary>
        [FormerlySerializedAs("_onStarted")]
        [SerializeField]
        public AnimationEvent OnAnyStarted;

        /// <summary>
        /// The on named animation started event.
        /// </summary>
        [SerializeField]
        public NamedAnimationEvent OnStarted;

        /// <summary>
        /// Event Animation event type for any animation completing (AnimatorStateInfo is filled correctly)
        /// </summary>
        [FormerlySerializedAs("_onCompleted")]
        [SerializeField]
        public AnimationEvent OnAnyCompleted;

        /// <summary>
        /// The on named animation completed event.
        /// </summary>
        [SerializeField]
        public NamedAnimationEvent OnCompleted;

        /// <summary>
        /// The target component that will receive the requets.
        /// </summary>
        [SerializeField]
        private Behaviour _target;

        /// <summary>
        /// Gets or sets the animation state that being listened to q.v. Animator.
        /// </summary>
        /// <value>The animation state.</value>
        public string AnimationState
        {
            get => _stateName;
            set
            {
                // Empty names are rejected and logged, so the previous state name is kept.
                if (string.IsNullOrEmpty(value))
                {
                    Log.Error("Anim", "Animation state as null. Can't listen to animation events without the name", gameObject);
                    return;
                }

                _stateName = value;
            }
        }
        
        /// <inheritdoc />
        public void AnimationStarted(Animator animator, AnimatorStateInfo animationInfo)
        {
            // The "any" event fires for every start before the name filter, and even when no state
            // name is set.
            OnAnyStarted.Invoke(animator, animationInfo);
            // The named event and hook fire only when the configured state name matches, and
            // IsName accepts a layer-qualified name.
            if (string.IsNullOrEmpty(_stateName) ||
                !animationInfo.IsName(_stateName))
            {
                return;
            }

            OnAnimationStarted();
            OnStarted.Invoke(_stateName);
        }

        /// <summary>
        /// Called after the animation state name animation started
        /// </summary>
        protected virtual void OnAnimationStarted()
        {
        }

        /// <inheritdoc />
        public void AnimationCompleted(Animator animator, AnimatorStateInfo animationInfo)
        {
            // As with starts, OnAnyCompleted fires for every completion regardless of the filter.
            OnAnyCompleted.Invoke(animator, animationInfo);
            if (string.IsNullOrEmpty(_stateName) ||
                !animationInfo.IsName(_stateName))
            {
                return;
            }

            // The virtual hook runs before the inspector event is invoked.
            OnAnimationCompleted();
            OnCompleted.Invoke(_stateName);
        }

        /// <summary>
        /// Called after the animation state name animation completed
        /// </summary>
        protected virtual void OnAnimationCompleted()
        {
        }

        /// <inheritdoc />
        public Behaviour TargetComponent => _target;

        /// <summary>
        /// Unity Event that sends Animator and Animator state information
        /// see http://docs.unity3d.com/ScriptReference/Animator.html
        /// </summary>
        [System.Serializable]
        public class AnimationEvent : UnityEvent<Animator, AnimatorStateInfo>
        {
        }

        /// <summary>
        /// Unity Event that sends a string name of the animation started/completing, without the animation type e.g. 'Spawning'
        /// </summary>
        [System.Serializable]
        public class NamedAnimationEvent : UnityEvent<string>
        {
        }
    }
}
