/*
 * Callback receiving bug report progress as a float.
 */
namespace SRDebugger.Services
{
    public delegate void BugReportProgressCallback(float progress);
}
