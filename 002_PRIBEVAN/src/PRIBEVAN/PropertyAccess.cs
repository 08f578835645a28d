/*
 * Access level of a property: write, read or internal.
 */
namespace PRIBEVAN
{
    public enum PropertyAccess
    {
        Write,
        Read,
        Internal
    }
}
