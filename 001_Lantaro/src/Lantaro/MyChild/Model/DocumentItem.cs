/*
 * Document inventory item carrying a title, a body, a close-up prefab and image, button and
 * response texts, and archive and response flags. FillValues sets the serialised values.
 * OnInitialise turns null texts into empty ones and refuses the combination of allowing a response
 * while skipping search. UseMacros runs the SendLetterMacros list through the activity service.
 * GetTextsForLocalising hands five texts to localisation, with the title and body length limits
 * chosen by the close-up prefab path.
 */
using System.Collections.Generic;
using DialogueModel.TextFiles;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild.Model
{
    public class DocumentItem : GameItem, IMailArchive
    {
        public DocumentItem()
        {
        }

        #region Create and Fill
        public sealed override ItemType ItemType
        {
            get { return ItemType.Document; }
        }
        [Newtonsoft.Json.JsonProperty]
        public bool CanBeArchived { get; private set; }
        [Newtonsoft.Json.JsonProperty]
        public bool IsArchived { get; private set; }
        [Newtonsoft.Json.JsonProperty]
        public bool CanRespondTo { get; private set; }
        public bool HaveRespond { get; private set; }
        [Newtonsoft.Json.JsonProperty]
        public bool SkipSearching { get; private set; }
        [Newtonsoft.Json.JsonProperty]
        public int DueDate { get; private set; }
        [Newtonsoft.Json.JsonProperty]
        public string Title { get; private set;}
        [Newtonsoft.Json.JsonProperty]
        public string Body { get; private set; }
        [Newtonsoft.Json.JsonProperty]
        public string UpclosePrefab { get; private set; }
        [Newtonsoft.Json.JsonProperty]
        public string UpcloseImageResource { get; private set; }
        [Newtonsoft.Json.JsonProperty]
        public string ActionButtonText { get; private set; }
        [Newtonsoft.Json.JsonProperty]
        public string ResponseText { get; private set;}
        [Newtonsoft.Json.JsonProperty]
        public string ResponseButtonText { get; private set; }
        /// <summary>
        /// Has a public setter, unlike the other values here, so code outside the class can change
        /// it after filling.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        public string ResourceNotBlurred { get; set; }
        [Newtonsoft.Json.JsonProperty]
        public List<string> SendLetterMacros { get; private set; }

        /// <summary>
        /// The imageResource argument goes to UpcloseImageResource and letterMacros goes to
        /// SendLetterMacros; every other argument matches the property of the same name.
        /// </summary>
        public static void FillValues(ref DocumentItem item, string resourceNotBlurred, List<string> letterMacros, bool canBeArchived, bool isArchived,
            bool canRespondTo, bool skipSearching, int dueDate, string title, string body, string upclosePrefab,
            string imageResource, string actionButtonText, string responseText, string responseButtonText)
        {
            item.ResourceNotBlurred = resourceNotBlurred;
            item.CanBeArchived = canBeArchived;
            item.IsArchived = isArchived;
            item.CanRespondTo = canRespondTo;
            item.SkipSearching = skipSearching;
            item.DueDate = dueDate;
            item.SendLetterMacros = letterMacros;
            item.Title = title;
            item.Body = body;
            item.UpclosePrefab = upclosePrefab;
            item.UpcloseImageResource = imageResource;
            item.ActionButtonText = actionButtonText;
            item.ResponseText = responseText;
            item.ResponseButtonText = responseButtonText;
        }
        #endregion

        /// <summary>
        /// Copies every serialised value after the base values; the macro list is shared by
        /// reference with the source.
        /// </summary>
        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);
            DocumentItem castToThisType = copyValuesFrom as DocumentItem;

            CanBeArchived = castToThisType.CanBeArchived;
            IsArchived = castToThisType.IsArchived;
            CanRespondTo = castToThisType.CanRespondTo;
            SkipSearching = castToThisType.SkipSearching;
            Title = castToThisType.Title;
            Body = castToThisType.Body;
            DueDate = castToThisType.DueDate;
            UpclosePrefab = castToThisType.UpclosePrefab;
            UpcloseImageResource = castToThisType.UpcloseImageResource;
            ActionButtonText = castToThisType.ActionButtonText;
            ResponseText = castToThisType.ResponseText;
            ResourceNotBlurred = castToThisType.ResourceNotBlurred;
            ResponseButtonText = castToThisType.ResponseButtonText;
            SendLetterMacros = castToThisType.SendLetterMacros;
        }

        /// <summary>
        /// Null strings become empty and a null macro list becomes an empty list, so localising and
        /// UseMacros always receive values.
        /// </summary>
        protected override void OnInitialise()
        {
            base.OnInitialise();
            if (Title == null)
            {
                Title = string.Empty;
            }
            if (Body == null)
            {
                Body = string.Empty;
            }
            if (UpclosePrefab == null)
            {
                UpclosePrefab = string.Empty;
            }
            if (UpcloseImageResource == null)
            {
                UpcloseImageResource = string.Empty;
            }
            if (ActionButtonText == null)
            {
                ActionButtonText = string.Empty;
            }
            if (ResponseText == null)
            {
                ResponseText = string.Empty;
            }
            if (ResponseButtonText == null)
            {
                ResponseButtonText = string.Empty;
            }
            if (SendLetterMacros == null)
            {
                SendLetterMacros = new List<string>();
            }
            // A document cannot both allow a response and skip searching. When both are set, an
            // error is logged and SkipSearching is cleared, so CanRespondTo wins.
            if (SkipSearching && CanRespondTo)
            {
                PRIBEVAN.Log.Error("GameItem", "'"+Name+"' can't have document which you can respond to and skip searching. Setting SkipSearching to false");
                SkipSearching = false;
            }
        }

        /// <summary>
        /// Passes the whole list to the activity service in one call; after OnInitialise the list
        /// is never null.
        /// </summary>
        public void UseMacros()
        {
            Singleton<PRIBEVAN.ActivityService>.Instance.FoundAndRunMacros(SendLetterMacros);
        }

        /// <summary>
        /// Limits start at 35 characters for the title and 150 for the body, and each close-up
        /// prefab overrides them. For example, CloseUp_TitleText gives 45 and 270, while
        /// CloseUp_FullPageText keeps 35 and raises the body to 450.
        /// </summary>
        public override List<LocaliseableText> GetTextsForLocalising()
        {
            List<LocaliseableText> texts = new List<LocaliseableText>();
            int titleCharLength = 35;
            int bodyCharLength = 150;

            switch (UpclosePrefab)
            {
                case "Prefabs/DocumentCloseUp/CloseUp_Text":
                    bodyCharLength = 365;
                    break;
                case "Prefabs/DocumentCloseUp/CloseUp_TitleImageText":
                    titleCharLength = 45;
                    bodyCharLength = 125;
                    break;
                case "Prefabs/DocumentCloseUp/CloseUp_ImageText":
                    bodyCharLength = 160;
                    break;
                case "Prefabs/DocumentCloseUp/CloseUp_TitleText":
                    titleCharLength = 45;
                    bodyCharLength = 270;
                    break;
                case "Prefabs/DocumentCloseUp/CloseUp_FullPageText":
                    bodyCharLength = 450;
                    break;
                // An unknown or empty prefab path only logs an error; the texts are still returned
                // with the 35 and 150 defaults.
                default:
                    PRIBEVAN.Log.Error("GameItem", "Unknown UpClosePrefab entry, can't calculate Title/Body text length automatically");
                    break;
            }

            // Each entry pairs a key with this item's Name and its runtime type, so a subclass
            // reports its own type.
            texts.Add(LocaliseableText.Create("Title", Name, Title, titleCharLength, GetType()));
            texts.Add(LocaliseableText.Create("Body", Name, Body, bodyCharLength, GetType()));
            // The button texts are capped at 30 characters and the response at 280, whatever the
            // prefab.
            texts.Add(LocaliseableText.Create("ActionButtonText", Name, ActionButtonText, 30, GetType()));
            texts.Add(LocaliseableText.Create("ResponseText", Name, ResponseText, 280, GetType()));
            texts.Add(LocaliseableText.Create("ResponseButtonText", Name, ResponseButtonText, 30, GetType()));

            return texts;
        }
    }
}
