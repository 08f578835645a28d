/*
 * Runs with a GameObject and reports whether it already has a predefined target.
 */
namespace PRIBEVAN.Commands
{
    public interface ITriggerCommand : IRunWithObject
    {
        bool HasPredefinedTarget();
    }
}
