namespace Partner
{
	using System;

    /// <summary>
    /// Contains methods to parse, validate and generate serialisable GUIDs
    /// </summary>
    public static class Serialisable
    {
        #region Public fields

        /// <summary>
        /// The characters that serve as the seperator 
        /// between the readable part of a GUID and the unique part
        /// </summary>
        public const string SeperatorChars = "_";

        /// <summary>
        /// The format to concatenate the readable string and 
        /// the unique random string together
        /// </summary>
        public const string GUIDFormat = "{0}" + Serialisable.SeperatorChars + "{1}";

        #endregion

        #region Public methods

        /// <summary>
        /// A quick way to generate a serialisable GUID from a serialisable
        /// If the serialisableObj already has an ID, reuses its readable part. 
        /// If not, it will generate one starting with a readeable prefix 
        /// The serialisable must implement a property that returns a Persistent ID
        /// </summary>
        public static string NewGUID(ISerialisable serialisableObj, UnityEngine.MonoBehaviour owner)
        {
            // An existing ID keeps its readable part and only gets a new unique part.
            string guidPrefix = serialisableObj.PersistantInstanceID;

            if (!IsGUID(guidPrefix))
            {
                // The prefix comes from the owner, e.g. object "Door" with component Lock gives
                // "Door:Lock_" plus a new Guid.
                guidPrefix = string.Concat(owner.gameObject.name, ":", owner.GetType().Name);
            }

            return GetGUIDString(guidPrefix);
        }

        private static string GetGUIDString(string readablePrefix)
        {
            // Keeps the text before the first separator, which then has none, so the recursion
            // stops after one step. A name containing the separator is cut too: "My_Door:Lock"
            // becomes "My".
            if (IsGUID(readablePrefix))
            {
                string subStr = readablePrefix.Substring(0, readablePrefix.IndexOf(Serialisable.SeperatorChars));
                return GetGUIDString(subStr);
            }
            return string.Format(Serialisable.GUIDFormat, readablePrefix, System.Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Returns whether the string is a GUID, that is a readable part
        /// followed by the seperator and a non-empty unique part
        /// </summary>
        public static bool IsGUID(string str)
        {
            // Only the first separator counts: "a_" fails, and "a_b_c" passes with unique part
            // "b_c".
            if (string.IsNullOrEmpty(str) || !str.Contains(Serialisable.SeperatorChars))
            {
                return false;
            }

            // Get the unique ID from the given string
            var uniquePart = str.Remove(0, str.IndexOf(Serialisable.SeperatorChars) + 1);

            // The unique part must not be empty
            if (string.IsNullOrEmpty(uniquePart))
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
