/*
 * Crafting inventory item that advances through a list of progress images and, at the last one, is
 * replaced by the item named in Creates. Progress indexes ProgressImageResources, so n images give
 * n-1 steps, with step 0 as the starting state. IncrementProgress clamps through SetProgress, then
 * either refreshes the holding inventory or hands off to CraftedToInventory, which puts the result
 * into a destination inventory. Images come from the alternate lists when ChildIsKlaus returns
 * false, and OnProcess logs setups where the alternate and main lists disagree.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DialogueModel.TextFiles;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class CraftingItem : GameItem
    {
        /// <summary>
        /// Set through SetDestinationInventory and neither serialised nor copied; when it is empty,
        /// the finished result goes to the inventory that already holds this item.
        /// </summary>
        private string _destinationInventory;

        public CraftingItem()
        {
        }

        #region Create and Fill
        public sealed override ItemType ItemType
        {
            get { return ItemType.Crafting; }
        }
        [JsonProperty]
        protected string AlternateResource { get; set; }
        [JsonProperty]
        protected List<string> ProgressImageResources { get; set;}
        [JsonProperty]
        protected List<string> AlternateProgressImageResources { get; set; }
        [JsonProperty]
        public string CraftingParticles { get; private set; }
        [JsonProperty]
        public string OverrideParticleColors { get; private set; }
        [JsonProperty]
        public string Creates { get; private set; }
        [JsonProperty]
        public int Progress { get; private set; }

        public static void FillValues(ref CraftingItem item, string alternateResource, string creates, string craftingParticles,string overrideParticleColors, int progress, List<string> progressImageResources, List<string> alternateProgressImageResources)
        {
            item.AlternateResource = alternateResource;
            item.Creates = creates;
            item.CraftingParticles = craftingParticles;
            item.OverrideParticleColors = overrideParticleColors;
            item.Progress = progress;
            item.ProgressImageResources = progressImageResources;
            item.AlternateProgressImageResources = alternateProgressImageResources;
        }

        /// <summary>
        /// At step 0 this returns the main or alternate base resource, and later steps index the
        /// matching progress list with Progress. Here the alternate branch is chosen by
        /// AlternateResource, whereas GetResourceImageAt chooses it by the alternate list.
        /// </summary>
        public override string GetResource()
        {
            if (!Singleton<Live2DManager>.Instance.ChildIsKlaus() && !string.IsNullOrEmpty(AlternateResource))
            {
                return Progress == 0 ? AlternateResource : AlternateProgressImageResources[Progress];
            }

            return Progress == 0 ? Resource : ProgressImageResources[Progress];
        }

        public string GetCurrentProgressResource()
        {
            return GetResourceImageAt(Progress);
        }

        /// <summary>
        /// At the last step Progress + 1 equals the list count, so this logs an error and falls
        /// back to the first image.
        /// </summary>
        public string GetNextProgressResource()
        {
            return GetResourceImageAt(Progress + 1);
        }

        private string GetResourceImageAt(int index)
        {
            // The fallback image always comes from the main list, even when alternates are in use.
            if (index < 0 || index >= ProgressImageResources.Count)
            {
                PRIBEVAN.Log.Error("Invalid index " + index + " at CraftingItem " + Name);
                return ProgressImageResources[0];
            }

            if (!Singleton<Live2DManager>.Instance.ChildIsKlaus() && !AlternateProgressImageResources.IsNullOrEmpty())
            {
                return AlternateProgressImageResources[index];
            }

            return ProgressImageResources[index];
        }
        #endregion

        #region Helper Methods / Extension Methods
        public void SetDestinationInventory(string inventory)
        {
            _destinationInventory = inventory;
        }

        /// <summary>
        /// Example with four images: steps run from 0 to 3. At Progress 2 an increment reaches 3,
        /// IsFinished becomes true, and the item is crafted out instead of the inventory being
        /// refreshed.
        /// </summary>
        public void IncrementProgress()
        {
            SetProgress(Progress + 1);
            if (!IsFinished())
            {
                Inventory.RefreshInventory();
            }
            else
            {
                if (string.IsNullOrEmpty(_destinationInventory))
                {
                    CraftedToInventory(Inventory.Name);
                }
                else
                {
                    CraftedToInventory(_destinationInventory);
                }
            }
        }

        /// <summary>
        /// Clamps to the range 0 through Count-1, so calls past the end stay on the last step.
        /// </summary>
        public void SetProgress(int newProgress)
        {
            Progress = Mathf.Clamp(newProgress, 0, ProgressImageResources.Count-1);
        }

        public bool IsFinished()
        {
            return Progress >= ProgressImageResources.Count-1;
        }

        /// <summary>
        /// Total steps minus the current step; for example, four images at Progress 1 leave 3 - 1 =
        /// 2.
        /// </summary>
        public int GetRemainingSteps()
        {
            return ProgressImageResources.Count -1 - Progress;
        }

        public int GetTotalSteps()
        {
            return ProgressImageResources.Count-1;
        }

        public int GetCurrentStep()
        {
            return Progress;
        }

        /// <summary>
        /// The destination is looked up before anything changes, so an unknown name logs an error
        /// and leaves this item in place. Otherwise this item is removed and one Creates item is
        /// added to the destination. Achievement counters are then checked, and the ingredient and
        /// result names are stored in global properties.
        /// </summary>
        public void CraftedToInventory(string destinationInventoryName)
        {
            GameInventory otherInventory = PRIBEVAN.GameRules<MyChildRules>.Get<GameInventory>(destinationInventoryName);
            if (otherInventory == null)
            {
                PRIBEVAN.Log.Error("Inventory name " + destinationInventoryName + " is invalid, unable to finish crafting item " + Name);
                return;
            }
            Inventory.RemoveItem(this);
            otherInventory.AddItem(Creates, 1, false);
            CheckAchievement.Instance.MendClothesCountAchievement(Creates);
            CheckAchievement.Instance.HandcraftCountAchievement(otherInventory);
            PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("LastCraftedIngredient", Name);
            PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("LastCraftedItem", Creates);
        }
        #endregion

        /// <summary>
        /// The image lists are assigned by reference, so the copy shares them with its source.
        /// </summary>
        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);
            CraftingItem castToThisType = copyValuesFrom as CraftingItem;
            AlternateResource = castToThisType.AlternateResource;
            Creates = castToThisType.Creates;
            CraftingParticles = castToThisType.CraftingParticles;
            OverrideParticleColors = castToThisType.OverrideParticleColors;
            Progress = castToThisType.Progress;
            ProgressImageResources = castToThisType.ProgressImageResources;
            AlternateProgressImageResources = castToThisType.AlternateProgressImageResources;
        }

        /// <summary>
        /// Replaces nulls with empty values and raises a negative Progress to 0, so later list
        /// counts and string checks have values to read; OverrideParticleColors is handled in
        /// OnProcess instead.
        /// </summary>
        protected override void OnInitialise()
        {
            base.OnInitialise();
            if (Creates == null)
            {
                Creates = string.Empty;
            }
            if (Progress < 0)
            {
                Progress = 0;
            }
            if (CraftingParticles == null)
            {
                CraftingParticles = string.Empty;
            }
            if (ProgressImageResources == null)
            {
                ProgressImageResources = new List<string>();
            }
            if (AlternateProgressImageResources == null)
            {
                AlternateProgressImageResources = new List<string>();
            }
        }

        protected override void OnProcess()
        {
            base.OnProcess();
            if (!string.IsNullOrEmpty(AlternateResource) && AlternateProgressImageResources.IsNullOrEmpty())
            {
                PRIBEVAN.Log.Error("CraftingItem " + Name + " has alternate resource, must fill out AlternateProgressImageResources as well");
            }

            // Passes when the alternate list is empty or exactly as long as the main list; for
            // example, 4 main and 3 alternate images logs an error.
            if ((AlternateProgressImageResources.Count == ProgressImageResources.Count) == false && AlternateProgressImageResources.Count != 0)
            {
                PRIBEVAN.Log.Error("CraftingItem " + Name + " doesn't have equal count of AlternateProgressImageResources as ProgressImageResources. Needs to be either 0 (if no alternate) or equal amount");
            }

            if (OverrideParticleColors == null)
            {
                OverrideParticleColors = string.Empty;
            }
        }
    }
}
