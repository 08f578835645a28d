/*
 * A property condition carrying its trigger's owner name, excluded from JSON.
 */
using Newtonsoft.Json;
using PRIBEVAN.Events;

namespace PRIBEVAN.Events
{
	public class EventCondition : GamePropertyCondition, IEventCondition
	{
		[JsonIgnore] public string Owner { get; internal set; }
	}
}
