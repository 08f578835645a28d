/*
 * Decoration inventory item that carries a list of location names where it can be placed.
 * FillValues sets the list, and OnInitialise makes sure it is never null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using DialogueModel.TextFiles;

namespace Lantaro.MyChild.Model
{
    public class DecorationItem : GameItem
    {
        public DecorationItem()
        {
        }

        #region Create and Fill
        public sealed override ItemType ItemType
        {
            get { return ItemType.Decoration; }
        }
        [JsonProperty]
        public List<string> CanPlaceAtLocations { get; private set; }

        public static void FillValues(ref DecorationItem item, List<string> canPlaceAtLocations)
        {
            item.CanPlaceAtLocations = canPlaceAtLocations;
        }
        #endregion

        /// <summary>
        /// The location list is assigned by reference, so the copy and the source share one list;
        /// the source must be a DecorationItem or the cast gives null.
        /// </summary>
        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);
            DecorationItem castToThisType = copyValuesFrom as DecorationItem;

            CanPlaceAtLocations = castToThisType.CanPlaceAtLocations;
        }

        protected override void OnInitialise()
        {
            base.OnInitialise();
            if (CanPlaceAtLocations == null)
            {
                CanPlaceAtLocations = new List<string>();
            }
        }
    }
}
