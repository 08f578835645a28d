/*
 * Keeps a named registry of debug actions, held on the service instance, which the debug GUI reads
 * to draw its buttons. Code adds and removes entries by identifier.
 */
using PRIBEVAN;

using System.Collections.Generic;
using System.Linq;

public class DebugFunctions : Service<DebugFunctions> {
	public struct DebugFunction {
		public string identifier;
		public System.Action function;

		public DebugFunction(string identifier, System.Action function) {
			this.identifier = identifier;
			this.function = function;
		}
	}

	Dictionary<string, DebugFunction> debugFunctions = new Dictionary<string, DebugFunction>();

	public static List<DebugFunction> Functions {
		get { 
			// Copying to a list first lets entries be removed inside the loop, and entries whose
			// delegate has a null Target are dropped.
			foreach (var key in Instance.debugFunctions.ToList()) {
				
				if(key.Value.function.Target == null) {
					Instance.debugFunctions.Remove(key.Key);
				}
			}

			return Instance.debugFunctions.Values.ToList();
		}
	}


	public static void Add(string identifier, System.Action function) {
		// A repeated identifier is ignored, so the first registration is kept.
		if(Instance.debugFunctions.ContainsKey(identifier)) {
			return;
		} 
		Instance.debugFunctions[identifier] = new DebugFunction(identifier, function);
	}

	public static void Remove(string identifier) {
		Instance.debugFunctions.Remove(identifier);
	}
}
