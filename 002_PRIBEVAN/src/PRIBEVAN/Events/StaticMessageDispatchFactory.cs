/*
 * Keeps one shared dispatcher instance per type for the whole process, and creates it the first
 * time it is asked for.
 */
using System;
using System.Collections.Generic;

namespace PRIBEVAN.Events
{
	public class StaticMessageDispatchFactory {
		public static IMessageDispatcher GetDispatcher<TDispatcher>() where TDispatcher : class, IMessageDispatcher, new() {
			Type msgType = typeof(TDispatcher);

			IMessageDispatcher retVal;
			if ( _staticDispatchers.TryGetValue(msgType, out retVal) ) {
				return retVal;
			}
			// On a miss, it builds the dispatcher with new() and stores it, so later calls for the
			// same type get that same instance.
			return _staticDispatchers[msgType] = new TDispatcher();
		}


		private static Dictionary<Type, IMessageDispatcher> _staticDispatchers = new Dictionary<Type, IMessageDispatcher>();
	}
}
