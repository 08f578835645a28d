/*
 * Models a named hope threshold that can be entered and exited. Its state is mirrored in a global
 * boolean property, and a configured macro list runs on each transition. OnPostProcess registers
 * that property as false under a "Hope/" path, and Enter and Exit then flip it. HasEntered guards
 * both methods, so a repeated Enter or a repeated Exit does nothing and the macros run only on a
 * real change of state.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    [DataModel]
    public class HopeTreshold : AbstractRule
    {
        public HopeTreshold()
        {
        }

        [JsonProperty("HasEntered")]
        public bool HasEntered { get; protected set; }

        [JsonProperty("HopeLostTreshold")]
        public int HopeLostThresholdValue { get; protected set; }

        [JsonProperty("EnterMacros")]
        public List<string> EnterMacros { get; protected set; }

        [JsonProperty("ExitMacros")]
        public List<string> ExitMacros { get; protected set; }

        /// <summary>
        /// For a rule named "Despair" this gives "IsDespair", which OnPostProcess registers under
        /// "Hope/IsDespair".
        /// </summary>
        public string IsActiveAndEnabledPropertyName => "Is" + Name;

        public static HopeTreshold Create(string name, int hopeValue, List<string> enterMacros, List<string> exitMacros)
        {
            return new HopeTreshold
            {
                Name = name,
                HopeLostThresholdValue = hopeValue,
                EnterMacros = enterMacros,
                ExitMacros = exitMacros
            };
        }

        protected override void OnProcess()
        {
            base.OnProcess();
            // Null macro lists from the data become empty lists, so after this step Enter and Exit
            // hand FoundAndRunMacros a list rather than null.
            if (EnterMacros == null)
            {
                EnterMacros = new List<string>();
            }

            if (ExitMacros == null)
            {
                ExitMacros = new List<string>();
            }
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
            GlobalProperties.Set(IsActiveAndEnabledPropertyName, "Hope/" + IsActiveAndEnabledPropertyName, false, true);
        }

        public void Enter()
        {
            if (HasEntered)
            {
                return;
            }
            HasEntered = true;
            GlobalProperties.Set(IsActiveAndEnabledPropertyName, true);
            ActivityService.Instance.FoundAndRunMacros(EnterMacros);
        }

        public void Exit()
        {
            if (!HasEntered)
            {
                return;
            }

            HasEntered = false;
            GlobalProperties.Set(IsActiveAndEnabledPropertyName, false);
            ActivityService.Instance.FoundAndRunMacros(ExitMacros);
        }
    }
}
