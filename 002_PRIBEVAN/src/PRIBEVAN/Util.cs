/*
 * Enum parsing helpers that succeed only when Enum.IsDefined accepts the string. Because IsDefined
 * is case-sensitive, the ignore-case flag passed to Parse never widens what is accepted. A
 * non-enum type returns false instead of throwing.
 */
using System;

namespace PRIBEVAN
{
	public static class Util
	{
		/// <summary>
		/// Tries to parse an enum defined at compile time.
		/// </summary>
		public static bool TryParseEnum<T>(string str, out T value) where T : struct, IConvertible, IFormattable
		{
			var type = typeof (T);

			if (!(type.IsEnum))
			{
				value = default(T);
				return false;
			}

			var defined = Enum.IsDefined(type, str);

			if(defined)
			{
				value = (T) Enum.Parse(type, str, true);
				return true;
			}

			value = default(T);
			return false;
		}

		/// <summary>
		/// Tries to parse an enum.
		/// </summary>
		public static bool TryParseEnum(string str, Type type, out object value)
		{
			if (!type.IsEnum)
			{
				value = null;
				return false;
			}

			var defined = Enum.IsDefined(type, str);

			if (defined)
			{
				value = Enum.Parse(type, str, true);
				return true;
			}

			// On failure the out value is the first enum name as a string, not an enum value; it
			// is null when the enum has no names.
			var names = Enum.GetNames(type);

			if (names.Length > 0)
				value = names[0];
			else
				value = null;

			return false;
		}
	}
}
