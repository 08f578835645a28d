/*
 * Goal command that blends a Light's color to a target color over a time span, as a coroutine on
 * the given ManagedBehaviour, then dispatches GoalCompleted with the class name on that
 * behaviour's GameObject.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using PRIBEVAN.Events;

namespace PRIBEVAN.Commands
{
    public class FadeLightColorCommand : AbstractGoalCommand
    {
        private Light _targetLight;
        private Color _color;
        private float _time;
        private ManagedBehaviour _behaviour;

        public FadeLightColorCommand(ManagedBehaviour behaviour, Light targetLight, Color color, float time = 0.0f) : base()
        {
            _targetLight = targetLight;
            _color = color;
            _time = time;
            _behaviour = behaviour;
        }

        public IEnumerator FadeColorOverTime()
        {
            var _endOfFrame = new WaitForEndOfFrame();
            var _prevColor = _targetLight.color;
            var _totalTime = _time;

            // The body runs at least once, so with time 0 the color is set directly, one frame
            // passes and completion follows. Example: time 2 with 0.5 s elapsed gives a Lerp
            // weight of 0.25.
            do
            {
                _time -= Time.deltaTime;
                if (_totalTime > 0.0f)
                {
                    _targetLight.color = Color.Lerp(_prevColor, this._color, (_totalTime - _time) / _totalTime);
                }
                else
                {
                    _targetLight.color = this._color;
                }

                yield return _endOfFrame;
            }
            while (_time > 0);

            MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_behaviour.gameObject, new object[] { GetType().Name });
            // _time is counted down in place, so it is restored here to let the command run again
            // with the same duration.
            _time = _totalTime;
        }

        protected override void RunInternal()
        {
            _behaviour.StartCoroutine(FadeColorOverTime());
        }
    }
}
