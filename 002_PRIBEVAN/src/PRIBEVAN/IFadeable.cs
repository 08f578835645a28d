/*
 * Exposes a read-only fade time as a float.
 */
namespace PRIBEVAN
{
    public interface IFadeable
    {
        float FadeTime { get; }
    }
}
