using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace PRIBEVAN {
	public class Player : Entity {
		public Player() {}

		protected override void OnRegister() {
			base.OnRegister();
			// Lookups return the entry added last, so a newly registered player takes the place of a previous one.
			Game.Register<Player>(this);
		}
	} // Player
}
