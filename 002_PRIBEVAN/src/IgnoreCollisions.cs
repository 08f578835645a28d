/*
 * Stops this object's colliders from touching the colliders listed in the inspector, and also any
 * collider on a masked layer that hits it.
 */
using PRIBEVAN;
using UnityEngine;
using System;
using System.Collections.Generic;

public class IgnoreCollisions : MonoBehaviour {
	[SerializeField] Collider[] _ignoreColliders;
	/// <summary>
	/// -1 sets every bit, so by default a collider on any layer is ignored after its first contact.
	/// </summary>
	[SerializeField] LayerMask _layerMask = -1;

	Collider[] _myColliders;
	List<Collider> _runtimeIgnoreColliders;

	void Start() {
		// GetComponents gathers only the colliders on this same GameObject, not those on its
		// children.
		this._myColliders = GetComponents<Collider>();
		this._runtimeIgnoreColliders = new List<Collider>();
		DisableCollisionWithLists();
	}

	void OneEnable() {
		DisableCollisionWithLists();
	}

	void DisableCollisionWithLists() {
		var ignorecolliders = this._ignoreColliders.Length;
		var runtimeignores = this._runtimeIgnoreColliders.Count;
		for ( int i = 0; i < ignorecolliders; i++ ) {
			DisableCollisionWithSpecificCollider(this._ignoreColliders[i]);
		}
		for ( int i = 0; i < runtimeignores; i++ ) {
			DisableCollisionWithSpecificCollider(this._ignoreColliders[i]);
		}
	}

	void AddAndDisableSpecificCollider(Collider collider) {
		this._runtimeIgnoreColliders.Add(collider);
		DisableCollisionWithSpecificCollider(collider);
	}

	/// <summary>
	/// Pairs each of this object's colliders with the given collider, so any number of own
	/// colliders is covered.
	/// </summary>
	void DisableCollisionWithSpecificCollider(Collider collider) {
		var length = this._myColliders.Length;
		for ( int i = 0; i < length; i++ ) {
			Physics.IgnoreCollision(this._myColliders[i], collider);
		}
	}

	/// <summary>
	/// The contact that raises this event has already happened; only later contacts with that
	/// collider are suppressed.
	/// </summary>
	void OnCollisionEnter( Collision collision ) {
		var theirCollider = collision.collider;
		if ( LayerMaskHelper.Contains(this._layerMask, theirCollider.gameObject.layer) ) {
			AddAndDisableSpecificCollider(theirCollider);
		}
	}
}
