using System;

namespace PRIBEVAN
{
	/// <summary>
	/// Attribute used to display a message dropdown when serializing a string.
	/// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class MessageAttribute : BaseAttribute
    {
    }
}
