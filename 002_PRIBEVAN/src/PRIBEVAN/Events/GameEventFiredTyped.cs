/*
 * Nests a UnityEvent subclass over the event's interface type, so each ObserveableGameEvent
 * specialisation gets its own concrete listener type.
 */
using UnityEngine.Events;
using UnityEngine;
using PRIBEVAN.Events;

namespace PRIBEVAN.Events
{
	public abstract partial class ObserveableGameEvent<TGameEventTypeInterface> : GameEvent, IObserveableGameEvent<TGameEventTypeInterface> where TGameEventTypeInterface : class, IObserveableGameEvent<TGameEventTypeInterface>
	{
		internal class GameEventFiredTyped : UnityEvent<TGameEventTypeInterface>
		{
		}
	}
}
