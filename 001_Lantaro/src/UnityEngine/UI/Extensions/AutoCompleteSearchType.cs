/*
 * Two search choices, ArraySort or Linq, with ArraySort as the zero default.
 */
namespace UnityEngine.UI.Extensions
{
    public enum AutoCompleteSearchType { ArraySort, Linq }
}
