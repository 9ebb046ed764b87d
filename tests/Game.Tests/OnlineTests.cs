using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs that talk to the game's server: update check, guest login, register, account login,
/// heartbeat, sign-in and the online reward, through the first scene against the stand-in server.
/// </summary>
public class OnlineTests
{
    static int Gold => PlayerData.GetInstance().player.Gold;

    /// <summary>Waits for the sign-in calendar that the login fills from requests 12 and 54.</summary>
    static void UntilCalendar(TestGame game) =>
        game.RunUntil(() => GameObject.Find("SignIn").GetComponent<Lorroren_SignInController>().isCanSignIn, "the sign-in calendar");

    /// <summary>Opens the register box, if it is not open, and sends the typed account.</summary>
    static void Register(string name, string password, string again)
    {
        // The register box stays open after a refused attempt, so it is opened only when its OK
        // button is not already shown.
        if (!GameHost.Show().Contains("button RegisterOK")) TestGame.Click("Register");
        GameHost.Type("RegisterName", name);
        GameHost.Type("RegisterPassword", password);
        GameHost.Type("RegisterPassword2", again);
        TestGame.Click("RegisterOK");
    }

    [Fact]
    public void AnUpdateShowsItsNoticeAndSizeAndDownloadsThePackage()
    {
        // The test starts its own server so it can change the offered version while it runs.
        var server = GameServer.ServerHost.Start(0);
        server.Version = "2.0";
        // A package left over from an older update.
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
        string apk = Path.Combine(data, "MagicCubeUpdata.apk");
        Directory.CreateDirectory(data);
        // The stale package's content lets the last check tell whether the file was replaced.
        File.WriteAllText(apk, "version 1.5");
        using var game = new TestGame(server, data);
        game.Until("text   UpdateSize ");
        Assert.Contains("MB", GameHost.Show());
        // The offered package is gone when it is fetched: nothing is saved, and the button is back.
        server.Version = "3.0";
        TestGame.Click("UpdateButton");
        game.Until("text   DownloadProgress 下载失败");
        Assert.False(File.Exists(apk));
        // With the offered version back, a retry downloads the package over the same path.
        server.Version = "2.0";
        TestGame.Click("UpdateButton");
        game.Until("text   DownloadProgress 准备安装...");
        Assert.Contains("version 2.0", File.ReadAllText(apk));
    }

    [Fact]
    public void WithoutAnUpdateTheCheckGoesAway()
    {
        using var game = new TestGame();
        // With the server's version unchanged, the check panel closes and no update is offered.
        game.RunUntil(() => !GameHost.Show().Contains("Checking"), "the update check to close");
        Assert.DoesNotContain("UpdateButton", GameHost.Show());
    }

    [Fact]
    public void AGuestIsCreatedOnTheFirstStartAndLoadedOnTheNext()
    {
        string id;
        // One server serves both starts, so the guest created by the first is still known to it.
        var server = GameServer.ServerHost.Start(0);
        using (var first = new TestGame(server))
        {
            first.LoginAsGuest();
            UntilCalendar(first);
            string screen = GameHost.Show();
            Assert.Contains("text   Gold 100", screen);
            Assert.Contains("text   Energy 6/6", screen);
            id = PlayerData.GetInstance().player.ID;
            // The second start runs on the first's data folder and must log in as the same guest;
            // it is disposed before the first game.
            GameHost.Reset();
            using var second = new TestGame(server, first.Data);
            second.LoginAsGuest();
            Assert.Equal(id, PlayerData.GetInstance().player.ID);
            Assert.Contains("text   Gold 100", GameHost.Show());
        }
    }

    [Fact]
    public void RegisterShowsTheNewRidAndRefusesBadInput()
    {
        using var game = new TestGame();
        // Mismatched passwords are refused at once, with no wait, and the box stays open.
        Register("ab", "secret1", "secret2");
        Assert.Contains("两次密码输入不一致", GameHost.Show());
        TestGame.Click("RegisterTipsOK");
        // A two-letter name is refused after the request is answered, hence the wait.
        Register("ab", "secret1", "secret1");
        game.Until("用户名格式输入错误");
        Register("player_one", "secret1", "secret1");
        game.Until("注册成功，RID：");
    }

    [Fact]
    public void AccountLoginTakesTheRegisteredAccountAndRefusesAWrongPasswordEachTime()
    {
        using var game = new TestGame();
        Register("bob02", "pw2", "pw2");
        game.Until("注册成功，RID：");
        // The RID is the text after the full-width colon, up to the end of that line.
        string rid = GameHost.Show().Split("RID：")[1].Split('\n')[0];
        TestGame.Click("RegisterTipsOK");
        TestGame.Click("RegisterClose");
        TestGame.Click("AccountLogin");
        GameHost.Type("LoginName", "bob02");
        GameHost.Type("LoginPassword", "bad");
        // Two wrong attempts: each shows the error again and its OK clears it, so a refusal does
        // not leave the tip stuck or block the next try.
        for (int i = 0; i < 2; i++)
        {
            TestGame.Click("LoginOK");
            game.Until("帐号或密码错误");
            TestGame.Click("LoginTipsOK");
            Assert.DoesNotContain("帐号或密码错误", GameHost.Show());
        }
        GameHost.Type("LoginPassword", "pw2");
        TestGame.Click("LoginOK");
        game.Until("text   Energy 6/6");
        // Account login loads the player whose ID is the RID from registration.
        Assert.Equal(rid, PlayerData.GetInstance().player.ID);
    }

    [Fact]
    public void AStoppedServerBringsTheLostConnectionTipAfterThirtySeconds()
    {
        using var game = new TestGame();
        game.LoginAsGuest();
        // With the server gone, nothing shows after 20 s and the lost-connection tip shows by 40
        // s.
        game.Server.Dispose();
        GameHost.Run(20);
        Assert.DoesNotContain("已失去连接", GameHost.Show());
        GameHost.Run(20);
        Assert.Contains("已失去连接", GameHost.Show());
    }

    [Fact]
    public void SigningInAddsTheDaysGoldOnce()
    {
        using var game = new TestGame();
        game.LoginAsGuest();
        UntilCalendar(game);
        int before = Gold;
        TestGame.Click("SignInButton");
        TestGame.Click("SignInNow");
        game.Until("text   SignedTodayText");
        // Today's sign-in adds 50 gold and shows 50 as the item count.
        Assert.Equal(before + 50, Gold);
        Assert.Contains("text   ItemNum 50", GameHost.Show());
        // A second sign-in on the same day adds nothing.
        TestGame.Click("SignInNow");
        GameHost.Run(1);
        Assert.Equal(before + 50, Gold);
    }

    [Fact]
    public void TheOnlineRewardPaysAndRestartsItsCountdown()
    {
        using var game = new TestGame();
        game.LoginAsGuest();
        game.Until("button RewardIcon");
        int before = Gold;
        TestGame.Click("RewardIcon");
        // Waits for the gold to rise. The rise must be exactly 50, the icon must hide, and a new
        // countdown must start.
        game.RunUntil(() => Gold > before, "the reward");
        Assert.Equal(before + 50, Gold);
        Assert.DoesNotContain("button RewardIcon", GameHost.Show());
        Assert.True(PLayerInfo.GetInstance().rewardTime > 0);
    }
}
