/*
 * Lists where the character is or what it is doing. Available is first, so it is the default value
 * zero.
 */
using PRIBEVAN;

namespace Lantaro.MyChild.Model
{
    [TypeAlias]
    public enum AwayState
    {
        Available,
        School,
        PlayingWithFriends,
        Ill,
        HideAndSeek,
        InBed,
        OnBedStudy,
        OnBedDrawing,
        UnderBed,
        InCloset,
        TiedToTree,
        SittingTrain,
        StandingTrain,
        Trauma
    };
}
