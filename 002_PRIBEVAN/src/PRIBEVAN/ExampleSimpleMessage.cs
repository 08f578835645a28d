/*
 * A sample message enum; as an enum it meets the struct, IConvertible and IFormattable bounds of
 * IMessageReceiver.
 */
namespace PRIBEVAN
{
    public enum ExampleSimpleMessage
    {
        Run,
        Jump,
        Squat
    }
}
