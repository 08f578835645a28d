/*
 * A single OnStyleChanged callback.
 */
namespace PRIBEVAN.Style
{
	public interface IStyled
	{
		void OnStyleChanged();
	}
}
