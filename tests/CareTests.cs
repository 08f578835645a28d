using System;
using System.IO;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using LantaroHost;
using PRIBEVAN;
using Xunit;
using static Play;

/// <summary>
/// Care part A: each test boots the game through the host, starts a new game and plays the job as a
/// user does: a move to the place ("goto"), clicks on the place's objects, console commands of the game.
/// </summary>
public class CareTests
{
    static int Count(string item)
    {
        return MyChildRules.Get<GameInventory>("PlayerInventory").NumItem(item);
    }

    static float Property(string name)
    {
        return GlobalProperties.Get<float>(name);
    }

    /// <summary>
    /// At the table the porridge is picked up and given to the hungry child: it fills the stomach and one
    /// plate is gone. The same food twice counts as a repeat; a full child won't take porridge but takes the berry
    /// cake (edible when full, fancy, comforting), whose last plate stays as an empty plate until the player
    /// leaves the table; the empty plate can't be picked up, so it feeds nothing.
    /// </summary>
    [Fact]
    public void FeedTheChild()
    {
        var host = NewGame();
        host.Line("add item BerryCake");
        host.Line("goto Table");
        host.Line("click Food");
        host.Line("click ChildMouth");
        Assert.Equal(0.9f, Property("StomachFull"), 3);
        Assert.Equal(2, Count("Porridge"));
        Assert.Equal("Porridge", GlobalProperties.Get<string>("LastEatenFood"));
        host.Line("click Food");
        host.Line("click ChildMouth");
        Assert.Equal("1", host.Line("get RepeatFoodCount"));
        Assert.Equal(1f, Property("StomachFull"), 3);

        host.Line("click Food");
        Assert.StartsWith("No active object named 'ChildMouth'", host.Line("click ChildMouth"));
        Assert.Equal(1, Count("Porridge"));

        host.Line("click NextFood");
        host.Line("click Food");
        host.Line("click ChildMouth");
        Assert.Equal("0", host.Line("get RepeatFoodCount"));
        Assert.Equal("True", host.Line("get LastFoodFancy"));
        Assert.Equal(0.6f, Property("Comfort"), 3);
        Assert.Equal(1, Count("BerryCake"));
        host.Line("set StomachFull 0.3");
        host.Line("click Food");
        host.Line("click ChildMouth");
        Assert.Equal(0.3f, Property("StomachFull"), 3);
        host.Line("goto Kitchen");
        Assert.Equal(0, Count("BerryCake"));
    }

    /// <summary>
    /// At the counter the second ingredient (the flour) is baked; the counter then shows the berries at
    /// once, which go into the bowl and come out as a berry cake.
    /// </summary>
    [Fact]
    public void BakeBerriesIntoCake()
    {
        var host = NewGame();
        host.Line("goto Counter");
        host.Line("click NextIngredient");
        host.Line("click Bowl");
        Assert.Equal(0, Count("Flour"));
        host.Line("click Bowl");

        Assert.Equal(1, Count("Berries"));
        Assert.Equal(1, Count("BerryCake"));
        Assert.Equal("BerryCake", GlobalProperties.Get<string>("LastBakedFood"));
        Assert.Equal("Berries", GlobalProperties.Get<string>("LastBakedIngredient"));
    }

    /// <summary>
    /// At the crafting table the fox toy parts take a stitch and are not done yet. The red sweater is torn
    /// (the game's "break"); the torn sweater, worn and taken off, is left to mend, and one stitch makes it the
    /// red sweater again.
    /// </summary>
    [Fact]
    public void CraftAndMendTheTornSweater()
    {
        var host = NewGame();
        host.Line("changeclothes RedSweater");
        host.Line("break RedSweater");
        host.Line("changeclothes StandardClothes");
        host.Line("changeclothes RedSweaterTorn");
        host.Line("changeclothes StandardClothes");
        Assert.Equal(0, Count("RedSweaterTorn"));
        host.Line("goto Workroom");
        host.Line("click Stitch");
        Assert.Equal(1, Count("FoxToyParts"));
        Assert.Equal(0, Count("FoxToy"));

        host.Line("click NextCraftItem");
        host.Line("click Stitch");
        Assert.Equal(0, Count("RedSweaterParts"));
        Assert.Equal(1, Count("RedSweater"));
        Assert.Equal("RedSweater", GlobalProperties.Get<string>("LastCraftedItem"));
    }

    /// <summary>The summer stocker spawns two blueberry pick-ups in the forest; picking one adds berries and removes it.</summary>
    [Fact]
    public void PickUpSpawnedBerries()
    {
        var host = NewGame();
        host.Line("goto Forest");
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<ActivityPickUp>().Length);

        host.Line("click PickUp");
        Assert.Equal(3, Count("Berries"));
        Assert.Equal("BlueberryPickUp", GlobalProperties.Get<string>("LastPickUpIngredient"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ActivityPickUp>());

        // A pick-up left in the forest is still there on the next visit; a despawn by item name clears the
        // forest, and a spawn at the forest fills a free spot again.
        host.Line("goto Outside");
        host.Line("goto Forest");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ActivityPickUp>());

        host.Line("despawn BlueberryPickUp");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ActivityPickUp>());
        host.Line("spawn BlueberryPickUp Forest");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ActivityPickUp>());
    }

    /// <summary>A wash at the sink cleans the face; a wash in the tub cleans face and body.</summary>
    [Fact]
    public void WashAtSinkAndTub()
    {
        var host = NewGame();
        host.Line("set CleanlinessFace 0.5");
        host.Line("set CleanlinessBody 0.5");
        host.Line("goto Sink");
        host.Line("click Washcloth");
        Assert.Equal(0.53f, Property("CleanlinessFace"), 3);

        host.Line("goto Tub");
        host.Line("click Sponge");
        Assert.Equal(0.59f, Property("CleanlinessFace"), 3);
        Assert.Equal(0.56f, Property("CleanlinessBody"), 3);
    }
}
