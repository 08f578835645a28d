/*
 * Maps fired event messages to macro lists and runs them. On the first read of EventMacroDict, the
 * lookup is built once from every GlobalEventMacro rule, keyed by rule name. EventFired then hands
 * the matching macro names to ActivityService and ignores messages that match no rule.
 */
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine.EventSystems;

namespace Lantaro.MyChild
{
	public class GlobalEventsService : Service<GlobalEventsService>, IEventFired
	{
		private Dictionary<string, List<string>> _eventMacroDict;

		public Dictionary<string, List<string>> EventMacroDict
		{
			get
			{
				if ( _eventMacroDict == null )
				{
					var globalEventMacroRules = GameRules<MyChildRules>.Get<GlobalEventMacro>();
					_eventMacroDict = new Dictionary<string, List<string>>();
					foreach ( var rule in globalEventMacroRules )
					{
						// Dictionary.Add throws if two rules share a name.
						_eventMacroDict.Add(rule.Name, rule.Macros);
					}
				}
				return _eventMacroDict;
			}
		}


		public void EventFired(string message)
		{
			if ( EventMacroDict.ContainsKey(message) )
			{
				var macroNames = EventMacroDict[message];
				Singleton<ActivityService>.Instance.FoundAndRunMacros(macroNames);
			}
		}
    }
}
