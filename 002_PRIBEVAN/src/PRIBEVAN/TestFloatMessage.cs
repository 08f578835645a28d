/*
 * Turns a one-float custom message into a call on each receiving handler's TestFloat method.
 */
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// A custom message example
    /// </summary>
    public class TestFloatMessage : AbstractCustomMessage<ITestFloatMessage, float>
    {
        /// <inheritdoc />
        protected override void ExecuteInterfaceMethod(ITestFloatMessage handler, MessageData<float> eventData)
        {
            // Arg1 holds the float passed to the latest Broadcast, DispatchTo or DeliverTo call.
            handler.TestFloat(eventData.Arg1);
        }
    }
}
