/*
 * A single Cancel call, which IGoal also inherits.
 */
namespace PRIBEVAN
{
    public interface ICancelable
    {
        void Cancel();
    }
}
