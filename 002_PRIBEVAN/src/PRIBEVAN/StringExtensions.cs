/*
 * Extension helpers for strings: inserting separators at capital letters, finding substrings and
 * the index just past them, splitting on a separator, comparing with various case and culture
 * rules, and small edits such as capitalizing. Each method works on its input alone with no shared
 * state. The Try methods pair a bool result with an out index that is -1 on a miss.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PRIBEVAN
{
    public static class StringExtensions
    {
        public const string CarriageReturn = "\r\n";
        public const string NewLine = "\n";

        /// <summary>
        /// Puts character before each uppercase letter after the first, unless that character
        /// already precedes it. Example: "FooBar" with '_' gives "Foo_Bar", "Foo_Bar" stays
        /// unchanged, and "ABC" gives "A_B_C". The builder starts at twice the length because at
        /// most one character is added per input character.
        /// </summary>
        public static string AddCharacterBeforeCamel(this string text, char character)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var builder = new StringBuilder(text.Length * 2);
            builder.Append(text[0]);
            
            // Start at 1 since we've already added the first character, makes for easier detection of capitals below
            for (int i = 1; i < text.Length; i++)
            {
                if (char.IsUpper(text[i]) && text[i - 1] != character)
                {
                    builder.Append(character);
                }

                builder.Append(text[i]);
            }

            return builder.ToString();
        }

        public static bool TryGetIndexOf(this string chunk, string str, out int index, StringComparison comparison)
        {
            index = chunk.IndexOf(str, comparison);

            return index != -1;
        }
        
        public static bool TryGetIndexOfAny(this string chunk, IEnumerable<string> strings, out int index, out string match, StringComparison comparison)
        {
            index = IndexOfAny(chunk, strings, out match, comparison);
    
            return index != -1;
        }

        /// <summary>
        /// Returns the earliest position at which any of the strings occurs, with that string in
        /// match; if none occurs, it returns -1 with match empty. Example: "xbab" with ["a","b"]
        /// finds "a" at 2, then "b" at 1, so it returns 1 and "b". Because the test is strict, a
        /// tie at the same index keeps the string listed first.
        /// </summary>
        public static int IndexOfAny(this string chunk, IEnumerable<string> strings, out string match, StringComparison comparison)
        {
            var index = -1;
            match = string.Empty;
        	foreach(var str in strings)
        	{
                var newIndex = chunk.IndexOf(str, comparison);
                if (newIndex != -1)
                {
                    if (index == -1 || newIndex < index)
                    {
                        index = newIndex;
                        match = str;
                    }
                }
            }
            
            return index;
        }
        
        /// <summary>
        /// endsAt is the index just past the prefix, which is simply its length.
        /// </summary>
        public static bool TryGetStartWith(this string chunk, string str, out int endsAt, StringComparison comparison)
        {
            if (chunk.StartsWith(str, comparison))
            {
                endsAt = str.Length;
                return true;
            }

            endsAt = -1;
            return false;
        }
        
        /// <summary>
        /// Gives the index just past the first match. Example: "key=value" with "=" finds 3 and
        /// returns 4. On a miss, endsAt stays -1.
        /// </summary>
        public static bool TryGetEndOfIndex(this string chunk, string str, out int endsAt, StringComparison comparison)
        {
            endsAt = chunk.IndexOf(str, comparison);
            if (endsAt != -1)
            {
                endsAt = endsAt + str.Length;
            }
            else
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Splits on every occurrence, left to right, and keeps empty pieces. Example: "a,,b" with
        /// "," gives ["a","","b"], and text without the separator gives a one-item list holding the
        /// whole text.
        /// </summary>
        public static List<string> SplitSafe(this string text, string seperator)
    	{
    		var splits = new List<string>();
    
    		var count = 0;
    		while(text.Contains(seperator))
    		{
    			var splitA    = text.IndexOf(seperator);
    			var splitB    = splitA + seperator.Length;
    			var partBegin = text.Substring(0, splitA);
    			var partEnd   = text.Substring(splitB, text.Length - splitB);

    			text = partEnd;
    
    			splits.Add(partBegin);
    			
    			count++;
    			// An empty separator matches at 0 on every pass, so only this cap ends the loop.
    			// For that separator, after 101 pieces the rest is appended unsplit.
    			if(seperator.Length == 0 && count > 100)
    			{
    				Log.Error("Indexing error. Infinite loop");
    				break;
    			}
    		}
    		
    		splits.Add(text);
    		
    		return splits;
    	}

        /// <summary>
        /// Same rule as AddCharacterBeforeCamel with a space as the character.
        /// </summary>
        public static string AddSpacesBeforeCamel(this String text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var builder = new StringBuilder(text.Length * 2);
            builder.Append(text[0]);
            
            for (int i = 1; i < text.Length; i++)
            {
                if (char.IsUpper(text[i]) && text[i - 1] != ' ')
                {
                    builder.Append(' ');
                }

                builder.Append(text[i]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Joins the chars into one string, then Split with no arguments breaks it on whitespace.
        /// Example: ['a',' ','b'] gives ["a","b"].
        /// </summary>
        public static string[] ToStringArray(this char[] chars)
        {
            return new string(chars).Split();
        }

        /// <summary>
        /// Only the space character is removed; tabs and line breaks are left in place.
        /// </summary>
        public static string RemoveWhitespace(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }

            return str.Replace(" ", string.Empty);
        }

        /// <summary>
        /// Compares ignoring case under the invariant culture; string.Compare treats two nulls as
        /// equal.
        /// </summary>
        public static bool EqualsInvariant(this string str, string otherStr)
        {
            return string.Compare(str, otherStr, StringComparison.InvariantCultureIgnoreCase) == 0;
        }
        
        public static bool EqualsAnyInvariant(this string str, IEnumerable<string> otherStrs)
        {
            foreach (var otherStr in otherStrs)
            {
                if (str.EqualsInvariant(otherStr))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The default comparison is case-sensitive and uses the current culture; it stops at the
        /// first match and returns false for an empty list.
        /// </summary>
        public static bool EqualsAny(this string str, IEnumerable<string> otherStrs, StringComparison comparison = StringComparison.CurrentCulture)
        {
            foreach (var otherStr in otherStrs)
            {
                if (str.Equals(otherStr, comparison))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Null and empty count as the same value here, so "" and null compare as equal. Otherwise
        /// both strings are lowered with invariant rules before the compare, so "ABC" and "abc" are
        /// equal.
        /// </summary>
        public static bool EqualsInvariantLower(this string str, string otherStr)
        {
            var strNullOrEmpty = string.IsNullOrEmpty(str);
            var otherStrNullOrEmpty = string.IsNullOrEmpty(otherStr);
            if (strNullOrEmpty != otherStrNullOrEmpty)
            {
                return false;
            }

            if (strNullOrEmpty && otherStrNullOrEmpty)
            {
                return true;
            }

            if (!strNullOrEmpty)
            {
                str = str.ToLowerInvariant();
            }

            if (!otherStrNullOrEmpty)
            {
                otherStr = otherStr.ToLowerInvariant();
            }
            
            return string.Compare(str, otherStr) == 0;
        }
        
        public static bool EqualsAnyInvariantLower(this string str, IEnumerable<string> otherStrs)
        {
            foreach (var otherStr in otherStrs)
            {
                if (str.EqualsInvariantLower(otherStr))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Turns camel case or underscore and space separated text into words split by single
        /// spaces. Example: "my_valueName": the '_' before lowercase 'v' becomes " V" and skips the
        /// 'v', and 'N' gets a space before it, giving "my Value Name". A separator at the start,
        /// or one not followed by a lowercase letter, is simply dropped, so "_foo" gives "foo" and
        /// "a_B" gives "a B".
        /// </summary>
        public static string DeCamel(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }

            var builder = new StringBuilder();

            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == ' ' || c == '_')
                {
                    //skip white space or underscores, add the next letter capitalized;
                    if (i < s.Length - 1 && char.IsLower(s[i + 1]))
                    {
                        if (builder.Length != 0)
                        {
                            builder.Append(' ');
                            builder.Append(char.ToUpper(s[i + 1]));
                        }
                        else
                        {
                            builder.Append(s[i + 1]);
                        }

                        i++;
                    }
                }
                else if (char.IsUpper(c))
                {
                    //split on capital
                    if (builder.Length != 0)
                    {
                        builder.Append(' ');
                        builder.Append(c);
                    }
                    else
                    {
                        builder.Append(c);
                    }
                }
                else
                {
                    builder.Append(c);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Upper-cases only the first character, using the current culture; the rest is left as it
        /// is.
        /// </summary>
        public static string Capitalize(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }

            var chars = s.ToCharArray();
            chars[0] = char.ToUpper(chars[0]);
            return new string(chars);
        }

        public static bool Contains(this string str, char character)
        {
            return str.IndexOf(character) != -1;
        }

        /// <summary>
        /// Returns false for null or empty text without searching.
        /// </summary>
        public static bool ContainsAny(this string str, params char[] characters)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }

            return str.IndexOfAny(characters) != -1;
        }
    }
}
