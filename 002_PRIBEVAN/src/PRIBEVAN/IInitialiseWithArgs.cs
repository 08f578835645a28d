/*
 * Extends IInitialise with an Initialise call that takes any number of object arguments.
 */
namespace PRIBEVAN
{
	public interface IInitialiseWithArgs : IInitialise
	{
		void Initialise( params object[] args );
	}
}
