/*
 * Three parenting styles: Hopeful, Authoritative and Open.
 */
using PRIBEVAN;

namespace Lantaro.MyChild
{
    [TypeAlias]
    public enum ParentingStyle
    {
        Hopeful,
        Authoritative,
        Open
    }
}
