/*
 * Abstract property attribute base holding three context names and a hide-in-play flag for its
 * subclasses.
 */
using UnityEngine;

namespace PRIBEVAN
{
    public abstract class BaseAttribute : PropertyAttribute
    {
        public string RequiredInContext;
        public string UsedInContext;
        public string ShowInContext;
        public bool HideInPlay;
    }
}
