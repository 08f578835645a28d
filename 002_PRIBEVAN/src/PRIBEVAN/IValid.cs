/*
 * A single IsValid check that returns a bool.
 */
namespace PRIBEVAN
{
    public interface IValid
    {
        bool IsValid();
    }
}
