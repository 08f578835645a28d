/*
 * A handler that is both a dispatch target and a target component, and states through a
 * DispatchMode and a DispatchTargetting how events reach its children.
 */
using PRIBEVAN.Events;

namespace PRIBEVAN.Commands
{
    public interface IGoalCommandHandler : IDispatchTarget, ITargetComponent, IHandler
    {
        DispatchMode ChildDispatchMode { get; }
        DispatchTargetting ChildDispatchTargetting { get; }
    }
}
