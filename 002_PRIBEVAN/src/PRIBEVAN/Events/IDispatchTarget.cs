/*
 * Lets a component name the GameObject that an event should be dispatched to.
 */
using UnityEngine;

namespace PRIBEVAN.Events
{
	public interface IDispatchTarget
	{
		GameObject GetDispatchTarget();
	}
}
