using System;

namespace PRIBEVAN
{
    /// <summary>
    /// Attribute to make a string field a tag selector
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class TagAttribute : BaseAttribute
    {
        public bool AllowUntagged;
        
		/// <summary>
		/// Both lookups always throw, so tag checks must be done from editor code.
		/// </summary>
		public static bool IsTag(string tag)
		{
            throw new NotImplementedException("Could not get tag outside of editor code");
        }

		public static int GetIndex(string tag)
		{
            throw new NotImplementedException("Could not get position of tag outside of editor code");
        }
	}
}
