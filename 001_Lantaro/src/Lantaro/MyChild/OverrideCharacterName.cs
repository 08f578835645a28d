/*
 * None and DontOverride share value zero, so both mean no override.
 */
namespace Lantaro.MyChild
{
    public enum OverrideCharacterName
    {
        DontOverride = 0,
        Klaus = 1,
        Karin = 2,
        None = DontOverride
    }
}
