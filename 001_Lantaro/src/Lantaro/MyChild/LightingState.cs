/*
 * Three lighting states: Inactive, Active and Blinking.
 */
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public enum LightingState
    {
        Inactive,
        Active,
        Blinking
    }
}
