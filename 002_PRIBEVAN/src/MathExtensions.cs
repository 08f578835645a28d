/*
 * Extension helpers for integers, floats, doubles and vectors: counting decimal digits, truncating
 * and rounding, clamping to one or both bounds, stepping a value toward a bound, and squared
 * distance. Each method takes its value-type argument by copy and returns the result, so callers
 * must assign the return value. The increment and decrement helpers finish through the one-sided
 * clamp overloads, and they report a negative step through the project's log but still apply it.
 */
using System;
using UnityEngine;

public static class MathExtensions
{
    /// <summary>
    /// Counts the decimal digits of the magnitude by dividing by ten until the quotient drops below
    /// 1. For example, -4520 becomes 4520, then 452, 45, 4 and 0, which gives 4. Zero counts as one
    /// digit. Math.Abs throws OverflowException for int.MinValue.
    /// </summary>
    public static int AbsLength(this int number)
    {
        number = Math.Abs(number);

        var length = 1;

        while ((number /= 10) >= 1)
            length++;

        return length;
    }

    public static float Truncate(this float value)
    {
        return (float)Math.Truncate(value);
    }

    /// <summary>
    /// Shifts the value left by digits decimal places, drops the fraction toward zero and shifts
    /// back, in double precision. For 3.14159 with digits 2, shift is 100, 314.159 truncates to
    /// 314, and 314 / 100 gives 3.14. The final cast to float can leave the nearest binary value
    /// rather than exactly 3.14.
    /// </summary>
    public static float Truncate(this float value, int digits)
    {
        double shift = Math.Pow(10, digits);
        var result = Math.Truncate(shift * value) / shift;
        return (float)result;
    }

    /// <summary>
    /// Same digit count as AbsLength but without taking the magnitude, so any negative input gives
    /// 1: -4520 / 10 is -452, which fails the &gt;= 1 test at once.
    /// </summary>
    public static int Length(this int number)
    {
        var length = 1;

        while ((number /= 10) >= 1)
            length++;

        return length;
    }

    public static float Round(this float value, int decimals)
    {
        return (float) Math.Round(value, decimals);
    }

    /// <summary>
    /// The min check runs before the max check, so if min is greater than max, a value below min
    /// ends as max. This is not an extension method, so it is called as MathExtensions.Clamp.
    /// </summary>
    public static T Clamp< T>(T value, T min, T max)
    where T : IComparable
    {
        PRIBEVAN.Log.ErrorIf("Utils", value == null, "Value is null");

        if (value.CompareTo(min) < 0)
        {
            value = min;
        }

        if (value.CompareTo(max) > 0)
        {
            value = max;
        }

        return value;
    }

    /// <summary>
    /// Clamps only from above and leaves lower values untouched; NaN passes through unchanged
    /// because comparisons with NaN are false.
    /// </summary>
    public static float ClampUpper(this float value, float upperBound)
    {
        if (value > upperBound)
            value = upperBound;

        return value;
    }

    public static double ClampUpper(this double value, double upperBound)
    {
        if (value > upperBound)
            value = upperBound;

        return value;
    }

    public static int ClampUpper(this int value, int upperBound)
    {
        if (value > upperBound)
            value = upperBound;

        return value;
    }

    public static float ClampLower(this float value, float lowestBound)
    {
        if (value < lowestBound)
            value = lowestBound;

        return value;
    }

    public static double ClampLower(this double value, double lowestBound)
    {
        if (value < lowestBound)
            value = lowestBound;

        return value;
    }

    public static int ClampLower(this int value, int lowestBound)
    {
        if (value < lowestBound)
            value = lowestBound;

        return value;
    }

    /// <summary>
    /// Adds the step and then caps the sum, so 8 stepped by 5 toward 10 returns 10. A negative step
    /// is logged yet still applied, which moves the value away from the bound.
    /// </summary>
    public static float IncrementUntil(this float value, float incrementBy, float upperBound)
    {
        PRIBEVAN.Log.ErrorIf("Math", incrementBy < 0.0f, "Incrementing by a negative value will decrement the value. It will never reach the Upper Bound");
        value += incrementBy;
        return value.ClampUpper(upperBound);
    }

    public static double IncrementUntil(this double value, double incrementBy, double upperBound)
    {
        PRIBEVAN.Log.ErrorIf("Math", incrementBy < 0, "Incrementing by a negative value will decrement the value. It will never reach the Upper Bound");
        value += incrementBy;
        return value.ClampUpper(upperBound);
    }

    /// <summary>
    /// Integer addition is unchecked by default, so a sum past int.MaxValue wraps negative before
    /// the cap is applied.
    /// </summary>
    public static int IncrementUntil(this int value, int incrementBy, int upperBound)
    {
        PRIBEVAN.Log.ErrorIf("Math", incrementBy < 0, "Incrementing by a negative value will decrement the value. It will never reach the Upper Bound");
        value += incrementBy;
        return value.ClampUpper(upperBound);
    }

    /// <summary>
    /// Mirror of IncrementUntil: subtracts and then floors at the bound, so 3 stepped by 5 toward 0
    /// returns 0.
    /// </summary>
    public static float DecrementUntil(this float value, float decrementBy, float lowerBound)
    {
        PRIBEVAN.Log.ErrorIf("Math", decrementBy < 0.0f, "Decrementing by a negative value will increment the value. It will never reach the Lower Bound");
        value -= decrementBy;
        return value.ClampLower(lowerBound);
    }

    public static double DecrementUntil(this double value, double decrementBy, double lowerBound)
    {
        PRIBEVAN.Log.ErrorIf("Math", decrementBy < 0, "Decrementing by a negative value will increment the value. It will never reach the Lower Bound");
        value -= decrementBy;
        return value.ClampLower(lowerBound);
    }

    public static int DecrementUntil(this int value, int decrementBy, int lowerBound)
    {
        PRIBEVAN.Log.ErrorIf("Math", decrementBy < 0, "Decrementing by a negative value will increment the value. It will never reach the Lower Bound");
        value -= decrementBy;
        return value.ClampLower(lowerBound);
    }

    /// <summary>
    /// The squared distance between two points, which orders like the distance without a root.
    /// </summary>
    public static float DistanceSquared(this Vector3 from, Vector3 to)
    {
        return (to - from).sqrMagnitude;
    }
}
