/*
 * Bag inventory item that adds a damaged flag and a damage amount to the GameItem base. FillValues
 * sets both values and DeepCopyValues carries them over.
 */
using DialogueModel.TextFiles;
using Model;

namespace Lantaro.MyChild.Model
{
    public class BagItem : GameItem
    {
        public BagItem()
        {
        }

        #region Create and Fill

        public sealed override ItemType ItemType
        {
            get {return ItemType.Bag;}
        }
        [Newtonsoft.Json.JsonProperty]
        public bool IsDamaged { get; private set; }
        [Newtonsoft.Json.JsonProperty]
        public float Damage { get; private set; }

        public void DamageBag(float percentage)
        {
            
        }

        /// <summary>
        /// Sets both serialised values on an item that already exists.
        /// </summary>
        public static void FillValues(ref BagItem item, bool isDamaged, float damage)
        {
            item.IsDamaged = isDamaged;
            item.Damage = damage;
        }
        #endregion

        /// <summary>
        /// The source must be a BagItem, because the as cast gives null otherwise and the first
        /// property read then throws.
        /// </summary>
        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);
            BagItem castToThisType = copyValuesFrom as BagItem;
            IsDamaged = castToThisType.IsDamaged;
            Damage = castToThisType.Damage;
        }
    }
}
