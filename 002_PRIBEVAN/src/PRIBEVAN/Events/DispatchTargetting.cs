namespace PRIBEVAN.Events
{
	/// <summary>
	/// How the object a message goes to is chosen.
	/// </summary>
	public enum DispatchTargetting
	{
		/// <summary>
		/// Require an object implementing 'IDispatchTarget' to be on the game object. If the game object also implements 'IDispatchTargetMultiple' the event will use 'MultipleTargets'.
		/// This means you will have to pull the target from the event registration (if any).
		/// </summary>
		This,

		/// <summary>
		/// Uses the player as the target.
		/// </summary>
		Player,

		/// <summary>
		/// Uses the camera renderering world objects as the target.
		/// </summary>
		WorldCamera,

		/// <summary>
		/// Uses the camera renderering UI objects as the target.
		/// </summary>
		UICamera,

		/// <summary>
		/// Specifics a game object by its string name. 
		/// </summary>
		SpecificGameObject
	}
}
