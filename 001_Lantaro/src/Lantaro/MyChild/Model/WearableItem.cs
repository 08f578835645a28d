/*
 * Wearable inventory item shown on the Live2D model by setting a list of named parameters. Equip
 * sets each known parameter to 1 and Unequip sets it back to 0, and an unserialised flag makes
 * repeated calls do nothing. Names missing from Live2DDictionaryMapping are skipped at runtime and
 * reported, with the closest known name, during OnPreProcess. Break unequips the item, removes it
 * and adds its BreaksInto replacement at once.
 */
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;
using DialogueModel.TextFiles;

namespace Lantaro.MyChild.Model
{
    public class WearableItem : GameItem, IEquippableItem, IBreakableItem
    {
        /// <summary>
        /// Not serialised or copied, so every loaded or copied instance starts unequipped.
        /// </summary>
        bool _isEquipped;
        public WearableItem()
        {
        }

        #region Create And Fill
        public sealed override ItemType ItemType
        {
            get { return ItemType.Wearable; }
        }
        [JsonProperty]
        public List<string> Live2DParamNames { get; protected set; }
        [JsonProperty]
        public string BreaksInto { get; private set; }

        public static void FillValues(ref WearableItem item, List<string> live2DParamNames, string breaksInto)
        {
            item.Live2DParamNames = live2DParamNames;
            item.BreaksInto = breaksInto;
        }
        #endregion

        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);
            WearableItem castToThisType = copyValuesFrom as WearableItem;

            Live2DParamNames = castToThisType.Live2DParamNames;
            BreaksInto = castToThisType.BreaksInto;
        }

        #region IEquippableItem
        public void Equip()
        {
            if(_isEquipped)
            {
                return;
            }
            // A name missing from the mapping is skipped without a message here; OnPreProcess is
            // where such names are reported.
            foreach(string paramName in Live2DParamNames)
            {
                if(!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(paramName))
                {
                    continue;
                }
                LAppModel model = Singleton<Live2DManager>.Instance.Live2DController.GetModel();
                model.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[paramName], 1.0f);
            }
            _isEquipped = true;
            if (!string.IsNullOrEmpty(PickupSFX))
            {
                Audio.AudioManager.Controller.PlayAudioEvent(PickupSFX);
            }
        }

        public bool IsEquipped()
        {
            return _isEquipped;
        }

        /// <summary>
        /// Mirror of Equip: resets each known parameter to 0, clears the flag and plays PickupSFX
        /// if it is set.
        /// </summary>
        public void Unequip()
        {
            if(!_isEquipped)
            {
                return;
            }

            foreach (string paramName in Live2DParamNames)
            {
                if (!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(paramName))
                {
                    continue;
                }
                LAppModel model = Singleton<Live2DManager>.Instance.Live2DController.GetModel();
                model.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[paramName], 0.0f);
            }
            _isEquipped = false;
            if (!string.IsNullOrEmpty(PickupSFX))
            {
                Audio.AudioManager.Controller.PlayAudioEvent(PickupSFX);
            }
        }
        #endregion

        #region IBreakableItem
        /// <summary>
        /// Unequip runs first so the parameters go back to 0 before the item leaves its inventory;
        /// if the item was not equipped, that call does nothing. The item is then removed and, when
        /// BreaksInto is set, one replacement is added straight away.
        /// </summary>
        public void Break()
        {
            Unequip();
            Inventory.RemoveItem(this, false);
            if (string.IsNullOrEmpty(BreaksInto))
            {
                return;
            }
            Inventory.AddItem(BreaksInto, 1, false);
        }
        #endregion

        protected override void OnPreProcess()
        {
            base.OnPreProcess();

            // An empty or null list logs an error, except for the item named Flag, which returns
            // before any checks.
            if (Live2DParamNames.IsNullOrEmpty())
            {
                if (Name == "Flag")
                    return;

                PRIBEVAN.Log.Error("GameItem", "Wearable " + Name + " has blank name for Live2DParamName");
            }

            // Each unknown name logs an error that includes the closest key found by
            // RuleUtil.FindClosestMatch, which helps correct the data.
            foreach(string paramName in Live2DParamNames)
            {
                if(!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(paramName))
                {
                    PRIBEVAN.Log.Error("GameItem", "Wearable " + Name + " Live2DParamName " + paramName + " is not a valid parameter in Live2DDictionaryMapping, closet match is " + PRIBEVAN.RuleUtil.FindClosestMatch(paramName, Live2DDictionaryMapping.Live2DParameterDictionary.Keys.ToArray()));
                }
            }
        }
    }
}
