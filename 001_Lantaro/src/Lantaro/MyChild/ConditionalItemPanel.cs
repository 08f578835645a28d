/*
 * Item panel shown only while a named inventory holds its item and a set of boolean global
 * properties pass. It listens to the inventory and to every listed property, and each update
 * either enables it and loads its sprite or disables it and unloads the sprite. Setup runs at once
 * when the ServiceManager has finished its pulse, otherwise one frame later.
 */
using Lantaro.MyChild.Inventory;
using PRIBEVAN;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild {
    public class ConditionalItemPanel : ItemPanel {
        #region Variables
        [Inventory(AllowNull = false)]
        [SerializeField]
        private string _inventoryName;

        [SerializeField]
        private bool _invertConditions;

        [SerializeField]
        [GlobalProperty(typeof(bool))]
        private List<string> _conditionBools;

        private GameInventory _inventory;
        #endregion

        #region Properties and Getters
        /// <summary>
        /// Looked up lazily and cached once found; a failed lookup is retried on the next access.
        /// </summary>
        public GameInventory Inventory {
            get {
                if(_inventory == null) {
                    _inventory = GameRules<MyChildRules>.Get<GameInventory>(_inventoryName, false);
                }
                return _inventory;
            }
        }
        #endregion

        #region Game events
        protected override void OnGameLoaded() {
            if (Singleton<ServiceManager>.Instance.FinishedPulse) {
                OnGameLoadedInternal();
            } else {
                // The delayed setup runs as a coroutine on the GameManager instance rather than on
                // this component.
                Singleton<GameManager>.Instance.StartCoroutine( DelayedOnGameLoaded ());
            }
        }
        private IEnumerator DelayedOnGameLoaded() {
            yield return null;

            OnGameLoadedInternal();
        }

        private void OnGameLoadedInternal() {
            // With an unknown inventory it logs and registers nothing, leaving the panel's state
            // unchanged.
            if(!GameRules<MyChildRules>.Contains<GameInventory>(_inventoryName)) {
                Log.Error("Panel", "Inventory " + _inventoryName + " is invalid for ConditionalItemPanel " + Name, this.gameObject);
                return;
            }

            Inventory.Register(ConditionsUpdated);

            foreach (string conditionBool in _conditionBools) {
                GlobalProperties.Register(conditionBool, OnConditionalPropertyUpdated);
            }

            // Applies the current state once, without waiting for a change.
            ConditionsUpdated();
        }

        private void OnConditionalPropertyUpdated(GameProperty arg0) {
            ConditionsUpdated ();
        }

        #endregion

        private bool ConditionalInventoryPasses() {
            return Inventory.HaveItem(_item);
        }

        /// <summary>
        /// Every listed property must be true, and an empty list passes. The inversion applies to
        /// the whole result: with A true and B false, passed is false and an inverted panel returns
        /// true. It never affects the inventory check.
        /// </summary>
        private bool ConditionalPropertiesPasses() {
            bool passed = true;

            foreach (string conditionBool in _conditionBools) {
                if(!GlobalProperties.Get<bool>(conditionBool)) {
                    passed = false;
                    break;
                }
            }

            if (_invertConditions) {
                return !passed;
            } else {
                return passed;
            }
        }

        private void ConditionsUpdated() {
            // Both the inventory check and the property check must pass for the panel to show.
            if (ConditionalInventoryPasses () && ConditionalPropertiesPasses()) {
                Enable ();
                LoadSprite ();
            } else {
                Disable ();
                UnloadSprite ();
            }
        }
    }
}
