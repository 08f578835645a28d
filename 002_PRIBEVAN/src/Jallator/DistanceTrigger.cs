/*
 * Turns a GameObject into a proximity sensor. Start adds a trigger SphereCollider of radius
 * distance, and Unity's trigger messages invoke onTriggerEnter or onTriggerExit with the other
 * object whenever its tag equals triggerTag.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Jallator
{ 
	/// <summary>
	/// A distance trigger that sends callback information whenever the player character
	/// enters its radius.
	/// </summary>
	public class DistanceTrigger : MonoBehaviour
	{
		[StateTag]
		public string triggerTag = "Player";
		public float distance = 2.0f;

		// Events
		[Serializable]
		public class TriggerEvent : UnityEvent<GameObject>
		{
		}
		public TriggerEvent onTriggerEnter;
		public TriggerEvent onTriggerExit;
		
		protected virtual void Start()
		{
            // The collider is created once, so changing distance after Start does not resize it.
            // Its radius is in local space, so scaling the object changes the real reach.
            var collider = gameObject.AddComponent<SphereCollider>();

            collider.radius = distance;
            collider.isTrigger = true;
            gameObject.layer = 2;
        }

		private void OnTriggerEnter (Collider other)
		{
			if (other.tag == triggerTag)
				onTriggerEnter.Invoke(other.gameObject);
        }

		private void OnTriggerExit(Collider other)
		{
			if (other.tag == triggerTag)
				onTriggerExit.Invoke(other.gameObject);
		}
	}

}
