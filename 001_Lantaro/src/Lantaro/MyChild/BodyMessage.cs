/*
 * Custom message that passes a touched body part and its input type on to the receiver's
 * OnBodyTouched.
 */
using PRIBEVAN;
using Partner;

namespace Lantaro.MyChild
{
    public class BodyMessage : AbstractCustomMessage<IBodyMessage, BodyPart, BodyInputType>
    {
        protected override void ExecuteInterfaceMethod(IBodyMessage handler, MessageData<BodyPart, BodyInputType> eventData)
        {
            handler.OnBodyTouched(eventData.Arg1, eventData.Arg2);
        }
    }
}
