/*
 * A single Disable call, which IDisableOverTime and IUIBehaviour build on.
 */
namespace PRIBEVAN
{
    public interface IDisable
    {
        void Disable();
    }
}
