/*
 * UI states: inactive, enabling or disabling.
 */
namespace PRIBEVAN
{
    public enum UIState
    {
        Inactive,
        Enabling,
        Disabling
    }
}
