/*
 * Lists the character's facial moods, from Blank through PostAbuse, with Extreme, Mid and Low
 * grades for several emotions.
 */
using PRIBEVAN;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Values are numbered implicitly from zero in declaration order, so inserting a member shifts
    /// the number of every later one.
    /// </summary>
    [TypeAlias]
    public enum Mood
    {
        Blank,
        Sad,
        Happy,
        Unhappy,
        Angry,
        Drowsy,
        Excited,
        Sleeping,
        Pouty,
        Grumpy,
        Filthy,
        MouthOpen,
        ExtremeSad,
        ExtremeAngry,
        ExtremeHappy,
        ExtremeAnxious,
        ExtremeTired,
        ExtremeShame,
        MidSad,
        MidAngry,
        MidHappy,
        MidAnxious,
        MidTired,
        MidShame,
        LowSad,
        LowAngry,
        LowHappy,
        LowAnxious,
        LowTired,
        LowShame,
        ExtremeTraumatized,
        MidTraumatized,
        LowTraumatized,
        Anxious,
        TiredButHappy,
        TiredButAngry,
        PostAbuse
    }
}
