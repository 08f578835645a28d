/*
 * Punches a target's position with DOTween and puts it back afterwards. The start position is
 * cached at start when _storeCachedStartPosOnStart is set, or whenever the base tween calls
 * StoreTweenObjectValues. Killing the punch tween, on completion or through ForceKill, restores
 * the cached position and then runs the finish callback.
 */
using System;
using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild.Inventory;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild {
    public class TweenPiggyBank : AbstractTween {
        [SerializeField]
        private Transform target;
        [SerializeField]
        private Vector3 direction;
        [SerializeField]
        private float duration;
        [SerializeField]
        private int vibrato;
        [SerializeField, Range(0, 1)]
        private float elasticity;
        [SerializeField]
        private bool snapping;

        private bool hasCachedStartPos;
        private Vector3 cachedStartPos;

        private Tweener _punchTween;

        [SerializeField]
        private bool _storeCachedStartPosOnStart = false;
        protected override void OnStart() {
            // Caches before base.OnStart runs.
            if (_storeCachedStartPosOnStart) {
                StoreTweenObjectValues();
            }
            base.OnStart();
        }

        protected override void StoreTweenObjectValues() {
            cachedStartPos = target.transform.position;
        }

        public override void ForceKill() {
            // Only a tween that is still playing is killed; its OnKill then restores the position.
            if (_punchTween != null && _punchTween.IsPlaying()) {
                _punchTween.Kill();
            }
        }

        protected override void ResetTweenObjectValues() {
            target.transform.position = cachedStartPos;
        }

        [ContextMenu("Run tween")]
        public override void RunTween(Action tweenFinishedCallback) {
            // With DOTween's default auto-kill, OnKill also fires when the punch completes
            // normally, so the reset and callback run on every finish.
            _punchTween = target.DOPunchPosition(direction, duration, vibrato, elasticity, snapping)
                .OnKill(() => {                    
                    ResetTweenObjectValues();
                    tweenFinishedCallback();
                });
        }
    }
}
