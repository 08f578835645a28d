/*
 * Clothing inventory item that changes the Live2D character's clothes and can break. Equip first
 * unequips whatever clothing the global property LastClothingEquipped names, looked up in the
 * PlayerInventory rule. It then switches the model, updates the LastClothingEquipped and
 * ShowRippedClothing properties, and runs the macro lists. Break only marks the item as broken;
 * the swap to its BreaksInto item happens when a broken piece is later unequipped. The equipped
 * state lives in an unserialised field, so Equip and Unequip each return early when called twice
 * in a row.
 */
using System;
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class ClothingItem : GameItem, IBreakableItem, IEquippableItem
    {
        /// <summary>
        /// Not serialised and not copied by DeepCopyValues, so a loaded or copied item starts
        /// unequipped until Equip or MarkAsEquipped runs.
        /// </summary>
        private bool _isEquipped;

        public ClothingItem()
        {
        }

        #region Create And Fill
        public sealed override ItemType ItemType
        {
            get { return ItemType.Clothing; }
        }
        [JsonProperty]
        public CharacterClothing ClothingType { get; private set; }
        [JsonProperty]
        public bool IsBroken { get; private set; }
        [JsonProperty]
        public string BreaksInto { get; private set; }
        [JsonProperty]
        public string AlternateResource { get; protected set; }
        [JsonProperty]
        public List<string> OnEquipMacros { get; protected set; }
        [JsonProperty]
        public List<string> OnBrokenMacros { get; protected set; }
        [JsonProperty]
        public List<string> OnUnequipMacros { get; protected set; }

        /// <summary>
        /// Uses AlternateResource only when ChildIsKlaus returns false and the alternate is
        /// non-empty; otherwise it returns the base Resource.
        /// </summary>
        public override string GetResource()
        {
            if (!Singleton<Live2DManager>.Instance.ChildIsKlaus() && !string.IsNullOrEmpty(AlternateResource))
            {
                return AlternateResource;
            }

            return Resource;
        }

        public static void FillValues(ref ClothingItem item, string alternateResource, CharacterClothing clothingType, string breaksInto)
        {
            item.AlternateResource = alternateResource;
            item.ClothingType = clothingType;
            item.BreaksInto = breaksInto;
        }
        #endregion

        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);
            ClothingItem castToThisType = copyValuesFrom as ClothingItem;
            AlternateResource = castToThisType.AlternateResource;
            ClothingType = castToThisType.ClothingType;
            BreaksInto = castToThisType.BreaksInto;
            IsBroken = castToThisType.IsBroken;
            OnEquipMacros = castToThisType.OnEquipMacros;
            OnBrokenMacros = castToThisType.OnBrokenMacros;
            OnUnequipMacros = castToThisType.OnUnequipMacros;
        }

        /// <summary>
        /// Replaces a null AlternateResource or BreaksInto with an empty string; the three macro
        /// lists are left as they were loaded.
        /// </summary>
        protected override void OnInitialise()
        {
            base.OnInitialise();
            if(AlternateResource == null)
            {
                AlternateResource = string.Empty;
            }
            if (BreaksInto == null)
            {
                BreaksInto = string.Empty;
            }
        }

        /// <summary>
        /// Sets the flag alone, without touching the model, the global properties or the macros, so
        /// a following Equip on this instance does nothing.
        /// </summary>
        public void MarkAsEquipped()
        {
            _isEquipped = true;
        }

        #region IEquippableItem
        public void Equip()
        {
            if(_isEquipped)
            {
                return;
            }
            // Must run before LastClothingEquipped is overwritten below, since it reads that
            // property to find the previous item.
            UnequipPreviousClothing();
            LAppModelProxy live2DController = Singleton<Live2DManager>.Instance.Live2DController;
            live2DController.ChangeClothes(ClothingType);
            PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("LastClothingEquipped", Name);
            PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("ShowRippedClothing", IsBroken);
            Singleton<PRIBEVAN.ActivityService>.Instance.FoundAndRunMacros(OnEquipMacros);

            _isEquipped = true;
            // A broken item runs OnBrokenMacros on every equip, as well as when Break is called.
            if(IsBroken)
            {
                Singleton<PRIBEVAN.ActivityService>.Instance.FoundAndRunMacros(OnBrokenMacros);
            }

            if (!string.IsNullOrEmpty(PickupSFX))
            {
                Audio.AudioManager.Controller.PlayAudioEvent(PickupSFX);
            }
        }

        /// <summary>
        /// Each guard ends the call, either quietly or with a logged error: no previous name (the
        /// first equip), a name unknown to the rules, an item missing from PlayerInventory, or an
        /// item that is not clothing.
        /// </summary>
        private void UnequipPreviousClothing()
        {
            string lastEquippedClothingName = PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get<string>("LastClothingEquipped");
            if (string.IsNullOrEmpty(lastEquippedClothingName))
            {
                return;
            }

            if(!PRIBEVAN.GameRules<MyChildRules>.Contains<GameItem>(lastEquippedClothingName))
            {
                PRIBEVAN.Log.Error("Trying to unequip clothing but " + lastEquippedClothingName + " is not a GameItem");
                return;
            }

            GameInventory inventory = PRIBEVAN.GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
            GameItem item = inventory.GetItem(lastEquippedClothingName);
            if (item == null)
            {
                return;
            }
            ClothingItem previousClothingItem = item as ClothingItem;
            if (previousClothingItem == null)
            {
                PRIBEVAN.Log.Error("GameItem " + lastEquippedClothingName + " is not ClothingItem. Unable to unequip");
                return;
            }
            previousClothingItem.Unequip();
        }

        /// <summary>
        /// For an intact item this only runs OnUnequipMacros and clears the flag. A broken item
        /// also removes itself from its inventory and plays PickupSFX, then adds one BreaksInto
        /// item in its place if that name is set.
        /// </summary>
        public void Unequip()
        {
            if(!_isEquipped)
            {
                return;
            }
            Singleton<PRIBEVAN.ActivityService>.Instance.FoundAndRunMacros(OnUnequipMacros);

            _isEquipped = false;
            if (!IsBroken)
            {
                return;
            }
            Inventory.RemoveItem(this, false);
            if (!string.IsNullOrEmpty(PickupSFX))
            {
                Audio.AudioManager.Controller.PlayAudioEvent(PickupSFX);
            }
            if (string.IsNullOrEmpty(BreaksInto))
            {
                return;
            }
            Inventory.AddItem(BreaksInto, 1, false);
        }



        #endregion

        #region IBreakableItem
        /// <summary>
        /// Does not unequip or replace the item: ShowRippedClothing shows the damage at once, and
        /// the exchange for BreaksInto waits until Unequip.
        /// </summary>
        public void Break()
        {
            IsBroken = true;
            Singleton<PRIBEVAN.ActivityService>.Instance.FoundAndRunMacros(OnBrokenMacros);
            PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("ShowRippedClothing", IsBroken);
        }

        public bool IsEquipped()
        {
            return _isEquipped;
        }
        #endregion
    }
}
