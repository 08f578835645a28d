/*
 * Each behaviour zeroes one quaternion component of the object's rotation, x, y or z, in
 * LateUpdate. It runs after Update-time changes and leaves the other three components as they are.
 */
using UnityEngine;

namespace PRIBEVAN {
	public class ConstrainXAxis : MonoBehaviour {
		public void LateUpdate() {
			var euler = transform.rotation;
			transform.rotation = new Quaternion(0.0f, euler.y, euler.z, euler.w);
		}
	}

	public class ConstrainYAxis : MonoBehaviour {
		public void LateUpdate() {
			var euler = transform.rotation;
			transform.rotation = new Quaternion(euler.x, 0.0f, euler.z, euler.w);
		}
	}

	public class ConstrainZAxis : MonoBehaviour {
		public void LateUpdate() {
			var euler = transform.rotation;
			transform.rotation = new Quaternion(euler.x, euler.y, 0.0f, euler.w);
		}
	}
}
