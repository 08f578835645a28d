/*
 * Unity context menu attribute using one name as label and method.
 */
using UnityEngine;

namespace PRIBEVAN
{
    public class MenuMethodAttribute : ContextMenuItemAttribute
    {
        public MenuMethodAttribute(string name) : base(name, name) { }
    }
}
