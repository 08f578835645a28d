namespace SRF.UI.Layout
{
	/// <summary>
	/// Defines a virtual view - a component that can be used in a virtual layout and able to receive data.
	/// This can be another control, another layout or any other type of function.
	/// </summary>
	public interface IVirtualView
	{
		/// <summary>
		/// Receives the item object bound to this view in a virtual layout.
		/// </summary>
		void SetDataContext(object data);
	}
}
