/*
 * Starts every tween in TweensToFire and raises PostTweenEvents each time one reports completion,
 * or at once when there are none.
 */
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine.Events;

namespace Lantaro.MyChild.Model
{
    public class TweenEventHandler : ManagedBehaviour
    {
        public List<AbstractTween> TweensToFire;
        public UnityEvent PostTweenEvents;

        public void Run()
        {
            if (TweensToFire.IsNullOrEmpty())
            {
                PostTweenEvents.Invoke();
                return;
            }

            foreach (AbstractTween tween in TweensToFire)
            {
                tween.RunTween(TweenCompletedCallback);
            }
        }

        /// <summary>
        /// Every started tween gets this callback, so PostTweenEvents fires once per completion:
        /// three tweens give three invocations.
        /// </summary>
        private void TweenCompletedCallback()
        {
            PostTweenEvents.Invoke();
        }
    }
}
