using System;
using System.Collections.Generic;

namespace PRIBEVAN
{
	/// <summary>
	/// The game's event service: static helpers that fire, check and look up the game events of
	/// the framework rules through the single instance's controller.
	/// </summary>
	public class GameEventService : AbstractGameEventService<GameEventService>
	{
		/// <summary>
		/// Events waiting to fire as soon as they can, with their invokers and callbacks.
		/// </summary>
		private readonly List<KeyValuePair<string, KeyValuePair<object, Action<string>>>> _pendingEvents = new List<KeyValuePair<string, KeyValuePair<object, Action<string>>>>();

		/// <summary>
		/// Fires the event now; false when it is unknown or could not fire.
		/// </summary>
		public static bool Fire(string eventName, object invoker = null)
		{
			if (!HasInstance(true))
			{
				return false;
			}
			return Instance._controller.FireEvent(eventName, invoker);
		}

		/// <summary>
		/// Fires the event after the delay (plus the event's own delay).
		/// </summary>
		public static bool FireDelayed(string eventName, float delay, object invoker = null)
		{
			if (!HasInstance(true))
			{
				return false;
			}
			return Instance._controller.FireDelayedEvent(eventName, delay, invoker);
		}

		/// <summary>
		/// Fires the event now if it can fire, otherwise on the first frame at which it can. The
		/// callback receives the event name once it has fired.
		/// </summary>
		public static void FireASAP(string eventName, object invoker, Action<string> onFired = null)
		{
			if (!HasInstance(true))
			{
				return;
			}
			if (!Exists(eventName))
			{
				Log.Error(Log.EVENTS, "No game event of name: '" + eventName + "'");
				return;
			}
			if (!Instance.TryFire(eventName, invoker, onFired))
			{
				Instance._pendingEvents.Add(new KeyValuePair<string, KeyValuePair<object, Action<string>>>(eventName, new KeyValuePair<object, Action<string>>(invoker, onFired)));
			}
		}

		public static bool CanFire(string eventName)
		{
			return HasInstance(true) && Instance.CanEventFire(eventName);
		}

		public static bool CanFire(IGameEvent gameEvent)
		{
			return HasInstance(true) && Instance.CanEventFire(gameEvent);
		}

		/// <summary>
		/// The first game event whose type is exactly the given type, or null.
		/// </summary>
		public static TGameEvent Get<TGameEvent>(Type eventType) where TGameEvent : class
		{
			foreach (IGameEvent gameEvent in GameRules<FrameworkRules>.Get<IGameEvent>())
			{
				if (gameEvent != null && gameEvent.GetType() == eventType)
				{
					return gameEvent as TGameEvent;
				}
			}
			return null;
		}

		/// <summary>
		/// Once the game (and so its rules) has loaded, the controller evaluates every game event's
		/// triggers.
		/// </summary>
		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			_controller.AddSetting(new PRIBEVAN.Events.EventTypeTrigger<PRIBEVAN.Events.GameEvent>(true));
		}

		/// <summary>
		/// A closed game session leaves no triggers or delayed events of its rules behind: the next
		/// game starts with a new controller.
		/// </summary>
		public override void PostGameReset()
		{
			base.PostGameReset();
			_controller = new PRIBEVAN.Events.GameEventController(this);
		}

		private bool TryFire(string eventName, object invoker, Action<string> onFired)
		{
			if (!CanEventFire(eventName) || !_controller.FireEvent(eventName, invoker))
			{
				return false;
			}
			if (onFired != null)
			{
				onFired(eventName);
			}
			return true;
		}

		/// <summary>
		/// Retries the waiting events before the controller runs the frame's delayed events.
		/// </summary>
		protected override void LateUpdate()
		{
			for (int i = 0; i < _pendingEvents.Count; i++)
			{
				var pending = _pendingEvents[i];
				if (TryFire(pending.Key, pending.Value.Key, pending.Value.Value))
				{
					_pendingEvents.RemoveAt(i);
					i--;
				}
			}

			base.LateUpdate();
		}
	}
}
