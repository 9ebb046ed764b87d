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

    [Fact]
    public void AFailedUpdateCheckOrLoginGivesTheLoginBackWithARetryTip()
    {
        var stopped = GameServer.ServerHost.Start(0);
        stopped.Dispose();
        using var game = new TestGame(stopped);
        void FailedLogin()
        {
            TestGame.Click("GuestLogin");
            game.Until("请检查网络连接后重试！");
            TestGame.Click("TipsOK");
        }
        game.RunUntil(() => !GameHost.Show().Contains("Checking"), "the failed update check to close");
        FailedLogin();
        // The server is back but refuses to enter the game, after creating the player and after
        // loading it; once it lets in, the next tap logs in.
        using var server = GameServer.ServerHost.Start(stopped.Port);
        server.EnterError = 5;
        FailedLogin();
        FailedLogin();
        server.EnterError = 0;
        game.LoginAsGuest();
        Assert.Contains("text   Gold 100", GameHost.Show());
    }
}
