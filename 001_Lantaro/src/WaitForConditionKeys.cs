/*
 * Holds two condition key strings whose values match their names.
 */
using UnityEngine;

public static class WaitForConditionKeys
{
    public const string WaitForClean  = "WaitForClean";
    public const string WaitForFull   = "WaitForFull";
}
