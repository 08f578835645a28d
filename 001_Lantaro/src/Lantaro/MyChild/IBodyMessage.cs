/*
 * Message interface whose handler receives the touched BodyPart and the input kind.
 */
using Partner;

namespace Lantaro.MyChild
{
    public interface IBodyMessage : PRIBEVAN.ICustomMessage<BodyPart, BodyInputType>
    {
        void OnBodyTouched( BodyPart bodyLocation, BodyInputType inputEventType );
    }
}
