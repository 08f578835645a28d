/*
 * Maps a stored value to newValue when it equals any listed former value, and otherwise returns it
 * unchanged. For example, "a" with formers {"a","b"} gives newValue, and "c" stays "c".
 */
using System;

namespace PRIBEVAN
{
    public abstract class FormerlySerializedValueAsAttribute : BaseAttribute
    {
        protected virtual T ReplaceFormerValues<T>(T value, T newValue, params T[] formerValues)
            where T : IEquatable<T>
        {
            foreach (var formerValue in formerValues)
            {
                if (value.Equals(formerValue))
                    return newValue;
            }
            return value;
        }
    }
}
