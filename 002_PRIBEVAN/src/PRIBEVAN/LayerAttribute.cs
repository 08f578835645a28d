/*
 * Marks a field for a layer selector, with AllowUntagged as an option. Its static lookups throw
 * NotImplementedException outside editor code, so runtime code cannot call them.
 */
using System;

namespace PRIBEVAN
{
    /// <summary>
    /// Attribute to make a string field a Layer selector
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class LayerAttribute : BaseAttribute
    {
        public bool AllowUntagged;

        public static bool IsLayer(string layer)
        {
            throw new NotImplementedException("Could not get tag outside of editor code");
        }

        public static int GetIndex(string layer)
        {
            throw new NotImplementedException("Could not get position of tag outside of editor code");
        }
    }
}
