/*
 * Tracks one animator state's playback in a bit mask and turns its progress into AnimationStarted
 * and AnimationCompleted messages. Entering the state stores the animator and state info and
 * resets the mask. Each update then routes to OnRun before the end point for the playback
 * direction, or to OnComplete at or past it. Leaving the state completes it if it never completed,
 * and every message goes out through DispatchEvent, whose serialized mode picks the receivers.
 */
using UnityEngine;
using PRIBEVAN.Events;

namespace PRIBEVAN.Anims
{
    public class DispatchAnimationEvents : StateMachineBehaviour
    {
        /// <summary>
        /// When set, each OnComplete call re-plays the stored state by its full path hash.
        /// </summary>
        [SerializeField] bool _holdOnComplete = false;
        /// <summary>
        /// When set, a second start and a second completion are dispatched around the first loop,
        /// and exit always runs OnComplete.
        /// </summary>
        [SerializeField] bool _fireAfterLoop = false;
        [SerializeField] DispatchAnimationEventMode _dispatchMode;


        public override string ToString()
        {
            return _progressMask.ToString();
        }

        AnimationProgressMask _progressMask;
        /// <summary>
        /// Captured on entry and passed with every message; later updates do not refresh it.
        /// </summary>
        AnimatorStateInfo _stateInfo;
        Animator _animator;
        int _layerIndex;

        public bool IsRunningForwards()
        {
            return AnimationDirection == 1f ? true : false;
        }

        public bool IsRunningBackwards()
        {
            return AnimationDirection == -1f ? true : false;
        }

        /// <summary>
        /// Mathf.Sign gives 1 for zero or positive speed and -1 for negative, so a paused animator
        /// counts as forward and speed -0.5 as backwards.
        /// </summary>
        public float AnimationDirection { get { return Mathf.Sign(_animator.speed); } }

        public bool IsCompleted()
        {
            return Has(AnimationProgressMask.Completed);
        }

        public bool IsRunning()
        {
            return Has(AnimationProgressMask.Running);
        }

        public bool Has(AnimationProgressMask progress)
        {
            // Started matches only while the mask equals Started exactly, that is before OnRun
            // adds Running; any other flag is tested as bits that must all be present.
            if (progress == AnimationProgressMask.Started)
            {
                return _progressMask == AnimationProgressMask.Started;
            }
            else
            {
                return (_progressMask & progress) == progress;
            }
        }

        /// <summary>
        /// Only the first call after entry dispatches AnimationStarted. A call after completion
        /// means time is back below the end point, and the first such call marks Looping.
        /// </summary>
        void OnRun()
        {
            if (!Has(AnimationProgressMask.Running))
            {
                _progressMask |= AnimationProgressMask.Running;
                DispatchEvent<AnimationStarted>();
            }

            if (Has(AnimationProgressMask.Completed))
            {
                if (!Has(AnimationProgressMask.Looping))
                {
                    _progressMask |= AnimationProgressMask.Looping;
                    if (_fireAfterLoop)
                    {
                        DispatchEvent<AnimationStarted>();
                    }
                }
            }
        }

        float _startPoint = 0f;
        float _endPoint = 1f;

        void DispatchEvent<TMessage>() where TMessage : class, IMessageDispatcher, new()
        {
            // setup
            switch (_dispatchMode)
            {
                // These two modes hand the animator and stored state info to the game object
                // extension methods and return before any target list is built.
                case DispatchAnimationEventMode.Broadcast:
                    _animator.gameObject.Broadcast<TMessage>(_animator, _stateInfo);
                    return;

                case DispatchAnimationEventMode.GameObject:
                    _animator.gameObject.Dispatch<TMessage>(_animator, _stateInfo);
                    return;
            }

            // construct target list
            System.Collections.Generic.IEnumerable<GameObject> targets = null;
            switch (_dispatchMode)
            {
                case DispatchAnimationEventMode.IncludeChildren:
                    targets = _animator.gameObject.GetSelfAndChildren(true, false);
                    break;

                // Both parent modes need the animator's object to have a parent; without one,
                // transform.parent is null and the access throws.
                case DispatchAnimationEventMode.ParentAndChildren:
                    targets = _animator.gameObject.transform.parent.gameObject.GetSelfAndChildren(true, false);
                    break;

                case DispatchAnimationEventMode.Parent:
                    targets = new GameObject[] { _animator.gameObject.transform.parent.gameObject };
                    break;
            }
            if (targets != null)
            {
                MessageManager.GetDispatcherStatic<TMessage>().Dispatch(targets, new object[] { _animator, _stateInfo });
            }

            return;
        }

        void CompleteAnimation()
        {
            _progressMask |= AnimationProgressMask.Completed;
            DispatchEvent<AnimationCompleted>();
        }

        /// <summary>
        /// On the first completion after Looping, Completed is cleared and Looped set, so the next
        /// call completes and dispatches AnimationCompleted again; Looped limits this to one pass
        /// per entry.
        /// </summary>
        void OnComplete()
        {
            if (!Has(AnimationProgressMask.Completed))
            {
                CompleteAnimation();
            }

            if (_holdOnComplete)
            {
                _animator.Play(_stateInfo.fullPathHash);
            }

            if (Has(AnimationProgressMask.Looping))
            {
                if (!Has(AnimationProgressMask.Looped))
                {
                    _progressMask |= AnimationProgressMask.Looped;
                    _progressMask &= ~AnimationProgressMask.Completed;
                    if (_fireAfterLoop)
                    {
                        DispatchEvent<AnimationCompleted>();
                    }
                }
            }
        }

        public override void OnStateEnter(Animator animator,
                                          AnimatorStateInfo stateInfo,
                                          int layerIndex)
        {
            this._animator = animator;
            this._stateInfo = stateInfo;
            this._layerIndex = layerIndex;

            this._progressMask = AnimationProgressMask.Started;
        }

        public override void OnStateExit(Animator animator,
                                         AnimatorStateInfo stateInfo,
                                         int layerIndex)
        {
            // A state left before reaching its end still dispatches AnimationCompleted once.
            if (!Has(AnimationProgressMask.Completed) || _fireAfterLoop)
            {
                OnComplete();
            }
        }

        public override void OnStateUpdate(Animator animator,
                                           AnimatorStateInfo stateInfo,
                                           int layerIndex)
        {
            // Backwards playback swaps the points. Speed -1 gives _endPoint 0, so completion
            // comes once normalizedTime falls to 0 or below.
            if (IsRunningForwards())
            {
                _startPoint = 0f;
                _endPoint = 1f;
            }
            else
            {
                _startPoint = 1f;
                _endPoint = 0f;
            }

            // Forward example: normalizedTime 0.4 is below 1 and runs OnRun; 1.02 reaches the end
            // and runs OnComplete on every frame it stays there.
            if (IsRunningForwards() ? stateInfo.normalizedTime < _endPoint : stateInfo.normalizedTime > _endPoint)
            {
                OnRun();
            }
            else
            {
                OnComplete();
            }
        }
    }
}
