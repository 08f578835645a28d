/*
 * Names when a value is set: not at all, on enter or on exit.
 */
namespace PRIBEVAN.Anim
{
    public enum SetDuring
    {
        None,
        OnEnter,
        OnExit
    }
}
