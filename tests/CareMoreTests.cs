using System;
using System.IO;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using LantaroHost;
using PRIBEVAN;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Care part B: each test boots the game through the host, starts a new game and plays the job
/// as a user does: console commands of the game, a move to the place ("goto"), clicks on the place's objects.
/// The day's story dialogue starts as soon as the child is in a room; where an activity is to run, it is
/// cancelled first (the game's "canceldialogue"), as the schedule lets nothing run while a dialogue is on.
/// </summary>
public class CareMoreTests
{
    static int Count(string inventory, string item)
    {
        return MyChildRules.Get<GameInventory>(inventory).NumItem(item);
    }

    /// <summary>
    /// In the closet a piece of clothing is dressed on the child (picked up, dropped on the child): the
    /// red sweater, and the standard clothes come off. The sweater is torn (the game's "break" macro); taking
    /// it off swaps it for the torn one, which shows ripped when worn. Each comb steps to the next hair style.
    /// Wearables are put on and off ("equip", "unequip", "break") and what can't be worn is refused.
    /// </summary>
    [Fact]
    public void DressBreakAndComb()
    {
        var host = NewGame();
        host.Line("goto Closet");
        host.Line("click Clothes");
        host.Line("click ChildOutfit");
        Assert.Equal("RedSweater", host.Line("get LastClothingEquipped"));
        host.Line("break RedSweater");
        Assert.Equal("True", host.Line("get ShowRippedClothing"));

        host.Line("click Clothes");
        host.Line("click ChildOutfit");
        Assert.Equal("StandardClothes", host.Line("get LastClothingEquipped"));
        Assert.Equal("False", host.Line("get ShowRippedClothing"));
        Assert.Equal(0, Count("PlayerInventory", "RedSweater"));
        Assert.Equal(1, Count("PlayerInventory", "RedSweaterTorn"));
        host.Line("changeclothes RedSweaterTorn");
        Assert.Equal("True", host.Line("get ShowRippedClothing"));

        host.Line("click CombButton");
        Assert.Equal("StandardHair", host.Line("get LastHairStyleEquipped"));
        host.Line("click CombButton");
        Assert.Equal("Braids", host.Line("get LastHairStyleEquipped"));
        Assert.Equal(CharacterHairstyle.Variety1, Live2DManager.Instance.Live2DController.CurrentHairStyle);
        // Combing past the last style starts again at the first.
        host.Line("click CombButton");
        Assert.Equal("StandardHair", host.Line("get LastHairStyleEquipped"));
        Assert.Equal(CharacterHairstyle.Standard, Live2DManager.Instance.Live2DController.CurrentHairStyle);

        // A wearable the player owns is put on and taken off through the child's Live2D parameter, and breaking
        // it takes it off and out of the inventory; clothes the player does not own are not changed into, an
        // item that can't be worn is refused.
        host.Line("add item Backpack");
        int logged = host.Log.Count;
        host.Line("equip Backpack");
        Assert.Contains(host.Log.Skip(logged), line => line == "Live2D: param PARAM_BACKPACK = 1");
        logged = host.Log.Count;
        host.Line("unequip Backpack");
        Assert.Contains(host.Log.Skip(logged), line => line == "Live2D: param PARAM_BACKPACK = 0");
        host.Line("equip Backpack");
        logged = host.Log.Count;
        host.Line("break Backpack");
        Assert.Contains(host.Log.Skip(logged), line => line == "Live2D: param PARAM_BACKPACK = 0");
        Assert.Equal(0, Count("PlayerInventory", "Backpack"));
        host.Line("changeclothes RedSweater");
        Assert.Equal("RedSweaterTorn", host.Line("get LastClothingEquipped"));
        logged = host.Log.Count;
        host.Line("equip Porridge");
        Assert.Contains(host.Log.Skip(logged), line => line.Contains("Unable to equip item Porridge"));
    }

    /// <summary>
    /// At the lake the fish button runs "Fish" (two time units) and brings the rod out; reeling in while
    /// the float bobs lands a fish or a boot, which shows, and the rod is put away.
    /// </summary>
    [Fact]
    public void FishingLandsAFishOrABoot()
    {
        var host = NewGame();
        host.Line("goto Lake");
        host.Line("canceldialogue");
        Assert.StartsWith("No active object", host.Line("click ReelInButton"));
        int minor = GlobalProperties.Get<int>("MinorPeriod");
        host.Line("click FishButton");
        Assert.Equal(minor + 2, GlobalProperties.Get<int>("MinorPeriod"));

        var bob = GameObject.Find("Float").GetComponent<TweenDuckBobbing>();
        Assert.True(host.RunUntil(bob.IsPlaying, 6f), "the float did not bob");
        host.Click("ReelInButton");
        host.RunFor(0.5f);

        string caught = host.Line("get LastItemFished");
        Assert.Contains(caught, new[] { "FishedFish", "FishedShoe" });
        Assert.NotNull(GameObject.Find(caught == "FishedFish" ? "Fish" : "Boot"));
        Assert.Null(GameObject.Find("FishingRod"));
    }

    /// <summary>
    /// In the living room a tap on the resting ball runs "PlayWithBall", which makes the child happy (its
    /// trait), and the ball is in play; each tap throws it, and after the second throw it is put back, play has ended and the bottom panel shows again.
    /// </summary>
    [Fact]
    public void BallPlayEndsAfterTwoThrows()
    {
        var host = NewGame();
        host.Line("goto Livingroom");
        host.Line("canceldialogue");
        float happiness = GlobalProperties.Get<float>("Happiness");
        host.Line("click Ball_Inactive");
        Assert.Equal("PlayWithBall", host.Line("get LastActivity"));
        Assert.True(GameManager.IsBallBeingPlayedWith());
        Assert.True(CharacterMoodMatrix.Instance.HasTraitOrTraitWithLabel("PlayWithBall"));
        Assert.True(GlobalProperties.Get<float>("Happiness") > happiness);

        host.Line("click Ball");
        Assert.NotNull(GameObject.Find("Ball"));
        int logged = host.Log.Count;
        host.Line("click Ball");
        Assert.Null(GameObject.Find("Ball"));
        Assert.NotNull(GameObject.Find("Ball_Inactive"));
        Assert.False(GameManager.IsBallBeingPlayedWith());
        Assert.Contains(host.Log.Skip(logged), line => line.Contains("'UIPanel/ShowBottomPanel'"));
        Assert.Equal("True", host.Line("get Today/HasPlayedBall"));
    }

    /// <summary>
    /// In the bedroom the draw button runs "Draw" and opens an uncoloured drawing as a scratch card (the
    /// bed is locked meanwhile); once enough is scratched off the drawing closes and the bed is open again.
    /// </summary>
    [Fact]
    public void DrawingIsScratchedFree()
    {
        var host = NewGame();
        host.Line("goto Bedroom");
        host.Line("canceldialogue");
        host.Line("click DrawButton");
        Assert.Equal("Draw", host.Line("get LastActivity"));
        Assert.True(((DrawingItem)MyChildRules.Get<GameInventory>("DrawingsInventory").GetItem("Crayons")).isColored);
        Assert.NotNull(GameObject.Find("DrawingPanel"));
        Assert.Equal("House_Color", GameObject.Find("ColorImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.False(GlobalProperties.Get<bool>("Navigation/Bed/IsAccessible"));

        Assert.NotNull(GameObject.Find("ScratchSurface"));
        host.Line("drag ScratchSurface");
        Assert.Null(GameObject.Find("ScratchSurface"));
        Assert.Null(GameObject.Find("DrawingPanel"));
        Assert.True(GlobalProperties.Get<bool>("Navigation/Bed/IsAccessible"));
    }

    /// <summary>
    /// In the store the shop button runs "Shop"; each shelf puts one item into the cart for its price
    /// from the cash, and refuses when the shop has none or the cash is short; buying moves the cart to the
    /// player (food by its usages); a reset, or leaving the store, puts the cart back on the shelf and gives
    /// the cash back.
    /// </summary>
    [Fact]
    public void ShopBuysAndResetsTheCart()
    {
        var host = NewGame();
        host.Line("goto Shop");
        host.Line("canceldialogue");
        host.Line("click ShopButton");
        host.Line("click BerriesShelf");
        Assert.Empty(MyChildRules.Get<GameInventory>("ShoppingCartInventory").Items);
        host.Line("click PorridgeShelf");
        host.Line("click PorridgeShelf");
        host.Line("click FlourShelf");
        Assert.Equal(2, Count("ShoppingCartInventory", "Porridge"));
        Assert.Equal(3, Count("ShopInventory", "Porridge"));
        Assert.Equal(20 - 3 * 2, GlobalProperties.Get<int>("Cash"));
        Assert.Equal(3 * 2, GlobalProperties.Get<int>("ShoppingCart"));

        host.Line("click BuyButton");
        Assert.Equal(3 + 2 * 2, Count("PlayerInventory", "Porridge"));
        Assert.Equal(2, Count("PlayerInventory", "Flour"));
        Assert.Empty(MyChildRules.Get<GameInventory>("ShoppingCartInventory").Items);
        Assert.Equal(0, GlobalProperties.Get<int>("ShoppingCart"));

        host.Line("set Cash 3");
        host.Line("click BackpackShelf");
        host.Line("click FlourShelf");
        Assert.Equal(0, Count("ShoppingCartInventory", "Backpack"));
        Assert.Equal(1, GlobalProperties.Get<int>("Cash"));
        host.Line("click ResetCartButton");
        Assert.Equal(2, Count("ShopInventory", "Flour"));
        Assert.Empty(MyChildRules.Get<GameInventory>("ShoppingCartInventory").Items);
        Assert.Equal(3, GlobalProperties.Get<int>("Cash"));
        Assert.Equal(0, GlobalProperties.Get<int>("ShoppingCart"));

        // Leaving the store with something in the cart puts it back too.
        host.Line("click PorridgeShelf");
        host.Line("goto Outside");
        Assert.Equal(3, Count("ShopInventory", "Porridge"));
        Assert.Empty(MyChildRules.Get<GameInventory>("ShoppingCartInventory").Items);
        Assert.Equal(3, GlobalProperties.Get<int>("Cash"));
    }

    /// <summary>
    /// The fishing's rules: reeling in while the float lies still catches nothing and puts the rod away; a second go
    /// that the day's schedule has no time for is refused and the rod stays away.
    /// </summary>
    [Fact]
    public void ReelingInTooEarlyAndARefusedSecondGo()
    {
        var host = NewGame();
        host.Line("goto Lake");
        host.Line("canceldialogue");
        host.Line("click FishButton");
        // Just after a bob the float lies still for two seconds at least.
        var bob = GameObject.Find("Float").GetComponent<TweenDuckBobbing>();
        Assert.True(host.RunUntil(bob.IsPlaying, 6f));
        Assert.True(host.RunUntil(() => !bob.IsPlaying(), 3f));
        host.Click("ReelInButton");
        host.RunFor(0.2f);
        Assert.Null(GameObject.Find("FishingRod"));
        Assert.Null(GameObject.Find("Fish"));
        Assert.Null(GameObject.Find("Boot"));
        Assert.Equal("", host.Line("get LastItemFished"));

        int logged = host.Log.Count;
        host.Line("click FishButton");
        Assert.Contains(host.Log.Skip(logged), line => line.Contains("Unable to run activtiy \"Fish\""));
        Assert.Null(GameObject.Find("FishingRod"));
    }

    /// <summary>The drawing's error path: with no drawing to colour the activity runs but no drawing opens.</summary>
    [Fact]
    public void NoDrawingLeavesThePanelShut()
    {
        var host = NewGame();
        host.Line("goto Bedroom");
        host.Line("canceldialogue");
        host.Line("remove item Crayons DrawingsInventory");
        int logged = host.Log.Count;
        host.Line("click DrawButton");
        Assert.Equal("Draw", host.Line("get LastActivity"));
        Assert.Contains(host.Log.Skip(logged), line => line.Contains("No items available on the Drawings Inventory"));
        Assert.Null(GameObject.Find("DrawingPanel"));
        Assert.True(GlobalProperties.Get<bool>("Navigation/Bed/IsAccessible"));
    }
}
