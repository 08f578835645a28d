/*
 * Moves an object's position and Euler rotation together from their starting values to fixed
 * targets over a set time, running as a coroutine on the parent. Linear mode can ease both by an
 * animation curve; spherical mode always uses linear timing, with Slerp applied to the Euler
 * vector for rotation. When done, it marks the goal complete and invokes the callback with its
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
  public class MovementPositionAndRotation : AbstractTriggerableGoalCommand
  {
    private Action<string, GameObject> _onCompleteCallback;
    private Vector3 _targetRotationValue;
    private Vector3 _targetPositionValue;
    private float _time;
    private bool _slerp;
    private bool _useCurve;
    private AnimationCurve _animCurve;

    public MovementPositionAndRotation(GameObject originalGameObject, Vector3 targetPositionValue, Vector3 targetRotationValue, bool slerp, float time, bool useCurve, AnimationCurve animCurve, Action<string, GameObject> onCompleteCallback) : base(originalGameObject)
    {
      _onCompleteCallback = onCompleteCallback;
      _targetRotationValue = targetRotationValue;
      _targetPositionValue = targetPositionValue;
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
      var _targetRotationDestination = _targetRotationValue;
      // Start values are read when the coroutine begins, so each run blends from the object's pose
      // at that moment.
      var _originalRotationValue = _target.transform.eulerAngles;

      var _targetPositionDestination = _targetPositionValue;
      var _originalPositionValue = _target.transform.position;

      do
      {
        _origTime -= Time.deltaTime;
        if (_totalTime > 0)
        {
          if (_slerp == false)
          {
            if (_useCurve)
            {
              _target.transform.position = Vector3.Lerp(_originalPositionValue, _targetPositionDestination, _animCurve.Evaluate((_totalTime - _origTime) / _totalTime));
              // Euler angles blend per component, so 350 to 10 degrees passes through 180 rather
              // than across 0.
              _target.transform.eulerAngles = Vector3.Lerp(_originalRotationValue, _targetRotationDestination, _animCurve.Evaluate((_totalTime - _origTime) / _totalTime));
            }
            else
            {
              _target.transform.position = Vector3.Lerp(_originalPositionValue, _targetPositionDestination, (_totalTime - _origTime) / _totalTime);
              _target.transform.eulerAngles = Vector3.Lerp(_originalRotationValue, _targetRotationDestination, (_totalTime - _origTime) / _totalTime);
            }
          }
          else
          {
            // In spherical mode the curve setting is ignored.
            _target.transform.position = Vector3.Lerp(_originalPositionValue, _targetPositionDestination, (_totalTime - _origTime) / _totalTime);
            // Slerp here treats the Euler angles as a direction vector, interpolating its
            // direction and length, not a rotation.
            _target.transform.eulerAngles = Vector3.Slerp(_originalRotationValue, _targetRotationDestination, (_totalTime - _origTime) / _totalTime);
          }
        }
        else
        {
          // A zero or negative time snaps both values in the first frame.
          _target.transform.position = _targetPositionDestination;
          _target.transform.eulerAngles = _targetRotationDestination;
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
