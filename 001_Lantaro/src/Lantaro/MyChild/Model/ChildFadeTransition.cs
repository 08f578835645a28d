/*
 * Three fade speeds for child transitions: Instant, Fast and Slow.
 */
using PRIBEVAN;

namespace Lantaro.MyChild.Model
{
    [TypeAlias]
    public enum ChildFadeTransition
    {
        Instant,
        Fast,
        Slow
    }
}
