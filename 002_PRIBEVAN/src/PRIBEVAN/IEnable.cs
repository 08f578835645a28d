/*
 * A single Enable call, which IEnableOverTime and IUIBehaviour build on.
 */
namespace PRIBEVAN
{
    public interface IEnable
    {
        void Enable();
    }
}
