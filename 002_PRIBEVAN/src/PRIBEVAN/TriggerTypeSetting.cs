using System.Diagnostics;
using PRIBEVAN.Storage;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// One trigger type's display settings, looked up by TypeName through INamed.
    /// </summary>
    [System.Serializable]
    public class TriggerTypeSetting : INamed
    {
        public string TypeName;
        public string IconResourcePath;
        public bool IsVisible;
        public Color TypeColor;

        public string Name
        {
            get { return TypeName; }
            set { TypeName = value; }
        }

        [Conditional("UNITY_EDITOR")]
        public void OnEditorPrefGUI(TriggerSettings settingsInstance)
        {

        }

        /// <summary>
        /// Returns the icon resource path is not null or empty, if it is null or empty then returns default icon type.
        /// </summary>
        public string GetIconResourcePath(string defaultPath = null)
        {
            if (!string.IsNullOrEmpty(IconResourcePath))
                return IconResourcePath;
            return defaultPath;
        }

        public string GetGizmoIconPath(string defaultPath = null)
        {
            // Strips every "Gizmos/" occurrence, so "Gizmos/DefaultTrigger" becomes
            // "DefaultTrigger".
            if (!string.IsNullOrEmpty(IconResourcePath))
                return IconResourcePath.Replace("Gizmos/", string.Empty);
            return defaultPath;
        }
    }
}
