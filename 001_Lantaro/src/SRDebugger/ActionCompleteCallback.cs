/*
 * Callback reporting whether an action completed successfully.
 */
using SRF;
namespace SRDebugger
{
    public delegate void ActionCompleteCallback(bool success);
}
