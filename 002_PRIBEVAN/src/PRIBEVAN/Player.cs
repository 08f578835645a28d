using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace PRIBEVAN {
	public class Player : Entity {
		public Player() {}

		protected override void OnRegister() {
			base.OnRegister();
			// replace:true lets a newly registered player take the place of a previous one.
			Game.Register<Player>(this, replace:true);
		}
	} // Player
}
