/*
 * Chooses whether the console sits at the top or bottom.
 */
namespace SRDebugger
{
    public enum ConsoleAlignment
    {
        Top,
        Bottom,
    }
}
