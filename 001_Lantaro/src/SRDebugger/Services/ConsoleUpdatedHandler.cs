/*
 * Handler invoked with the console service that was updated.
 */
namespace SRDebugger.Services
{
    public delegate void ConsoleUpdatedEventHandler(IConsoleService console);
}
