/*
 * Hairstyle inventory item whose equipped state is read from the Live2D controller rather than
 * stored: IsEquipped compares the controller's current hairstyle with this item's hairstyle.
 */
using Newtonsoft.Json;
using DialogueModel.TextFiles;


namespace Lantaro.MyChild.Model
{
    public class HairStyleItem : GameItem, IEquippableItem
    {
        public HairStyleItem()
        {
        }

        #region Create and Fill
        public sealed override ItemType ItemType
        {
            get { return ItemType.Hairstyle; }
        }
        [JsonProperty]
        public CharacterHairstyle Hairstyle { get; private set; }
        [JsonProperty]
        public string Live2DParamName { get; protected set; }

        public static void FillValues(ref HairStyleItem item, CharacterHairstyle hairstyle)
        {
            item.Hairstyle = hairstyle;
        }
        #endregion

        /// <summary>
        /// Copies both the hairstyle and Live2DParamName; the source must be a HairStyleItem.
        /// </summary>
        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);
            HairStyleItem castToThisType = copyValuesFrom as HairStyleItem;

            Live2DParamName = castToThisType.Live2DParamName;
            Hairstyle = castToThisType.Hairstyle;
        }

        protected override void OnPreProcess()
        {
            base.OnPreProcess();
        }

        #region IEquippableItem
        /// <summary>
        /// There is no guard against equipping twice: every call records the name in the
        /// LastHairStyleEquipped global property and asks the controller to change the hairstyle.
        /// </summary>
        public void Equip()
        {
            PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Set("LastHairStyleEquipped", Name);
            Singleton<Live2DManager>.Instance.Live2DController.ChangeHairstyle(Hairstyle);
        }

        public bool IsEquipped()
        {
            return Singleton<Live2DManager>.Instance.Live2DController.CurrentHairStyle == Hairstyle;
        }

        /// <summary>
        /// Leaves the model as it is, so IsEquipped keeps returning true after this call.
        /// </summary>
        public void Unequip()
        {
        }
        #endregion
    }
}
