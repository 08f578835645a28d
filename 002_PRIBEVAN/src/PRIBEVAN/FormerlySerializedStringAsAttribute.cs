/*
 * Wraps the generic base for strings: a value equal to any former string is swapped for the new
 * one.
 */
namespace PRIBEVAN
{
    public class FormerlySerializedStringAsAttribute : FormerlySerializedValueAsAttribute
    {
        public string ReplaceFormerValues(string value, string newValue, params string[] formerValues)
        {
            return ReplaceFormerValues<string>(value, newValue, formerValues);
        }
    }
}
