/*
 * A UI behaviour and controller that also exposes an inner IUIBehaviour.
 */
namespace PRIBEVAN
{
    public interface IPanel : IUIBehaviour, IController, IEnable, IDisable
    {
        IUIBehaviour UIBehaviour { get; }
    }
}
