// Stand-in for UnityEngine.UI.Extensions.ReadOnlyAttribute (Unity UI Extensions): shows a field read-only in the inspector; no inspector here.
namespace UnityEngine.UI.Extensions
{
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
