/*
 * Describes, from JSON, when an event triggers: a list of property conditions, a trigger type and
 * a chance, with an owner name pushed down to every condition. PreProcess, Process and PostProcess
 * each forward to every condition in turn.
 */
using PRIBEVAN.Events;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine.Events;

namespace PRIBEVAN.Events
{
	/// <summary>
	/// Specifies how the event will trigger
	/// </summary>
	public class EventTrigger : IEventTrigger
	{
	#region Serialized Fields

		/// <summary>
		/// Json.NET writes members with lower Order first, so Conditions comes before TriggerType
		/// (-7) and Chance (-3).
		/// </summary>
		[JsonProperty("Conditions", Order = -10)]
		private List<EventCondition> _conditions;

		[JsonIgnore]
		string _owner;

	#endregion

	#region Properties

		[JsonIgnore] public IEnumerable<EventCondition> Conditions { get { return _conditions; } }

		[JsonProperty(Order = -7)]
		public EventTriggerType TriggerType { get; private set; }

		[JsonIgnore]
		public string Owner
		{
			get { return _owner; }
			// Null or empty values are logged and ignored, keeping the old owner; the loop needs
			// _conditions to be non-null already, as PreProcess or Process makes it.
			internal set
			{
				if (string.IsNullOrEmpty(value))
				{
					Log.Error("Event", "EventTrigger Owner cannot be null");
					return;
				}

				_owner = value;

				foreach (var c in _conditions)
				{
					c.Owner = value;
				}
			}
		}

		[JsonProperty(Order = -3)]
		public float Chance { get; private set; }

	#endregion

	#region Public Methods

		public void PreProcess()
		{
			if (_conditions == null) _conditions = new List<EventCondition>();
			foreach (var c in _conditions)
			{
				c.PreProcess();
			}
		}

		public void Process()
		{
			if (_conditions == null) _conditions = new List<EventCondition>();
			foreach (var c in _conditions)
			{
				c.Process();
			}
		}

		public void PostProcess()
		{
			// Has no null guard, so it relies on PreProcess or Process having already run.
			foreach (var c in _conditions)
			{
				c.PostProcess();
			}
		}

	#endregion
	}
}
