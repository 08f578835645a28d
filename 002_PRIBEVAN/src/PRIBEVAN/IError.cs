/*
 * Exposes an error message as a read-only string.
 */
namespace PRIBEVAN
{
    public interface IError
    {
        string Error { get; }
    }
}
