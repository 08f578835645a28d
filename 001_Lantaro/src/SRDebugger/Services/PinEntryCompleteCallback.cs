/*
 * Callback reporting whether a valid pin was entered.
 */
namespace SRDebugger.Services
{
    public delegate void PinEntryCompleteCallback(bool validPinEntered);
}
