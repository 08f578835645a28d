/*
 * Photo inventory item with a caption text and an alternate image used when ChildIsKlaus returns
 * false. It also holds the two ordering numbers of ISortableItem, which FillValues sets along with
 * the text and image.
 */
using System.Collections.Generic;
using DialogueModel.TextFiles;
using UnityEngine;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    public class PhotoItem : GameItem, ISortableItem
    {
        public PhotoItem()
        {
        }

        #region Create And Fill
        public sealed override ItemType ItemType
        {
            get { return ItemType.Photo; }
        }
        [JsonProperty]
        protected string AlternateResource { get; set; }
        [JsonProperty]
        public string Text { get; private set; }
        public static void FillValues(ref PhotoItem item, string text, string alternateResource, int dayAcquired, int acquiredNumberInDay)
        {
            item.Text = text;
            item.AlternateResource = alternateResource;
            item.DayAcquired = dayAcquired;
            item.AcquiredNumberInDay = acquiredNumberInDay;
        }
        #endregion

        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);
            PhotoItem castToThisType = copyValuesFrom as PhotoItem;
            Text = castToThisType.Text;
            AlternateResource = castToThisType.AlternateResource;
            DayAcquired = castToThisType.DayAcquired;
            AcquiredNumberInDay = castToThisType.AcquiredNumberInDay;
        }

        /// <summary>
        /// AlternateResource is returned only when ChildIsKlaus is false and the alternate is
        /// non-empty; otherwise the base Resource is returned.
        /// </summary>
        public override string GetResource()
        {
            if (!Singleton<Live2DManager>.Instance.ChildIsKlaus() && !string.IsNullOrEmpty(AlternateResource))
            {
                return AlternateResource;
            }

            return Resource;
        }

        #region ISortableItem
        /// <summary>
        /// These two values are set by FillValues and carried over in DeepCopyValues together with
        /// the photo's other values.
        /// </summary>
        public int DayAcquired { get; set; }
        public int AcquiredNumberInDay { get; set; }
        #endregion
        /// <summary>
        /// Returns a new empty list without calling the base version, so Text is not handed to
        /// localisation.
        /// </summary>
        public override List<LocaliseableText> GetTextsForLocalising()
        {
            List<LocaliseableText> texts = new List<LocaliseableText>();
            return texts;
        }
    }
}
