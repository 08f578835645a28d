/*
 * Scales an object's local scale from its starting value to a fixed target over a set time,
 * optionally eased by an animation curve, as a coroutine on the parent. Afterwards it marks the
 * goal complete and invokes the callback with its type name and the object.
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

  public class MovementScale : AbstractTriggerableGoalCommand
  {
    private Action<string, GameObject> _onCompleteCallback;
    private Vector3 _targetValue;
    private float _time;
    private bool _useCurve;
    private AnimationCurve _animCurve;

    public MovementScale(GameObject originalGameObject, Vector3 targetValue, float time, bool useCurve, AnimationCurve animCurve, Action<string, GameObject> onCompleteCallback) : base(originalGameObject)
    {
      _onCompleteCallback = onCompleteCallback;
      _targetValue = targetValue;
      _time = time;
      _useCurve = useCurve;
      _animCurve = animCurve;
    }

    private IEnumerator Movement(GameObject _target)
    {
      var endOfFrame = new WaitForEndOfFrame();
      var _origTime = _time;
      var _totalTime = _origTime;
      // The start scale comes from the command's own game object, which RunInternal also passes as
      // the target.
      var _originalValue = gameObject.transform.localScale;
      do
      {
        _origTime -= Time.deltaTime;
        if (_totalTime > 0)
        {
          if (_useCurve)
          {
            // Example: scaling from 1 to 3 over 2 s gives 2 at 1 s without a curve; a curve
            // reshapes the fraction before Lerp clamps it.
            _target.transform.localScale = Vector3.Lerp(_originalValue, _targetValue, _animCurve.Evaluate((_totalTime - _origTime) / _totalTime));
          }
          else
          {
            _target.transform.localScale = Vector3.Lerp(_originalValue, _targetValue, (_totalTime - _origTime) / _totalTime);
          }
        }
        else
        {
          _target.transform.localScale = _targetValue;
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
