/*
 * Rotates an object's Euler angles from their starting values to a fixed target over a set time,
 * as a coroutine on the parent, then marks the goal complete and invokes the callback with its
 * type name and the object.
 */
using PRIBEVAN.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Serialization;

namespace PRIBEVAN
{
  public class MovementRotation : AbstractTriggerableGoalCommand
  {
    private Action<string, GameObject> _onCompleteCallback;
    private Vector3 _targetValue;
    private float _time;
    private bool _slerp;
    private bool _useCurve;
    private AnimationCurve _animCurve;

    public MovementRotation(GameObject originalGameObject, Vector3 targetValue, bool slerp, float time, bool useCurve, AnimationCurve animCurve, Action<string, GameObject> onCompleteCallback) : base(originalGameObject)
    {
      _onCompleteCallback = onCompleteCallback;
      _targetValue = targetValue;
      _time = time;
      _slerp = slerp;
      _useCurve = useCurve;
      _animCurve = animCurve;
    }

    private IEnumerator Movement(GameObject _target)
    {
      var endOfFrame = new WaitForEndOfFrame();
      var _origTime = _time;
      var _totalTime = _origTime;
      var _targetDestination = _targetValue;
      // The starting angles are read when the coroutine begins, in the 0..360 range Unity reports.
      var _originalValue = _target.transform.eulerAngles;
      do
      {
        _origTime -= Time.deltaTime;
        if (_totalTime > 0)
        {
          if (_slerp == false)
          {
            if (_useCurve)
            {
              // Blending is per component: going from 0 to 270 on one axis gives 135 at the
              // halfway point, not the shorter -90 path.
              _target.transform.eulerAngles = Vector3.Lerp(_originalValue, _targetDestination, _animCurve.Evaluate((_totalTime - _origTime) / _totalTime));
            }
            else
            {
              _target.transform.eulerAngles = Vector3.Lerp(_originalValue, _targetDestination, (_totalTime - _origTime) / _totalTime);
            }
          }
          else
          {
            // Spherical mode ignores the curve and applies Slerp to the Euler vector as a
            // direction with length.
            _target.transform.eulerAngles = Vector3.Slerp(_originalValue, _targetDestination, (_totalTime - _origTime) / _totalTime);
          }
        }
        else
        {
          // A zero or negative time sets the target angles in the first frame.
          _target.transform.eulerAngles = _targetDestination;
        }

        yield return endOfFrame;
      } while (_origTime > 0);
      _origTime = _totalTime;
      Complete();

      if (_onCompleteCallback != null)
      {
        _onCompleteCallback.Invoke(this.GetType().Name, _target);
      }
    }
    protected override void RunInternal()
    {
      parent.StartCoroutine(Movement(gameObject));
    }

  }
}
