/*
 * A settable Initialised flag paired with an OnInitialise call.
 */
namespace PRIBEVAN
{
	public interface IInitialise
	{
		bool Initialised { get; set; }

        void OnInitialise();
	}
}
