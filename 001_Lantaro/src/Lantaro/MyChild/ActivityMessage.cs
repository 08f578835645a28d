/*
 * Custom message that hands its single string argument to the receiver's OnActivityRun.
 */
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public class ActivityMessage : AbstractCustomMessage<IActivityMessage, string>
    {
        protected override void ExecuteInterfaceMethod(IActivityMessage x, MessageData<string> eventData)
        {
            x.OnActivityRun(eventData.Arg1);
        }
    }
}
