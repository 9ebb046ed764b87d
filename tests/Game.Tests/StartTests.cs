using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstSceneLogsInAndOpensTheHomeScreenWithTheServersProfile()
    {
        using var game = new TestGame();
        Assert.StartsWith("scene Start", GameHost.Show());
        game.LoginAsGuest();
        // A new player (guide step 0) is sent to the tutorial's first level on the map.
        Assert.Equal(HelpInfo.help.step == 0 ? "MapScene" : "HomeScene", GameHost.Scene);
        string screen = GameHost.Show();
        var player = PlayerData.GetInstance().player;
        Assert.Contains("text   Energy " + player.Energy + "/6", screen);
        Assert.Contains("text   Gold " + player.Gold, screen);
        Assert.True(player.Gold > 0, "the server's gold");
        Assert.Empty(Host.Errors);
    }
}
