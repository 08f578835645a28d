using System;


namespace PRIBEVAN.Storage
{
    /// <summary>
    /// Transforms a string into a dropdown knowing all the named assets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class NameAttribute : UnityEngine.PropertyAttribute
    {
        /// <summary>
        /// When true, the dropdown can also leave the field empty.
        /// </summary>
        public bool AllowNull = false;
        /// <summary>
        /// Filter applied to the names offered in the dropdown.
        /// </summary>
        public string Matching;
    }
}
