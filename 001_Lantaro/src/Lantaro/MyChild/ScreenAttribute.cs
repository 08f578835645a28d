/*
 * RuleAttribute subclass whose only constructor calls RuleAttribute's parameterless constructor.
 */
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public class ScreenAttribute : RuleAttribute
    {
        public ScreenAttribute()
        {
        }
    }
}
