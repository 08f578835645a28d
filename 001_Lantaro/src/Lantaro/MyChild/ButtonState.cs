/*
 * Lists the four states a button can be in, Active through Disabled.
 */
namespace Lantaro.MyChild
{
    public enum ButtonState
    {
        Active,
        Denied,
        Inactive,
        Disabled
    }
}
