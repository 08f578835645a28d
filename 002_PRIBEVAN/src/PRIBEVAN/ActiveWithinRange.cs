/*
 * Empty component that holds no state or behaviour beyond a no-argument constructor.
 */
using PRIBEVAN;
using UnityEngine;

namespace PRIBEVAN {
	public class ActiveWithinRange : MonoBehaviour {

		public ActiveWithinRange() { }
	}
}
