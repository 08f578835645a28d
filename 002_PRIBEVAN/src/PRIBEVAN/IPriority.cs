/*
 * Exposes a read-only integer priority, carried by game events, achievements and notification
 * configs.
 */
namespace PRIBEVAN
{
	public interface IPriority
	{
		int Priority { get; }
	}
}
