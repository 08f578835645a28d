/*
 * Something that can be started with a single Run call.
 */
namespace PRIBEVAN
{
    public interface IPlayable
    {
        void Run();
    }
}
