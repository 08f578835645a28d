/*
 * ScriptableObject holding a list of per-type trigger settings plus resource paths for a logo and
 * default gizmo icons. Initialise ignores its arguments, calls the empty Reset, sets Initialised
 * and calls the empty OnInitialise. IsValid depends only on the list.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace PRIBEVAN
{
    public class TriggerSettings : ScriptableObject, IInitialiseWithArgs, IValid
    {
        public const string PRIBEVANLogo = "PRIBEVAN/pribevan_logo";
        public const string DefaultTrigger = "Gizmos/DefaultTrigger";
        public const string DefaultAreaTrigger = "Gizmos/DefaultAreaTrigger";

        public class TriggerTypes
        {
            public const string Area = "Area";
        }

        public List<TriggerTypeSetting> TriggerTypeSettings;

        public void Reset()
        {

        }

        /// <summary>
        /// Editor-only: calls are compiled out when UNITY_EDITOR is not defined.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        public void OnEditorPrefGUI()
        {
            if (TriggerTypeSettings.IsNullOrEmpty())
                return;

            foreach (var item in TriggerTypeSettings)
            {
            }
        }

        public bool Initialised { get; set; }
        public void Initialise(params object[] args)
        {
            Reset();
            this.Initialised = true;
            OnInitialise();
        }

        public bool IsValid()
        {
            // Invalid whenever IsNullOrEmpty holds for the list.
            if (TriggerTypeSettings.IsNullOrEmpty())
                return false;
            return true;
        }

        public void OnInitialise() { }
    }
}
