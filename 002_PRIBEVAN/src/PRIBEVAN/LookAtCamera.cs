using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PRIBEVAN {
	/// <summary>
	/// Turns the object toward the camera chosen by _cameraType on every frame. The state picks the
	/// method: look straight at the camera, or match the camera's facing so the object lies
	/// parallel to the view. The camera is found lazily, by a retry in Update and by a coroutine
	/// that polls every two seconds, so the object keeps working when cameras appear after it. An
	/// euler offset is applied after either method.
	/// </summary>
	public class LookAtCamera : SimpleFSM<CameraLookAtMode> {
		[SerializeField]
		private CameraType _cameraType;

		[Tooltip("The euler rotation offset: LHS-RHS (where the RHS is the offset)\nThe x, y, and z angles represent a rotation z degrees around the z axis, x degrees around the x axis, and y degrees around the y axis (in that order).")]
		[SerializeField]
		private Vector3 _eulerAnglesOffset;

		/// <summary>
		/// Cached camera object, which stays null until a lookup succeeds.
		/// </summary>
		public GameObject _camera;

		public readonly Vector3 Up = Vector3.up;
		public readonly Vector3 Identity = Vector3.zero;

		/// <summary>
		/// Only World and UI are mapped; any other type logs an error once and falls back to the
		/// main camera.
		/// </summary>
		public GameObject GetCameraObject() {
			switch (_cameraType) {
				case CameraType.World: return Game.WorldCameraObject;
				case CameraType.UI: return Game.UICameraObject;
				default:
					Log.ErrorOnce("Camera", "CameraLookAt:" + _cameraType, "Lookat camera target is not implemented: " + _cameraType, null);
					return Camera.main.gameObject;
			}
		}

		/// <summary>
		/// When the camera is missing at start, polling begins instead of failing.
		/// </summary>
		private void OnGameStartInternal() {
			_camera = GetCameraObject();
			if (_camera == null) StartCoroutine(WaitForCamera());
		}

		protected override void OnGameLoaded() {
			base.OnGameLoaded();
		}

		private void Update() {
			// Find Camera
			if(_camera == null) _camera = GetCameraObject();

			// Run State
			if(_camera != null) {
				switch (State) {
					case CameraLookAtMode.LookAtCamera:
						transform.LookAt(_camera.transform, Up);
						// The offset is added to the local euler angles after LookAt, so with
						// offset (0, 180, 0) the object's back faces the camera.
						transform.localEulerAngles += _eulerAnglesOffset;
						break;
					case CameraLookAtMode.AlignToCameraRotation:
						// A zero offset skips the extra quaternion multiply, which would leave the
						// rotation the same anyway.
						if(_eulerAnglesOffset==Identity) {
							// Facing the negated camera forward makes the object's forward point
							// back along the view direction, so it faces the viewer with the world
							// up kept.
							transform.rotation = Quaternion.LookRotation(-_camera.transform.forward, Up);
						} else {
							transform.rotation = Quaternion.LookRotation(-_camera.transform.forward, Up) * Quaternion.Euler(_eulerAnglesOffset);
						}
						break;
					// Any state other than the two handled throws, so new modes need a case here.
					default: throw new ArgumentOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// One cached wait object is reused for every poll, so each loop step does not allocate a
		/// new one.
		/// </summary>
		private readonly WaitForSeconds FindCameraInterval = new WaitForSeconds(2.0f);
		private IEnumerator WaitForCamera() {
			// Stops polling once any lookup returns a camera.
			while(_camera == null) {
				_camera = GetCameraObject();
				yield return FindCameraInterval;
			}
		}

		private void OnDrawGizmosSelected() {
			if(_camera==null) return;
			var color = Gizmos.color;
			Gizmos.color = Color.red;
			// Red shows the facing direction used by the align mode, and yellow links the object
			// to the camera.
			Gizmos.DrawRay(Transform.position, -_camera.transform.forward);
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(Transform.position, _camera.transform.position);
			Gizmos.color = color;
		}

		public override int GetHashCode() {
			return (int) State;
		}
	}
}
