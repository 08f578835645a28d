/*
 * Whether dialogue waits for input or closes after display; the fixed values 0 and 1 keep stored
 * numbers stable.
 */
namespace PRIBEVAN
{
    public enum DialogueDisplayMode
    {
        WaitForInput = 0,
        DisplayAndClose = 1
    }
}
