using UnityEngine;
using DG.Tweening;

using PRIBEVAN.Storage;

namespace PRIBEVAN {
	public class TriggerEventHandler : TriggerHandler {

		[Space]
		[MenuMethod("ClearEvent")]
		[GameEvent(AllowNull = true)]
		[MenuMethod("Refresh")]
		[Tooltip("The event raised by the 'FireEvent' Command")]
		[SerializeField]
		private string _event;

	//--------------------------------------------------------------//

		protected override void OnStart() {
			base.OnStart();
		}

		/// <summary>
		/// Checks run in order: tag first, then the handler's own trigger state, then whether the
		/// event may fire.
		/// </summary>
		protected override void OnTriggerEnter(Collider collider) {
			if(!collider.CompareTag(_onTag)) return;
			if(!IsTriggerable()) return;
			// Fires before base handling, so when an event is set the base trigger response only
			// happens when the event actually fired.
			IGameEvent gameEvent = GameRules<FrameworkRules>.Get<IGameEvent>(_event, false);
			if(gameEvent == null) {
				base.OnTriggerEnter(collider);
				return;
			}
			if(gameEvent.CanInvoke()) {
				GameEventService.Fire(_event, this);
				base.OnTriggerEnter(collider);
			}
		}

	} // class
} // namespace
