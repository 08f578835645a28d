/*
 * Base for command behaviours that run against a given game object and report whether their target
 * is predefined.
 */
using UnityEngine;


namespace PRIBEVAN.Commands {
	public abstract class TriggerCommandBehaviour : CommandBehaviour, ITriggerCommand, IRunWithObject {

		public abstract bool HasPredefinedTarget();
		public abstract void Run(GameObject gameObject);
	}
} // namespace
