/*
 * Bill inventory item holding a paid flag, a text and two integer days. All four are serialised,
 * set by FillValues and carried over in DeepCopyValues, and the item contributes no localisable
 * texts.
 */
using System.Collections.Generic;
using DialogueModel.TextFiles;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class BillItem : GameItem
    {
        public BillItem()
        {
        }

        #region Create and Fill
        public sealed override ItemType ItemType
        {
            get { return ItemType.Bill; }
        }
        [Newtonsoft.Json.JsonProperty]
        public bool IsPayed { get; private set; }
        [Newtonsoft.Json.JsonProperty]
        public string Text { get; private set; }
        [Newtonsoft.Json.JsonProperty]
        public int SendDate { get; private set; }
        [Newtonsoft.Json.JsonProperty]
        public int DueDate { get; private set; }

        public static void FillValues(ref BillItem item, bool isPayed, string text, int sendDate, int dueDate)
        {
            item.IsPayed = isPayed;
            item.Text = text;
            item.SendDate = sendDate;
            item.DueDate = dueDate;
        }
        #endregion

        /// <summary>
        /// Copies the base values first, then the four bill fields; the source must be a BillItem
        /// or the cast gives null.
        /// </summary>
        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);
            BillItem castThisType = copyValuesFrom as BillItem;
            IsPayed = castThisType.IsPayed;
            Text =  castThisType.Text;
            SendDate = castThisType.SendDate;
            DueDate = castThisType.DueDate;
        }

        /// <summary>
        /// Returns a fresh empty list on every call without calling the base version, so Text is
        /// never handed to localisation.
        /// </summary>
        public override List<LocaliseableText> GetTextsForLocalising()
        {
            List<LocaliseableText> texts = new List<LocaliseableText>();

            return texts;
        }
    }
}
