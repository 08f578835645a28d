/*
 * Selects where audio plays: globally, on the player, on the target or on the invoker.
 */
namespace PRIBEVAN
{
    public enum AudioPlayMode
    {
        Global,
        Player,
        OnTarget,
        OnInvoker
    }
}
