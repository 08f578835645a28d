/*
 * What an invocation acts on; None is 0 and each target has a fixed number.
 */
namespace PRIBEVAN
{
    public enum InvocationTarget
    {
        None = 0,
        Invoker = 1,
        Player = 2,
        Camera = 3,
        Target = 4
    }
}
