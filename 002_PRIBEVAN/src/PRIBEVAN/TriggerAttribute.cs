/*
 * Marker attribute deriving from BaseAttribute with no members of its own.
 */
namespace PRIBEVAN
{
    public class TriggerAttribute : BaseAttribute { }
}
