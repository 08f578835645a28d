using System.Linq;
using Lantaro.MyChild;
using LantaroHost;
using PRIBEVAN;
using UnityEngine;
using Xunit;

/// <summary>
/// Moving between rooms: a new game is started through the host and the player moves with the rooms'
/// navigation buttons, as a user does.
/// </summary>
public class NavigationTests
{
    static bool Glows(string button)
    {
        return GameObject.Find(button).transform.Find("Glow").gameObject.activeSelf;
    }

    /// <summary>
    /// Once the opening dialogue is over, the living room's button to the bedroom moves the player there: the
    /// bedroom loads, Place changes and the bedroom's own buttons are the ones to click; its button back
    /// returns the player. The button on the way to a destination glows (the route the navigation service
    /// finds). A locked room's button can't be clicked, and a press on it leaves the player where they are.
    /// </summary>
    [Fact]
    public void NavigationButtonsMoveThePlayer()
    {
        var host = Play.NewGame();
        Play.PlayDialogue(host);
        Assert.Contains("LivingRoomToBedroom", host.Scenes.Clickable());

        Assert.Contains("BedroomToLivingRoom", host.Line("click LivingRoomToBedroom"));
        Assert.Equal("Bedroom", host.Line("get Place"));
        Assert.True(SceneService.IsSceneLoaded("Locations/Bedroom"));
        Assert.DoesNotContain("LivingRoomToBathroom", host.Scenes.Clickable());

        host.Line("set Navigation/NavigateTo Closet");
        Assert.True(Glows("BedroomToBedroomCloset"));
        Assert.False(Glows("BedroomToOutside"));

        Assert.Contains("LivingRoomToBedroom", host.Line("click BedroomToLivingRoom"));
        Assert.Equal("LivingRoom", host.Line("get Place"));
        Assert.True(Glows("LivingRoomToBedroom"));

        host.Line("lock Bedroom");
        Assert.DoesNotContain("LivingRoomToBedroom", host.Scenes.Clickable());
        host.Line("click LivingRoomToBedroom");
        Assert.Equal("LivingRoom", host.Line("get Place"));
    }
}
