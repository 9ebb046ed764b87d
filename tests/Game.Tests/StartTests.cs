using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstSceneReachesTheHomeScreenAgainstTheServer()
    {
        using var game = new TestGame();
        Assert.StartsWith("scene Start", GameHost.Show());
        game.LoginAsGuest();
        string screen = GameHost.Show();
        Assert.Contains("button Easy", screen);
        Assert.Contains("text   Energy " + PlayerData.GetInstance().player.Energy + "/6", screen);
        Assert.Contains("text   Gold " + PlayerData.GetInstance().player.Gold, screen);
        Assert.Empty(Host.Errors);
    }
}
