/*
 * Bobs a target by punching its position, an oscillation around where it started, and puts it back
 * at the cached start when the tween is killed. RunTween builds the punch tween, hooks the reset
 * and the finish callback to its kill, then raises OnTweenStarted. IsPlaying reports on the most
 * recently built tween.
 */
using DG.Tweening;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class TweenDuckBobbing : AbstractTween
    {
        [SerializeField] private Transform target;
        [SerializeField] private Vector3 direction;
        [SerializeField] private float duration;
        [SerializeField] private int vibrato;
        [SerializeField, Range(0f, 1f)] private float elasticity;
        [SerializeField] private bool snapping;

        public UnityEvent OnTweenStarted;

        private Vector3 _cachedStartPos;
        private Tweener tweener;

        [ContextMenu("Run tween")]
        public override void RunTween(System.Action tweenFinishedCallback)
        {
            PrepareTween();

            // The reset runs before the callback, so whoever is notified sees the target back at
            // its start position.
            tweener = target.DOPunchPosition(direction, duration, vibrato, elasticity, snapping)
                .OnKill(() =>
                {
                    ResetTweenObjectValues();
                    tweenFinishedCallback();
                });

            OnTweenStarted.Invoke();
        }

        protected override void StoreTweenObjectValues()
        {
            _cachedStartPos = target.transform.position;
        }

        protected override void ResetTweenObjectValues()
        {
            target.transform.position = _cachedStartPos;
        }

        public bool IsPlaying()
        {
            // Null until RunTween has run once, so IsPlaying is false before then.
            if (tweener == null)
            {
                return false;
            }

            return tweener.IsPlaying();
        }
    }
}
