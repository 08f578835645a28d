/*
 * Severity of a handler message: info, warning or error.
 */
namespace PRIBEVAN
{
    public enum HandlerMessageType
    {
        Info,
        Warning,
        Error
    }
}
