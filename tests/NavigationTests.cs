using System;
using System.IO;
using System.Linq;
using Lantaro.MyChild;
using LantaroHost;
using PRIBEVAN;
using Xunit;

/// <summary>
/// J8, moving between rooms: the game is booted through the host and a new game started; the route
/// finding of NavigationService then follows the player's place and the destination the game sets.
/// </summary>
public class NavigationTests
{
    static Navigation Room(string name)
    {
        return GameRules<MyChildRules>.GetAs<INavigation, Navigation>(name, false);
    }

    static string Next()
    {
        var next = NavigationService.Instance.NextNavigationInPath();
        return next == null ? null : next.Name;
    }

    /// <summary>
    /// From the living room the way to the tub leads through the bathroom; once the player is in the
    /// bathroom the tub is next. A far room is reached over the hub rooms and outside. An unknown room
    /// name is refused with a logged error and the route stays as it was; clearing the destination
    /// clears the route.
    /// </summary>
    [Fact]
    public void J8_RouteFindingFollowsPlaceAndDestination()
    {
        var host = Play.NewGame();
        Assert.Equal("LivingRoom", GlobalProperties.Get<string>("Place"));
        Assert.False(NavigationService.Instance.HasAnyPath());

        GlobalProperties.Set("Navigation/NavigateTo", "Tub");
        Assert.Equal("Bathroom", Next());
        Assert.True(NavigationService.Instance.CurrentPathContainsNavigation(Room("Tub")));

        // The player arrives in the bathroom: the game reports the new screen as the place.
        GameTimeService.Instance.UpdateArea(Room("Bathroom").SceneName);
        Assert.Equal("Tub", Next());

        // From the bathroom to the lake: back through the living room and outside.
        GlobalProperties.Set("Navigation/NavigateTo", "Lake");
        Assert.Equal("Livingroom", Next());
        Assert.True(NavigationService.Instance.CurrentPathContainsNavigation(Room("Outside")));
        Assert.True(NavigationService.Instance.CurrentPathContainsNavigation(Room("Lake")));
        Assert.False(NavigationService.Instance.CurrentPathContainsNavigation(Room("Kitchen")));

        // A room the rules don't know is refused and the route is kept.
        int logged = host.Log.Count;
        GlobalProperties.Set("Navigation/NavigateTo", "Attic");
        Assert.Contains(host.Log.Skip(logged), line => line.Contains("Unable to parse destination Attic"));
        Assert.Equal("Livingroom", Next());

        NavigationService.Instance.ClearPath();
        Assert.False(NavigationService.Instance.HasAnyPath());
        Assert.Equal(string.Empty, GlobalProperties.Get<string>("Navigation/NavigateTo"));
    }
}
