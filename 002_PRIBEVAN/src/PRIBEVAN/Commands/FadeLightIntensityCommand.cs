/*
 * Goal command that blends a Light's intensity to a target value over a time span, as a coroutine
 * on the given ManagedBehaviour, then dispatches GoalCompleted with the class name on that
 * behaviour's GameObject.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using PRIBEVAN.Events;

namespace PRIBEVAN.Commands
{
    public class FadeLightIntensityCommand : AbstractGoalCommand
    {
        private Light _targetLight;
        private float _intensity;
        private float _time;
        private ManagedBehaviour _behaviour;

        public FadeLightIntensityCommand(ManagedBehaviour behaviour, Light targetLight, float intensity, float time = 0.0f) : base()
        {
            _targetLight = targetLight;
            _intensity = intensity;
            _time = time;
            _behaviour = behaviour;
        }

        public IEnumerator FadeIntensityOverTime()
        {
            var _endOfFrame = new WaitForEndOfFrame();
            var _prevLightIntensity = _targetLight.intensity;
            var _totalTime = _time;

            // Example: from 1 to 3 over 2 s, after 0.5 s the weight is 0.25 and the intensity 1.5.
            // Mathf.Lerp clamps the weight to 0..1, so the last frame's overshoot still lands on
            // the target.
            do
            {
                _time -= Time.deltaTime;
                if (_totalTime > 0.0f)
                {
                    _targetLight.intensity = Mathf.Lerp(_prevLightIntensity, _intensity, (_totalTime - _time) / _totalTime);
                }
                else
                {
                    _targetLight.intensity = _intensity;
                }

                yield return _endOfFrame;
            }
            while (_time > 0);

            MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_behaviour.gameObject, new object[] { GetType().Name });
            // _time was counted down in place, so it is restored to let the command run again with
            // the same duration.
            _time = _totalTime;
        }

        protected override void RunInternal()
        {
            _behaviour.StartCoroutine(FadeIntensityOverTime());
        }
    }
}
