/*
 * Field attribute that can be repeated and inherited, adding nothing to BaseAttribute's fields.
 */
using System;

namespace PRIBEVAN
{
    [AttributeUsage(AttributeTargets.Field,
                    Inherited = true,
                    AllowMultiple = true)]
    public class ContextAttribute : BaseAttribute
    {
    }
}
