/*
 * Property attribute that stores the one label string given to its constructor.
 */
using UnityEngine;

namespace PRIBEVAN.Utils
{
    public class LabelAttribute : PropertyAttribute
    {
        public string Label;

        public LabelAttribute(string Label)
        {
            this.Label = Label;
        }
    };
}
