using UnityEngine.Events;
using UnityEngine;
using PRIBEVAN.Events;
using PRIBEVAN;

namespace PRIBEVAN.Events
{
	/// <summary>
	/// ObserveableGameEvent.NotifyObservers fires this with the event's Name.
	/// </summary>
	class GameEventFiredNamed : UnityEvent<string>		// Specific class needed to serialise. Thanks Unity...
	{
	}
}
