using UnityEngine;

namespace PRIBEVAN
{
	/// <summary>
	/// A controller allows something to directly control a game object. Each controller sees
	/// its owning game object to allow the game to to do things to it.
	/// </summary>
	public interface IController
	{
		/// <summary>
		/// The game object that is being controlled.
		/// </summary>
		GameObject Owner { get; }

		/// <summary>
		/// The MonoBehaviour that does the controlling, for example to start coroutines on it.
		/// </summary>
		MonoBehaviour Behaviour { get; }
	}
}
