/*
 * Shows a close-up of a DocumentItem inside this object's RectTransform. UpdateActiveGameitem must
 * be called first to store the item. SpawnDocument then activates this object, checks the item and
 * its prefab path, replaces any earlier close-up with a new instance loaded from Resources, fills
 * the WorkroomCloseupInfo inside it with localised text and an optional sprite, and sets up the
 * action buttons. Each check logs and returns false on failure, which ends the chain.
 * DespawnDocument destroys the current instance.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;

    public class WorkroomCloseupSpawner : ManagedBehaviour
    {
        /// <summary>
        /// Current close-up instance; every spawn destroys the earlier one first, so this object
        /// holds one at a time.
        /// </summary>
        private GameObject _upcloseContainer;
        
        public GameObject CloseButton;

        private DocumentItem _documentItem;
        
        public GameObject ActionRespondButton;
        public TextMeshProUGUI ActionRespondButtonText;
        
        public GameObject ActionCloseButton;
        public TextMeshProUGUI ActionCloseButtonText;

        /// <summary>
        /// When true, the close button is shown and the respond button's state is left as it was.
        /// </summary>
        public bool ResponseDisabled = false;
        
        public void UpdateActiveGameitem(GameItem item)
        {
            // Anything that is not a DocumentItem, including null, is stored as null and rejected
            // when spawning.
            _documentItem = item as DocumentItem;
        }

        public void DespawnDocument()
        {
            DestroyCurrentUpCloseContainer();
        }
        
        private void DestroyCurrentUpCloseContainer()
        {
            if (this._upcloseContainer != null)
            {
                Destroy(this._upcloseContainer);
            }
        }

        public void SpawnDocument()
        {
            // Activated before the checks, so the object stays active even when spawning fails.
            base.gameObject.SetActive(true);

            if (!this.HaveNecessaryResources()) return;
            if (!this.TryInstantiatePrefab()) return;
            // A prefab lacking WorkroomCloseupInfo stays instantiated, but its buttons are not set
            // up.
            if (!this.TryAssignCloseUpInformation()) return;

            this.SetupButtonsTextAndState();
        }

        private bool HaveNecessaryResources()
        {
            if (this._documentItem == null)
            {
                Log.Error("Workroom", "Unable to spawn closeup content since there is no DocumentItem to read from", null);
                return false;
            }
            
            if (this._documentItem.UpclosePrefab == null)
            {
                Log.Error("Workroom", "Unable to spawn in prefab for upclose content, due to " + this._documentItem.Name + " not having any prefab associated", null);
                return false;
            }

            return true;
        }

        private bool TryInstantiatePrefab()
        {
            string prefabPathToSpawn = this._documentItem.UpclosePrefab;
            DestroyCurrentUpCloseContainer();

            // A missing asset, or an as-cast that gives null when the loaded asset is not a
            // GameObject, is reported by the check below. worldPositionStays is false, so the prefab keeps its own layout
            // inside this RectTransform.
            Object prefab = Resources.Load(prefabPathToSpawn);
            this._upcloseContainer = (prefab != null) ? (Instantiate(prefab, this.RectTransform, false) as GameObject) : null;
            if (this._upcloseContainer == null)
            {
                Log.Error("Workroom", "Unable to instantiate prefab " + prefabPathToSpawn, null);
                return false;
            }

            return true;
        }

        private bool TryAssignCloseUpInformation()
        {
            WorkroomCloseupInfo upclosePageInform = this._upcloseContainer.GetComponentInChildren<WorkroomCloseupInfo>();

            if (upclosePageInform == null)
            {
                Log.Error("Workroom", "Unable to set values to upclose content as there is no WorkroomCloseupInfo component in prefab", null);
                return false;
            }

            // Each field is filled only when both the widget and the item's string exist;
            // otherwise the prefab's own content stays.
            bool hasBodyText = upclosePageInform.BodyText != null;
            bool hasBodyString = string.IsNullOrEmpty(_documentItem.Body) == false;
            if (hasBodyText && hasBodyString)
            {
                upclosePageInform.BodyText.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(_documentItem.Body, _documentItem.Name, "Body");
            }

            bool hasTitleText = upclosePageInform.TitleText != null;
            bool hasTitleString = string.IsNullOrEmpty(_documentItem.Title) == false;
            if (hasTitleText && hasTitleString)
            {
                upclosePageInform.TitleText.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(_documentItem.Title, _documentItem.Name, "Title");
            }

            bool hasImage = upclosePageInform.DisplayImage != null;
            bool hasImageString = string.IsNullOrEmpty(_documentItem.UpcloseImageResource) == false;
            if (hasImage && hasImageString)
            {
                // A sprite missing from Resources leaves the prefab's image unchanged.
                Sprite image = Resources.Load<Sprite>(_documentItem.UpcloseImageResource);
                if (image != null)
                {
                    upclosePageInform.DisplayImage.sprite = image;
                }
            }

            // Only a missing WorkroomCloseupInfo counts as failure; unfilled fields still count as
            // success.
            return true;
        }

        private void SetupButtonsTextAndState()
        {
            bool hasActionButtonText = string.IsNullOrEmpty(this._documentItem.ActionButtonText) == false;
            if (hasActionButtonText)
            {
                this.ActionRespondButtonText.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(this._documentItem.ActionButtonText, this._documentItem.Name, "ActionButtonText");
                // Both buttons get the same localised text; if the item has no text, both keep
                // their existing labels.
                this.ActionCloseButtonText.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(this._documentItem.ActionButtonText, this._documentItem.Name, "ActionButtonText");
            }

            if (ResponseDisabled == true)
            {
                ActionCloseButton.SetActive(true);
            }
            else
            {
                // CanRespondTo shows exactly one of the two buttons: true shows respond and hides
                // close, false does the reverse.
                this.ActionRespondButton.SetActive(this._documentItem.CanRespondTo);
                this.ActionCloseButton.SetActive(!this._documentItem.CanRespondTo);
            }
        }
    }
