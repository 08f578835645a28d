/*
 * Defines two inspector attributes and a MonoBehaviour base class that routes named events to
 * UnityEvent listeners. Subclasses expose their event names through Callbacks and raise an event
 * by calling Execute with an ID. RegisterListener and RemoveListener keep the delegates list up to
 * date. That list is serialized but hidden in the inspector, so entries can come from saved data
 * as well as from code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;

namespace Jallator
{

	public class StateTagAttribute : PropertyAttribute
	{

	}

	public class HeaderLineAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderLineAttribute(string header)
		{
			this.header = header;
		}
	}

	public class CallbackEventData
	{

	}

	public abstract class CallbackHandler : MonoBehaviour
	{

		[HideInInspector]
		public List<Entry> delegates;

		/// <summary>
		/// Abstract callback property.
		/// </summary>
		public abstract string[] Callbacks
		{
			get;
		}

		[Serializable]
		public class CallbackEvent : UnityEvent<CallbackEventData>
		{

		}

		[Serializable]
		public class Entry
		{
			public string eventID;
			public CallbackEvent callback;
		}

		/// <summary>
		/// Invokes every entry whose ID matches, so if the serialized list holds two entries with
		/// one ID, both fire. A null list or an unknown ID does nothing.
		/// </summary>
		protected void Execute(string eventID, CallbackEventData eventData)
		{
			if (delegates != null)
			{
				for (int i = 0, imax = delegates.Count; i < imax; ++i)
				{
					var ent = delegates[i];
					if (ent.eventID == eventID && ent.callback != null)
					{
						ent.callback.Invoke(eventData);
					}
				}
			}
		}

		public void RegisterListener(string eventID, UnityAction<CallbackEventData> call)
		{
			if (delegates == null)
				delegates = new List<Entry>();

			// Reuses the first entry with this ID, so listeners added from code share one
			// CallbackEvent per ID.
			Entry ent = null;

			// First we try to find an existing entry for this type
			for (int i = 0; i < delegates.Count; ++i)
			{
				var tentative = delegates[i];
				if (tentative.eventID == eventID)
				{
					ent = tentative;
					break;
				}
			}

			// If we don't have a type yet, we create it
			if (ent == null)
			{
				ent = new Entry();
				ent.eventID = eventID;
				ent.callback = new CallbackEvent();
				delegates.Add(ent);
			}

			ent.callback.AddListener(call);
		}

		public void RemoveListener(string eventID, UnityAction<CallbackEventData> call)
		{

			if (delegates == null)
				return;

			for (int i = 0; i < delegates.Count; ++i)
			{
				var ent = delegates[i];
				// Checks every entry rather than stopping at the first, because the list may hold
				// several entries with the same ID.
				if (ent.eventID == eventID)
				{
					ent.callback.RemoveListener(call);
				}
			}
		}

	}

}
