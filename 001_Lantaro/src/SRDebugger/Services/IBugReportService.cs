/*
 * Sends a bug report, taking a completion callback and an optional progress callback.
 */
namespace SRDebugger.Services
{
    public interface IBugReportService
    {
        void SendBugReport(BugReport report, BugReportCompleteCallback completeHandler, BugReportProgressCallback progressCallback = null);
    }
}
