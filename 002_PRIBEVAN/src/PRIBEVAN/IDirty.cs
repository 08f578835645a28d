/*
 * Exposes a read-only IsDirty flag.
 */
namespace PRIBEVAN
{
    public interface IDirty
    {
        bool IsDirty { get; }
    }
}
