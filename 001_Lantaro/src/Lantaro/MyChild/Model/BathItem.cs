/*
 * Bath inventory item that only fixes its ItemType; it adds no fields, and its FillValues sets
 * nothing.
 */
using DialogueModel.TextFiles;
using Model;

namespace Lantaro.MyChild.Model
{
    public class BathItem : GameItem
    {
        public BathItem()
        {
        }

        #region Create and Fill

        public sealed override ItemType ItemType
        {
            get { return ItemType.Bath; }
        }

        public static void FillValues(ref BathItem item)
        {
        }
        #endregion
    }
}
