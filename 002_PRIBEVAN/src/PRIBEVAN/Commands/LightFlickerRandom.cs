/*
 * Makes a Light flicker by holding a random intensity from a min..max range for a random interval,
 * as a coroutine on a supplied behaviour, then dispatches GoalCompleted with its type name.
 */
using PRIBEVAN.Events;
using System.Collections;
using UnityEngine;

namespace PRIBEVAN.Commands
{
  public class LightFlickerRandom : AbstractGoalCommand
  {
    private Light _targetObject;
    private ManagedBehaviour _behaviour;
    private Vector2 _minMax;
    private float _time;
    private float _speed;

    public LightFlickerRandom(ManagedBehaviour behaviour, Light target, Vector2 minMax, float time, float speed) : base(null)
    {
      _targetObject = target;
      _behaviour = behaviour;
      _minMax = minMax;
      // A zero or negative time becomes infinite, so the flicker never ends and GoalCompleted is
      // never sent.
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
      // Each hold lasts between 0 and _speed seconds; when it runs out, a new intensity and a new
      // hold length are drawn together.
      var _flickerTime = Random.Range(0, _speed);
      var _intensity = Random.Range(_minMax.x, _minMax.y);
      var _preValue = _targetObject.intensity;

      do
      {
        _flickerTime -= Time.deltaTime;
        if(_flickerTime < 0)
        {
          _flickerTime = Random.Range(0, _speed);
          _intensity = Random.Range(_minMax.x, _minMax.y);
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
