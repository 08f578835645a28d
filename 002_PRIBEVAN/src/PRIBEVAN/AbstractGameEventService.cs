/*
 * Base class for a singleton service that owns event dispatching. Static helpers let any code
 * attach or detach UnityAction listeners by event name: each checks that the name is registered in
 * GameRules<FrameworkRules>, fetches the event as an observable interface and forwards the call.
 * Each instance creates a GameEventController in OnAwake and advances it every LateUpdate.
 * Subclasses check and fire events through protected wrappers around that controller.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace PRIBEVAN
{
	public abstract class AbstractGameEventService<GameEventService> : Service<GameEventService> where GameEventService : ManagedBehaviour, ISingleton
	{
	#region Protected Properties

		/// <summary>
		/// Created in OnAwake; LateUpdate and every fire or check wrapper dereference it, so an
		/// override of OnAwake that skips base leaves them throwing NullReferenceException.
		/// </summary>
		protected PRIBEVAN.Events.GameEventController _controller;

	#endregion

	#region Public Methods

		public static bool Exists(string eventName)
		{
			return GameRules<FrameworkRules>.Contains<IGameEvent>(eventName);
		}

		/// <summary>
		/// Calls to this method are omitted from builds where UNITY_EDITOR is not defined.
		/// </summary>
		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public void AddEventMonitor(System.Predicate<PRIBEVAN.Events.GameEvent> eventMonitor)
		{
		}

		public static void AddListener(string eventName, UnityAction onFire)
		{
			// An unknown name logs an error and adds nothing; when the lookup below yields null,
			// nothing is added and nothing is logged.
			if (!Exists(eventName))
			{
				Log.Error("Event", "Event '" + eventName + "' does not exist");
				return;
			}

			var e = GameRules<FrameworkRules>.GetAs<IGameEvent, IObserveableGameEvent>(eventName);
			
			if (e != null)
			{
				e.AddListener(onFire);
			}
		}

		public static void RemoveListener(string eventName, UnityAction onFire)
		{
			if (!Exists(eventName))
			{
				Log.Error("Event", "Event '" + eventName + "' does not exist");
				return;
			}

			var e = GameRules<FrameworkRules>.GetAs<IGameEvent, IObserveableGameEvent>(eventName);
			
			if (e != null)
			{
				e.RemoveListener(onFire);
			}
		}

		public static void AddListener(string eventName, UnityAction<string> onFire)
		{
			if (!Exists(eventName))
			{
				Log.Error("Event", "Event '" + eventName + "' does not exist");
				return;
			}

			var e = GameRules<FrameworkRules>.GetAs<IGameEvent, IObserveableGameEvent>(eventName);
			
			if (e != null)
			{
				e.AddListener(onFire);
			}
		}

		public static void RemoveListener(string eventName, UnityAction<string> onFire)
		{
			if (!Exists(eventName))
			{
				Log.Error("Event", "Event '" + eventName + "' does not exist");
				return;
			}

			var e = GameRules<FrameworkRules>.GetAs<IGameEvent, IObserveableGameEvent>(eventName);
			
			if (e != null)
			{
				e.RemoveListener(onFire);
			}
		}

		public static void AddListener<TObserveableGameEvent>(string eventName, UnityAction<TObserveableGameEvent> onFire) where TObserveableGameEvent : class, IObserveableGameEvent<TObserveableGameEvent>, IObserveableGameEvent
		{
			// A failed interface check only logs; the method still goes on to the existence check
			// and the lookup.
			if (!(PRIBEVAN.Events.GameEvent.IsObserveableGameEventInterface<TObserveableGameEvent>()))
			{
				Log.Error("Event", "Event '" + eventName + "' is not a GameEvent interface derived from '" + typeof(IObserveableGameEvent) + "'");
			}

			if (!Exists(eventName))
			{
				Log.Error("Event", "Event '" + eventName + "' does not exist");
				return;
			}

			// Looks the event up as the caller's own interface type, so the listener takes that
			// same type as its argument.
			var e = GameRules<FrameworkRules>.GetAs<IGameEvent, TObserveableGameEvent>(eventName);
			
			if (e != null)
			{
				e.AddListener(onFire);
			}
		}

		public static void RemoveListener<TObserveableGameEvent>(string eventName, UnityAction<TObserveableGameEvent> onFire) where TObserveableGameEvent : class, IObserveableGameEvent<TObserveableGameEvent>, IObserveableGameEvent
		{
			if (!(PRIBEVAN.Events.GameEvent.IsObserveableGameEventInterface<TObserveableGameEvent>()))
			{
				Log.Error("Event", "Event '" + eventName + "' is not a GameEvent interface derived from '" + typeof(IObserveableGameEvent) + "'");
			}

			if (!Exists(eventName))
			{
				Log.Error("Event", "Event '" + eventName + "' does not exist");
				return;
			}

			var e = GameRules<FrameworkRules>.GetAs<IGameEvent, TObserveableGameEvent>(eventName);
			
			if (e != null)
			{
				e.RemoveListener(onFire);
			}
		}

		protected override void OnAwake()
		{
			if (_controller == null)
			{
				// The null check keeps a controller that is already assigned from being replaced.
				_controller = new PRIBEVAN.Events.GameEventController(this);
			}
		}

		protected virtual void LateUpdate()
		{
			// Advances the controller once per frame, after every Update of that frame.
			_controller.Update();
		}

		/// <summary>
		/// Performs the same registry check as the static Exists, available to subclasses as an
		/// instance member.
		/// </summary>
		protected bool EventExists(string eventName)
		{
			return GameRules<FrameworkRules>.Contains<IGameEvent>(eventName);
		}

		protected bool CanEventFire(string eventName)
		{
			return _controller.CanInvoke(eventName);
		}

		protected bool CanEventFire(IGameEvent gameEvent)
		{
			return _controller.CanInvoke(gameEvent);
		}

		/// <summary>
		/// Passes the delay and the invoker straight to the controller; timing is handled there,
		/// not here.
		/// </summary>
		protected void FireDelayedEvent(string eventName, float delay, IUnique invoker)
		{
			_controller.FireDelayedEvent(eventName, delay, invoker);
		}

		protected void FireEvent(string eventName, IUnique invoker)
		{
			_controller.FireEvent(eventName, invoker);
		}

	#endregion
	}
}
