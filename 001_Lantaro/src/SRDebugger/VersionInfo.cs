/*
 * Holds the debugger version as a const, so other assemblies embed it when built.
 */
namespace SRDebugger
{
    public static class VersionInfo
    {
        public const string Version = "1.6.0";
    }
}
