using UnityEngine;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;

// Make sure to clear shopping cart as well
public class ShopActivity : ManagedBehaviour
{
    public void ResetShoppingCart()
    {
        GameInventory shopInventory = MyChildRules.Get<GameInventory>("ShopInventory");
        GameInventory shoppingCart = MyChildRules.Get<GameInventory>("ShoppingCartInventory");

        // For every item in shopping cart, put them back into the shop inventory
        var items = shoppingCart.Items;
        // Each unit is moved one at a time, so the shop regains exactly what the cart held.
        foreach (var item in items)
        {
            int numItems = shoppingCart.NumItem(item);
            for (int i = 0; i < numItems; i++)
            {
                shopInventory.AddItem(item);
                shoppingCart.RemoveItem(item, false);
            }
        }

        // Return held cash to the player
        int cash = GlobalProperties.Get("ShoppingCart", 0);
        if (cash > 0)
        {
            GlobalProperties.Add("Cash", cash);
        }
        GlobalProperties.Set("ShoppingCart", 0);
    }

    public void PurchaseShoppingCart()
    {
        GameInventory playerInventory = MyChildRules.Get<GameInventory>("PlayerInventory");
        GameInventory shoppingCart = MyChildRules.Get<GameInventory>("ShoppingCartInventory");

        // For every item in our shopping cart, move it into our inventory
        var items = shoppingCart.Items;
        foreach (var item in items)
        {
            int numItems = shoppingCart.NumItem(item);

            //HUGS-8881 : Change "Increment Master Chef of Lantaro achievement counter" only when the purchase is done.
            CheckAchievement.Instance.ShopingAchievement(numItems);

            for (int i = 0; i < numItems; i++)
            {
                // Food items will only increment the inventory by their allocated usages
                // non food items always go up by 1 usage
                if (item is FoodItem)
                {
                    FoodItem food = item as FoodItem;
                    // A food unit adds its Usages count, so 2 units with 3 usages each add 6.
                    playerInventory.AddItem(food, food.Usages);
                }
                else
                {
                    playerInventory.AddItem(item);
                }
                shoppingCart.RemoveItem(item, false);
            }
            CheckAchievement.Instance.IngredientCountEndCheckAchievement(playerInventory);
        }

        // Cart is now empty
        GlobalProperties.Set("ShoppingCart", 0);
    }

    private void OnDisable()
    {
        // Leaving the shop returns any unbought items and held cash.
        ResetShoppingCart();
    }
}
