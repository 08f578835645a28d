/*
 * One bit per parameter, so any mix fits in one int; all five set give 31.
 */
using System;
using PRIBEVAN;

namespace Lantaro.MyChild.Model
{
    [FlagsAttribute]
    public enum ChildLive2DParameters
    {
        PARAM_MUDLEFT   = 1 << 0,
        PARAM_MUDRIGHT  = 1 << 1,
        PARAM_MUDTOP    = 1 << 2,
        PARAM_MudBODY   = 1 << 3,
        PARAM_hideBODY  = 1 << 4
    };
}
