/*
 * Flies a picked-up item toward an on-screen button after playing a start sound. The item moves to
 * AnimationTargetMiddle while scaling, then shrinks to zero while moving to AnimationTargetButton,
 * and each phase takes one second. Killing the sequence puts the item back at its stored position
 * and scale, calls the finish callback and clears _fullSequence.
 */
using DG.Tweening;
using PRIBEVAN;
using UnityEngine;
using Audio;

namespace Lantaro.MyChild
{
    public class TweenPickUpItem : AbstractTween
    {
        [Audio.AudioEvent]
        [SerializeField]
        private string _audioEventOnStart = "SFX/GUI_Item_Move_To_Inventory";

        [SerializeField] public Transform bakeTarget;

        private Vector3 _storedBakeTargetPos;
        private Vector3 _storedBakeTargetScale;

        protected override void StoreTweenObjectValues()
        {
            _storedBakeTargetPos = bakeTarget.transform.position;
            _storedBakeTargetScale = bakeTarget.transform.localScale;
        }

        protected override void ResetTweenObjectValues()
        {
            bakeTarget.transform.position = _storedBakeTargetPos;
            bakeTarget.transform.localScale = _storedBakeTargetScale;
        }

        public override void RunTween(System.Action tweenFinishedCallback)
        {
            PrepareTween();

            var animationTargetMiddle = Game.Find<TweenTarget>("AnimationTargetMiddle");
            var animationTargetButton = Game.Find<TweenTarget>("AnimationTargetButton");

            // Both scene targets are needed for the path; if either is missing, the callback fires
            // immediately and no sound or tween starts.
            if (animationTargetMiddle == null || animationTargetButton == null)
            {
                Log.Warn("Tween", "TweenPickUpItem was unable to find \"AnimationTargetMiddle\" or \"AnimationTargetButton\", bailing out gracefully");
                tweenFinishedCallback();
                return;
            }

            // Local scale is driven toward the world scale: with a parent scale of 2 and a local
            // scale of 1, the item grows to 2 during the first second.
            Tweener shrinkStart = bakeTarget.DOScale(bakeTarget.transform.lossyScale, 1);

            Tweener moveToMiddle = bakeTarget.DOMove(animationTargetMiddle.transform.position, 1);
            Tweener shrinkMiddle = bakeTarget.DOScale(Vector3.zero, 1);

            Tweener moveToButton = bakeTarget.DOMove(animationTargetButton.transform.position, 1);

            // The sound plays as soon as the tweens are built, before the sequence runs.
            Audio.AudioManager.Controller.PlayAudioEvent(_audioEventOnStart);
            _fullSequence = DOTween.Sequence();

            _fullSequence
                .Append(shrinkStart)
                .Join(moveToMiddle)
                .Append(shrinkMiddle)
                .Join(moveToButton)
                .OnKill(() =>
                {
                    ResetTweenObjectValues();
                    tweenFinishedCallback();

                    _fullSequence = null;
                });
        }
    }
}
