/*
 * Whether to disable the whole GameObject or only a Behaviour.
 */
namespace PRIBEVAN.Utils
{
    public enum Disable
    {
        GameObject,
        Behaviour
    }
}
