/*
 * Moves an object's world position from where it starts to a fixed target over a set time,
 * optionally eased by an animation curve, as a coroutine on the parent. When it finishes, it marks
 * the goal complete and then invokes the callback with its type name and the moved object.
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
  public class MovementPosition : AbstractTriggerableGoalCommand
  {
    private Vector3 _targetValue;
    private float _time;
    private Action<string, GameObject> _onCompleteCallback;
    private bool _useCurve;
    private AnimationCurve _animCurve;
    public MovementPosition(GameObject originalGameObject, Vector3 targetValue, float time, bool useCurve, AnimationCurve animCurve, Action<string, GameObject> onCompleteCallback) : base(originalGameObject)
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
      var _targetDestination = _targetValue;
      // The start is sampled when the coroutine begins, so each run starts from the object's
      // current position.
      var _originalValue = _target.transform.position;
      do
      {
        _origTime -= Time.deltaTime;
        if (_totalTime > 0)
        {
          if (_useCurve)
          {
            // Elapsed fraction, e.g. 0.5 s into a 2 s move is 0.25; the curve remaps it, and Lerp
            // clamps results outside 0..1.
            _target.transform.position = Vector3.Lerp(_originalValue, _targetDestination, _animCurve.Evaluate((_totalTime - _origTime) / _totalTime));
          }
          else
          {
            _target.transform.position = Vector3.Lerp(_originalValue, _targetDestination, (_totalTime - _origTime) / _totalTime);
          }
        }
        else
        {
          // A zero or negative time jumps to the target in the first frame.
          _target.transform.position = _targetDestination;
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
      if (gameObject != null)
      {
        parent.StartCoroutine(Movement(gameObject));
      }
    }

  }




}
