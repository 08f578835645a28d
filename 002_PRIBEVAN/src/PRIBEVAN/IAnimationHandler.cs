using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// Animation has completed. Did not receive an exit event so did not play fully - even though the animation has finished.
    /// </summary>
    public interface IAnimationCompleted : IEventSystemHandler
    {
        /// <summary>
        /// Fires when the animation ends without an exit event, so it may not have played fully.
        /// </summary>
        void AnimationCompleted( Animator animator, AnimatorStateInfo animationInfo );
    }

    /// <summary>
    /// On animation word/event.
    /// </summary>
    public interface IAnimationKeyframe : IEventSystemHandler
    {
        /// <summary>
        /// Receives the string payload of an animation event placed on a keyframe.
        /// </summary>
        void AnimationKeyframe( string keyframeEvent );
    }

    /// <summary>
    /// On animation enter event.
    /// </summary>
    public interface IAnimationStarted : IEventSystemHandler
    {
        /// <summary>
        /// Fires when an animation state is entered.
        /// </summary>
        void AnimationStarted( Animator animator, AnimatorStateInfo animationInfo );
    }

    /// <summary>
    /// Default events for on animation entering / exiting states.
    /// </summary>
    public interface IAnimationState : IEventSystemHandler
    {
        /// <summary>
        /// On animation enter state.
        /// </summary>
        /// <param name="name"></param>
        void OnAnimationStart( string name, Animator animator );

        /// <summary>
        /// On animation state exit.
        /// </summary>
        /// <param name="name"></param>
        void OnAnimationFinish( string name, Animator animator );
    }
}
