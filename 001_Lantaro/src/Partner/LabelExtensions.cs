using System;
using System.Collections.Generic;

namespace Partner
{
    /// <summary>
    /// Label checks for labelled rules (activities, items, traits...). An object without labels has
    /// none of them.
    /// </summary>
    public static class LabelExtensions
    {
        public static bool HasLabel(this ILabelled labelled, string label, StringComparison comparison)
        {
            if (labelled.Labels == null) return false;
            foreach (string own in labelled.Labels)
            {
                if (string.Equals(own, label, comparison)) return true;
            }
            return false;
        }

        /// <summary>
        /// True when every one of the labels is held.
        /// </summary>
        public static bool HasAllLabels(this ILabelled labelled, IEnumerable<string> labels, StringComparison comparison)
        {
            foreach (string label in labels)
            {
                if (!labelled.HasLabel(label, comparison)) return false;
            }
            return true;
        }

        /// <summary>
        /// True when at least one of the labels is held.
        /// </summary>
        public static bool HasAnyLabels(this ILabelled labelled, IEnumerable<string> labels, StringComparison comparison)
        {
            foreach (string label in labels)
            {
                if (labelled.HasLabel(label, comparison)) return true;
            }
            return false;
        }
    }
}
