using System;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Attribute used to create a selection dropdown of a list of commands.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class CommandAttribute : BaseAttribute
    {
        /// <summary>
        /// Treated as no command. Base command lists map this key to a NullObjectCommand.
        /// </summary>
        public const string DefaultCommandName = "None";
    }
}
