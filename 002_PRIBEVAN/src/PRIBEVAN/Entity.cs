/*
 * A moveable behaviour that, on registration, also records itself with the game under the Entity
 * type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace PRIBEVAN {
	public abstract class Entity : MoveableBehaviour {

		protected Entity() {}

		protected override void OnRegister() {
			base.OnRegister();
			Game.Register<Entity>(this);
		}
	}
}
