/*
 * Message dispatcher that hands the scene-loaded message to ISceneLoaded handlers on a target
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN.Events {
	public class SceneLoaded : BaseMessageDispatcher {
		public SceneLoaded() { }

		protected override void DispatchInternal( GameObject target, MessageData eventData, params object[] args ) {
			ExecuteEvents.Execute<ISceneLoaded>(target, eventData, ( handler, data ) => {
				// Expects args[0] to be a string, because the cast throws for any other type.
				handler.SceneLoaded((( string )args[0]));
			});
		}
	}
}
