/*
 * Names six modes a character can be in, from Happy through Trauma.
 */
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public enum CharacterMode
    {
        Happy,
        Sad,
        Shame,
        Anxious,
        Angry,
        Trauma
    }
}
