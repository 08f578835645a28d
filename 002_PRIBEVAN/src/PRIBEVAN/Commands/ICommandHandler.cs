/*
 * A handler that exposes a run command string plus an array of command strings.
 */
namespace PRIBEVAN.Commands
{
    public interface ICommandHandler : IHandler
    {
        string RunCommand { get; }

        string[] Commands { get; }
    }
}
