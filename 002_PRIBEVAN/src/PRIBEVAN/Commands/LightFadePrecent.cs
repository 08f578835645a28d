/*
 * Fades a Light's intensity over a set time toward a target fraction of a min..max range, running
 * as a coroutine on a supplied behaviour and dispatching GoalCompleted with the command's type
 * name when done.
 */
using PRIBEVAN.Events;
using System.Collections;
using UnityEngine;

namespace PRIBEVAN.Commands
{
  public class LightFadePrecent : AbstractGoalCommand
  {
    private Light _targetObject;
    private ManagedBehaviour _behaviour;
    private float _value;
    private float _time;
    private Vector2 _minMax;

    public LightFadePrecent(ManagedBehaviour behaviour, Light target, float value, float time, Vector2 minMax) : base(null)
    {
      _targetObject = target;
      _behaviour = behaviour;
      _value = value;
      _time = time;
      _minMax = minMax;
    }

    /// <summary>
    /// Runs once per frame until _time runs out; _time is counted down in place and restored
    /// afterwards so the command can run again with the same duration.
    /// </summary>
    private IEnumerator FadePercent()
    {
      var _endOfFrame = new WaitForEndOfFrame();
      var _totalTime = _time;
      var _preValue = _targetObject.intensity;

      do
      {
        _time -= Time.deltaTime;
        if (_totalTime > 0)
        {
          // Start fraction is current intensity's position within min..max, eased toward _value. Example:
          // intensity 2, range 0..4, _value 1 starts at 0.5 and reaches 1.
          _targetObject.intensity = Mathf.Lerp(_minMax.x, _minMax.y, (Mathf.InverseLerp(_minMax.x, _minMax.y, _preValue) + (_value - Mathf.InverseLerp(_minMax.x, _minMax.y, _preValue)) * ((_totalTime - _time) / _totalTime)));
        }
        else
        {
          // A zero or negative duration skips easing and sets the final intensity in the first
          // frame.
          _targetObject.intensity = Mathf.Lerp(_minMax.x, _minMax.y, _value);
        }

        yield return _endOfFrame;
      } while (_time > 0);
      _time = _totalTime;
      MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_behaviour.gameObject, this.GetType().Name);
    }

    protected override void RunInternal()
    {
      _behaviour.StartCoroutine(FadePercent());
    }
  }




}
