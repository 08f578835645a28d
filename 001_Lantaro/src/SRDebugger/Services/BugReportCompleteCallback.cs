/*
 * Callback reporting bug report success plus an error message.
 */
namespace SRDebugger.Services
{
    public delegate void BugReportCompleteCallback(bool didSucceed, string errorMessage);
}
