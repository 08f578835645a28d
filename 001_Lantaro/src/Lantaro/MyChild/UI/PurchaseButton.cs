using Lantaro.MyChild.Model;
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild.UI
{
    /// <summary>
    /// A shop button that offers one of the shop inventory's listed items (see ShopTester). A press moves one
    /// into the shopping cart and holds its price from "Cash" in "ShoppingCart", which ShopActivity gives back
    /// on a reset; it is refused when the shop has none left or the cash is short.
    /// </summary>
    public class PurchaseButton : AbstractButton
    {
        [GameItem, SerializeField]
        private string _gameItem;

        public override void Run()
        {
            GameInventory shopInventory = MyChildRules.Get<GameInventory>("ShopInventory");
            GameItem item = shopInventory.GetItem(_gameItem);
            if (item == null || GlobalProperties.Get("Cash", 0) < item.Price)
            {
                Log.Info("Shop", "Unable to buy " + _gameItem + ": not in the shop or not enough cash");
                return;
            }

            shopInventory.RemoveItem(item, false);
            MyChildRules.Get<GameInventory>("ShoppingCartInventory").AddItem(_gameItem);
            GlobalProperties.Add("Cash", -item.Price);
            GlobalProperties.Add("ShoppingCart", item.Price);
        }
    }
}
