using PRIBEVAN.Anims;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// General handler to execute behaviour when an animation plays
    /// </summary>
    public class AnimationHandler : AbstractHandler, IAnimationStarted, IAnimationCompleted
    {
        /// <summary>
        /// The animation state name q.v. Animator
        /// </summary>
        [Tooltip("This is the animation state which includes layers e.g. 'Interaction.Grab'")]
        [SerializeField]
        private string _animation;
        
        /// <summary>
        /// Filter completions by full path hash
        /// </summary>
        [SerializeField]
        private int _fullPathHash;

        /// <summary>
        /// The event type we are listening for - started or completed
        /// </summary>
        [SerializeField]
        private AnimEventType _eventType;

        /// <summary>
        /// Gets or sets the animation to listen to. Does not set handlers to unsubscribe or 
        /// subscribe to a new animation.
        /// </summary>
        public string Animation
        {
            get => _animation;
            set
            {
                // An empty or null name is refused and logged, and the previous value is kept.
                // Setting this does not resubscribe any listeners.
                if (string.IsNullOrEmpty(value))
                {
                    Log.Error("Anim", "Animation state as null. Can't listen to animation events without the name", gameObject);
                    return;
                }

                _animation = value;
            }
        }
        
        /// <inheritdoc />
        public void AnimationStarted(Animator animator, AnimatorStateInfo animationInfo)
        {
            // Three conditions must hold before anything runs: the handler is configured for
            // Started, a name is set, and the state matches it, including any layer prefix such as
            // 'Interaction.Grab'.
            if (_eventType != AnimEventType.Started ||
                string.IsNullOrEmpty(_animation) ||
                !animationInfo.IsName(_animation))
            {
                return;
            }

            // The override hook runs before Run, so a derived class can prepare state that Run
            // will use.
            OnAnimationStarted();
            Run();
        }

        /// <summary>
        /// Called after the animation starts
        /// </summary>
        protected virtual void OnAnimationStarted()
        {
        }

        /// <inheritdoc />
        public void AnimationCompleted(Animator animator, AnimatorStateInfo animationInfo)
        {
            if (_eventType != AnimEventType.Completed)
            {
                return;
            }

            // When _animation is empty, the name and hash filters are skipped and Run fires on any completion.
            if (!string.IsNullOrEmpty(_animation))
            {
                if (_eventType != AnimEventType.Completed ||
                    string.IsNullOrEmpty(_animation) ||
                    !animationInfo.IsName(_animation))
                {
                    return;
                }

                // A zero hash means no hash filter. A nonzero hash must match fullPathHash as well
                // as the name.
                if (_fullPathHash != 0)
                {
                    if (_eventType != AnimEventType.Completed ||
                        string.IsNullOrEmpty(_animation) ||
                        animationInfo.fullPathHash != _fullPathHash)
                    {
                        return;
                    }
                }
            }

            // The hook runs first, then Run, which is the same order as for a start.
            OnAnimationCompleted();
            Run();
        }

        /// <summary>
        /// Called after the animation completes
        /// </summary>
        protected virtual void OnAnimationCompleted()
        {
        }
    }
}
