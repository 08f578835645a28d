/*
 * Base for goal actions that run as a coroutine and end through State. Run starts RunOverTime
 * unless the action is already running, and the coroutine finishes by setting State to Complete or
 * Failed. The State setter reports each change to OnStateChanged. For either outcome it then drops
 * back to Inactive, runs OnComplete or OnFail and passes the result to OnFinished; Complete also
 * calls InvokeMessageSend first. A game load restarts any action whose serialized state is
 * Running.
 */
using System;
using System.Collections;
using PRIBEVAN.Storage;
using UnityEngine;

namespace PRIBEVAN
{
	public abstract class Gameplay : Commands.CommandBehaviour, IGoal
	{
		[Header("Gameplay Action", order = 0)]
		[SerializeField]
		GoalState _state = GoalState.Inactive;
		protected Action<GoalState, GoalState> OnStateChanged;
		public Action<bool> OnFinished;

		protected abstract void InvokeMessageSend();

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			// The field is reset to Inactive first, because Run refuses to start while IsRunning
			// still sees Running.
			if (State == GoalState.Running)
			{
				_state = GoalState.Inactive;
				Run();
			}
		}

		public override string Name
		{
			get
			{
				return GetType().Name;
			}
			set
			{
				throw new InvalidOperationException("Name cannot be set on Gameplay goal, it is the type name by default");
			}
		}

		public bool IsInCategory(string category)
		{
			return Category.EqualsInvariant(category);
		}

		public virtual void Override(IGoal byGoal)
		{
			throw new NotImplementedException();
		}

		// Called before Process
		public virtual void PreProcess() {}
		public virtual void Process() {}
		// Called after Process
		public virtual void PostProcess() {}

		public virtual string Category
		{
			get { return string.Empty; }
			set {}
		}

		public GoalState State
		{
			get
			{
				return _state;
			}
			protected set
			{
				if (_state == value)
					return;
				var lastState = _state;
				_state = value;
				if (OnStateChanged != null)
					OnStateChanged(lastState, _state);

				if (_state == GoalState.Complete)
				{
					InvokeMessageSend();
					IsCoroutineActive = false;
					// The field is written directly rather than through the property, so observers
					// see only the change into Complete and never one out of it. Afterwards
					// IsRunning is false and Run can start the action again.
					_state = GoalState.Inactive; // must be inactive
					OnComplete();
					if (OnFinished != null)
					{
						OnFinished(true);
					}
				}
				else if (_state == GoalState.Failed)
				{
					IsCoroutineActive = false;
					_state = GoalState.Inactive; // must be inactive
					OnFail();

					if (OnFinished != null)
					{
						OnFinished(false);
					}
				}
			}
		}

		protected override void OnRegister()
		{
			base.OnRegister();
			Game.Register(this, false);
		}

		// IRun
		public override void Run()
		{
			if (CanRun())
			{
				State = GoalState.Running;
				StartCoroutine(RunOverTime());
				IsCoroutineActive = true;
			}
		}

		protected virtual bool CanRun()
		{
			return !IsRunning();
		}

		protected virtual void OnComplete()
		{

		}

		protected virtual void OnFail()
		{
			Log.Error("Action", "Failing the action '" + Name + "'", gameObject);
		}

		protected virtual IEnumerator RunOverTime()
		{
			State = GoalState.Complete;
			yield break;
		}

		// Status
		public bool IsRunning()
		{
			// Paused counts as running here, so Run will not restart a paused action.
			return State != GoalState.Inactive && State != GoalState.Complete && State != GoalState.Failed;
		}

		public bool IsActionPaused()
		{
			return State == GoalState.Paused;
		}

		public virtual void Cancel()
		{
			if (!IsRunning())
				return;
			StopAllCoroutines();
			StopCoroutine(RunOverTime());
			// Going to Inactive raises OnStateChanged, but OnFinished, OnComplete and OnFail are
			// not called.
			State = GoalState.Inactive;
		}

		public override void PauseCoroutine()
		{
			if (!IsRunning())
				return;
			base.PauseCoroutine();

			State = GoalState.Paused;
		}

		public override void ResumeCoroutine()
		{
			if (!IsActionPaused())
				return;
			base.ResumeCoroutine();
			State = GoalState.Running;
		}
	}
}
