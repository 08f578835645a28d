/*
 * Turns a three-float custom message into a TestFloat call on each receiving handler.
 */
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    /// <summary>
    /// A custom message example
    /// </summary>
    public class TestFloatMessageLargeArgs : AbstractCustomMessage<ITestFloatMessageLargeArgs, float, float, float>
    {
        /// <inheritdoc />
        protected override void ExecuteInterfaceMethod(ITestFloatMessageLargeArgs handler, MessageData<float, float, float> eventData)
        {
            // Arg1 to Arg3 map, in order, to the three floats given to the send call.
            handler.TestFloat(eventData.Arg1, eventData.Arg2, eventData.Arg3);
        }
    }
}
