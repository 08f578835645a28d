/*
 * Moves an object's world position to a fixed target at a constant speed, as a coroutine on the
 * parent, so the duration depends on distance. It then marks the goal complete and invokes the
 * callback with its type name and the object.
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
  public class MovementPositionSpeed : AbstractTriggerableGoalCommand
  {
    private Vector3 _targetValue;
    private float _speed;
    private Action<string, GameObject> _onCompleteCallback;
    private bool _useCurve;
    private AnimationCurve _animCurve;

    public MovementPositionSpeed(GameObject originalGameObject, Vector3 targetValue, float speed, bool useCurve, AnimationCurve animCurve, Action<string, GameObject> onCompleteCallback) : base(originalGameObject)
    {
      _onCompleteCallback = onCompleteCallback;
      _targetValue = targetValue;
      _speed = speed;
      _useCurve = useCurve;
      _animCurve = animCurve;
    }

    private IEnumerator Movement(GameObject _target)
    {
      var endOfFrame = new WaitForEndOfFrame();

      var _originalValue = _target.transform.position;
      var _targetDestination = _targetValue;

      // Distance is measured once at the start, e.g. 10 units at speed 5 takes 2 seconds.
      var _distance = Vector3.Distance(_originalValue, _targetValue);

      var _curDistance = 0f;

      do
      {
        _curDistance += _speed * Time.deltaTime;
        if (_curDistance > _distance)
        {
          // Clamping stops the last frame from overshooting, so the loop ends exactly at the
          // target.
          _curDistance = _distance;
        }
        // A zero distance uses fraction 1, avoiding a division by zero; the stored curve is not
        // consulted.
        _target.transform.position = Vector3.Lerp(_originalValue, _targetDestination, _distance > 0 ? _curDistance / _distance : 1f);

        yield return endOfFrame;
      } while (_curDistance < _distance);
      Complete();

      if (_onCompleteCallback != null)
      {
        _onCompleteCallback.Invoke(this.GetType().Name, _target);
      }
    }
    protected override void RunInternal()
    {
      if (gameObject != null)
      {
        parent.StartCoroutine(Movement(gameObject));
      }
    }

  }
}
