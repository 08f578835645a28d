/*
 * Equips a named outfit on the Live2D child. The name is looked up in a fixed table that maps
 * outfit names to texture numbers, and CanInvoke rejects any name missing from it. InvokeInternal
 * records the choice in global properties and switches the controller's texture number, then hands
 * off to the base invocation.
 */
using Model;
using PRIBEVAN;
using PRIBEVAN.Events;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class ClothesEvent : GameEvent, IClothesEvent
    {
        // Storage of which clothes textures are associated with what names.
        [JsonIgnore]
        private Dictionary<string, int> _clothesDictionary = new Dictionary<string, int>()
        {
            {"Normal", 0},
            {"Birthday", 2},
            {"Misc", 3},
        };

        // --------------------------------------------------------------------------
        //  Properties
        // --------------------------------------------------------------------------

        //Which clothes need to be equipped.
        [JsonProperty("Clothes to equip", Order = 1)]
        public string ClothesToEquip { get; set; }

        //---------------------------------------------------------------------------
        // Methods - Protected
        //---------------------------------------------------------------------------

        protected override void OnInitialise()
        {
            base.OnInitialise();
            if (string.IsNullOrEmpty(ClothesToEquip))
            {
                // A null key would make ContainsKey throw. The placeholder, which isn't a table
                // key, turns missing data into a logged CanInvoke failure instead.
                ClothesToEquip = "Undefined";
            }
        }

        // Checks to see if that the clothes wanted is in the dictionary.
        public override bool CanInvoke()
        {
            if (_clothesDictionary.ContainsKey(this.ClothesToEquip))
            {
                return true;
            }
            else
            {
                Log.Error("Live2D", "Unable to invoke ClothesEvent due to " + ClothesToEquip + " does not exist in the dictionary");
            }
            return false;
        }

        // Updates Child's Clothes
        protected override bool InvokeInternal()
        {
            LAppModelProxy Live2DProxy = Singleton<Live2DManager>.Instance.Live2DController;
            // Records the outfit name as ActiveClothes and flags Today/HasChangeCloths before the
            // texture changes.
            AbstractGameProperties<GlobalProperties>.Set("ActiveClothes", this.ClothesToEquip, true);
            AbstractGameProperties<GlobalProperties>.Set("Today/HasChangeCloths", true);

            // Relies on CanInvoke having confirmed the key; an unknown name here would throw
            // KeyNotFoundException.
            Live2DProxy.Texture_No = this._clothesDictionary[this.ClothesToEquip];

            return base.InvokeInternal();
        }

    }

}
