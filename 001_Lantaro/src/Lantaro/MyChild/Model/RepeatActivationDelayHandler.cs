/*
 * Gates the base handler's Run, either with a cooldown or with an activation count. With
 * UseTimeRepeatDelay, calls that come within TimeDelay seconds of the last accepted call are
 * dropped. Otherwise each call increments a counter, and the base run happens only on the call
 * where the counter equals _numTimesActivatedBeforeExecuting.
 */
namespace Lantaro.MyChild.Model
{
	using System;
	using PRIBEVAN;
	using PRIBEVAN.Commands;
	using UnityEngine;

	public class RepeatActivationDelayHandler : AbstractHandler
	{
		[SerializeField]
		private float TimeDelay = 1.0f;

		[SerializeField]
		private int _numTimesActivatedBeforeExecuting = 0;

		private int _numTimesActivated = 0;

		[SerializeField]
		private bool UseTimeRepeatDelay = false;
		private float _lastTimePressed = 0;
		[SerializeField]
		private bool _resetCounterAfterExecution = false;
		[SerializeField]
		private bool _resetCounterIfDisabled = false;
		private WeakReference _target;

		protected virtual void OnEnable()
		{
			if (_resetCounterIfDisabled)
			{
				_numTimesActivated = 0;
			}

			// Enabling again clears the cooldown, so the first call afterwards always passes.
			_lastTimePressed = 0;
		}

		public override void Run()
		{
			if (UseTimeRepeatDelay)
			{
				if (Time.time < _lastTimePressed + TimeDelay)
				{
					return;
				};

				_lastTimePressed = Time.time;
				base.Run();
				return;
			}

			_numTimesActivated++;

			// With a threshold of 3 and reset on, calls 1 and 2 do nothing and call 3 runs. Call 4
			// resets the counter to 1, so the next run is call 6. With reset off, every call after
			// the third returns.
			if (_numTimesActivated > _numTimesActivatedBeforeExecuting)
			{
				if (_resetCounterAfterExecution)
				{
					_numTimesActivated = 1;
				}
				else
				{
					return;
				}
			}

			if (_numTimesActivated == _numTimesActivatedBeforeExecuting)
			{
				base.Run();
				return;
			}
		}

		public override void Run(GameObject gameObject)
		{
			// The first GameObject is held weakly. A different one later only logs a warning, and
			// Run ignores the object either way.
			if (_target == null)
			{
				_target = new WeakReference(gameObject);
			}
			else
			{
				if (_target.Target != gameObject)
				{
					Log.Warn("Trying to run RepeatActivationDelayHandler, but have different context than previosly provided. _target is " + _target.Target + ", new context is " + gameObject);
				}
			}
			Run();
		}
	}
}
