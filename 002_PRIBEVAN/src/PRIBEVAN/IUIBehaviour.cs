/*
 * A UI controller that can be enabled or disabled and can have its behaviour cancelled.
 */
namespace PRIBEVAN
{
    public interface IUIBehaviour : IController, IEnable, IDisable
    {
        void CancelUIBehaviour();
    }
}
