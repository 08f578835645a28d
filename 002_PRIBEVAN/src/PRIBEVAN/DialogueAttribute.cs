/*
 * A rule attribute whose parameterless form targets IDialogueGameEvent including child classes.
 * The other form passes its arguments through.
 */
using System;
using PRIBEVAN.Storage;

namespace PRIBEVAN
{
    public class DialogueAttribute : RuleAttribute
    {
        public DialogueAttribute() : base(typeof(IDialogueGameEvent), true)
        {
        }

        public DialogueAttribute(Type type, bool includeChildClasses = false) : base(type, includeChildClasses)
        {
        }
    }
}
