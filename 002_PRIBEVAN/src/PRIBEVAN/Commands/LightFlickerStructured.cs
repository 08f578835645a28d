/*
 * Makes a Light flicker by switching its intensity between the two ends of a min..max range at
 * random intervals, as a coroutine on a supplied behaviour, then dispatches GoalCompleted with its
 * type name.
 */
using PRIBEVAN.Events;
using System.Collections;
using UnityEngine;

namespace PRIBEVAN.Commands
{
  public class LightFlickerStructured : AbstractGoalCommand
  {
    private Light _targetObject;
    private ManagedBehaviour _behaviour;
    private Vector2 _minMax;
    private float _time;
    private float _speed;

    public LightFlickerStructured(ManagedBehaviour behaviour, Light target, Vector2 minMax, float time, float speed) : base(null)
    {
      _targetObject = target;
      _behaviour = behaviour;
      _minMax = minMax;
      // A zero or negative time becomes infinite, so flickering never stops and no GoalCompleted
      // is sent.
      if (time <= 0)
      {
        _time = float.PositiveInfinity;
      }
      else
      {
        _time = time;
      }
      _speed = speed;
    }

    private IEnumerator FlickerRandom()
    {
      var _endOfFrame = new WaitForEndOfFrame();
      var _totalTime = _time;
      var _flickerTime = Random.Range(0, _speed);
      // The first intensity is random within the range, so the first switch almost always lands on
      // the minimum, after which it alternates between minimum and maximum.
      var _intensity = Random.Range(_minMax.x, _minMax.y);
      var _preValue = _targetObject.intensity;

      do
      {
        _flickerTime -= Time.deltaTime;
        if (_flickerTime < 0)
        {
          _flickerTime = Random.Range(0, _speed);
          if (_intensity == _minMax.x)
          {
            _intensity = _minMax.y;
          }
          else
          {
            _intensity = _minMax.x;
          }
        }
        _time -= Time.deltaTime;
        _targetObject.intensity = _intensity;

        yield return _endOfFrame;
      } while (_time > 0);
      _time = _totalTime;
      MessageManager.GetDispatcherStatic<GoalCompleted>().Dispatch(_behaviour.gameObject, this.GetType().Name);
    }

    protected override void RunInternal()
    {
      _behaviour.StartCoroutine(FlickerRandom());
    }
  }




}
