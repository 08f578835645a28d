/*
 * Animates a garbage object into a bin in two one-second phases and restores its position and
 * scale afterwards. In phase one it moves to the scene's AnimationTargetMiddle while scaling. In
 * phase two it shrinks to zero while moving to _animationTarget. Killing the sequence resets the
 * object, calls the finish callback and clears _fullSequence.
 */
using DG.Tweening;
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class TweenGetGarbage : AbstractTween
    {
        [SerializeField] public Transform garbageTarget;

        [SerializeField] private Transform _animationTarget;

        private Vector3 _storedGarbageTargetPos;
        private Vector3 _storedGarbageTargetScale;

        protected override void StoreTweenObjectValues()
        {
            _storedGarbageTargetPos = garbageTarget.transform.position;
            _storedGarbageTargetScale = garbageTarget.transform.localScale;
        }

        protected override void ResetTweenObjectValues()
        {
            garbageTarget.transform.position = _storedGarbageTargetPos;
            garbageTarget.transform.localScale = _storedGarbageTargetScale;
        }

        public override void RunTween(System.Action tweenFinishedCallback)
        {
            PrepareTween();

            var animationTargetMiddle = Game.Find<TweenTarget>("AnimationTargetMiddle");
            // Without the middle target there is no path, so the callback is called at once and
            // nothing is animated.
            if (animationTargetMiddle == null)
            {
                Log.Warn("Tween", "TweenGetGarbage was unable to find \"AnimationTargetMiddle\", bailing out gracefully");
                tweenFinishedCallback();
                return;
            }
            
            // DOScale sets localScale, so aiming at lossyScale resizes the object under a scaled
            // parent: a local scale of 1 under a parent of 0.5 becomes 0.5.
            Tweener shrinkStart = garbageTarget.DOScale(garbageTarget.transform.lossyScale, 1);

            Tweener moveToMiddle = garbageTarget.DOMove(animationTargetMiddle.transform.position, 1);
            Tweener shrinkMiddle = garbageTarget.DOScale(Vector3.zero, 1);

            Tweener moveToBin = garbageTarget.DOMove(_animationTarget.position, 1);

            _fullSequence = DOTween.Sequence();

            _fullSequence
                .Append(shrinkStart)
                .Join(moveToMiddle)
                .Append(shrinkMiddle)
                .Join(moveToBin)
                .OnKill(() =>
                {
                    ResetTweenObjectValues();
                    tweenFinishedCallback();

                    _fullSequence = null;
                });
        }
    }
}
