/*
 * An event system handler with Paused and Resumed callbacks, which IGoal inherits.
 */
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
	public interface IPauseable : IEventSystemHandler
	{
		void Paused();

		void Resumed();
	}
}
