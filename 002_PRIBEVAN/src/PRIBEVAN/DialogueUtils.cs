using System;
using UnityEngine;

namespace PRIBEVAN
{
    public static class DialogueUtils
    {
        /// <summary>
        /// Returns the text after the first $, or the whole string when there is no $. A trailing $
        /// with nothing after it returns empty.
        /// </summary>
        public static string ParseVariableName(string variable)
        {
            int nullSelectIndex = variable.IndexOf('$');
            int stringStartIndex = nullSelectIndex + 1;

            //If no variable specifier is found and we're at the end of the string, it is an error.
            if (nullSelectIndex != -1 && variable.Length == stringStartIndex)
            {
                Log.Error("Dialogue", "Invalid variable name, no Name after special character '$' in string: " + variable);
                return string.Empty;
            }


            //Return everything between the special character and the end of the string
            //$varName => varName
            return variable.Substring(stringStartIndex);
        }

        /// <summary>
        /// Splits on single spaces. "$gold &gt; 5" gives gold, &gt;, 5. "$gold 5" defaults to ==.
        /// "$flag" means flag == true. Any other count returns false with empty parts.
        /// </summary>
        public static bool GetConditionParts(string conditionalText, out string varName, out string op, out string value)
        {
            string[] parts = conditionalText.Split(' ');
            int partssize = parts.Length;
            //We have complete conditional
            if (partssize == 3)
            {
                varName = ParseVariableName(parts[0]);
                op = parts[1];
                value = parts[2];
            }
            //We havent specified a comparison operator, defaults to equal
            else if (partssize == 2)
            {
                varName = ParseVariableName(parts[0]);
                op = "==";
                value = parts[1];
            }
            //Does this even make sense, should only be a bool value then,
            //but what about variables native to enums then?
            else if (partssize == 1)
            {
                varName = ParseVariableName(parts[0]);
                op = "==";
                value = "true";
                return true;
            }
            else
            {
                Log.Error("Dialogue", "Invalid conditional: '" + conditionalText + "' unexpected number of parts: " + partssize);
                varName = string.Empty;
                op = string.Empty;
                value = "TRUE";
                return false;
            }

            return true;
        }
    }
}
