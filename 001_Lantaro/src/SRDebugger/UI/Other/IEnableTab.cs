namespace SRDebugger.UI.Other
{
	/// <summary>
	/// Lets a tab hide its own button.
	/// </summary>
	public interface IEnableTab
	{
		/// <summary>
		/// Gets whether the tab's button can be displayed or not.
		/// </summary>
		bool IsEnabled { get; }
	}
}
