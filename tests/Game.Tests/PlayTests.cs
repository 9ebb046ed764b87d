using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SQLite;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing levels through the play scene as the start builds it: cubes are dropped with the
/// pointer taps a player gives, at the screen points where the camera sees a cube's face. Rank 1 levels: link 3, 180 s,
/// stars at 120 / 60 / 20 s left; 12100001 holds a red and a yellow pair.
/// </summary>
public class PlayTests
{
    /// <summary>The cells of the colour's cubes on screen, as `show` prints them.</summary>
    static string Cells(string colour) => string.Join(" ", GameHost.Show().Split('\n')
        .Where(l => l.StartsWith("cube") && l.Contains(" " + colour + " cell ")).Select(l => l.Split(" cell ")[1].Split(' ')[0]).OrderBy(c => c));

    static string Dealt() => Regex.Match(GameHost.Show(), @"^dealt  (\S+)", RegexOptions.Multiline).Groups[1].Value;

    static string Text(string name) => Regex.Match(GameHost.Show(), "^text   " + Regex.Escape(name) + " (.*)$", RegexOptions.Multiline).Groups[1].Value;

    static int TimeLeft => int.Parse(Text("TimeLeft"));

    static int Warnings => SoundController.Sound.audiosource.played.Count(c => c.name == "sound9");

    static readonly string[] Colours = { "red", "yellow", "blue", "green", "purple", "orange", "clamp", "wanneng" };

    /// <summary>Taps a cube of the colour where the camera sees it: its middle, else the middle of
    /// a face; returns the tapped cube's cell.</summary>
    static string Tap(string colour)
    {
        Camera cam = Camera.main;
        foreach (CubeObj c in MFGameController.controller.editorTarget.ObjectContainer.GetComponentsInChildren<CubeObj>())
        {
            if (c.cube.PoolIndex != 0 || Colours[c.cube.PrefabIndex] != colour) continue;
            foreach (Vector3 d in new[] { Vector3.zero, Vector3.up, new Vector3(-1, 0, 0), new Vector3(0, 0, -1), Vector3.right, Vector3.forward })
            {
                Vector3 p = cam.WorldToScreenPoint(c.transform.position + d * 0.45f);
                if (Physics.Raycast(cam.ScreenPointToRay(p), out RaycastHit hit) && hit.collider.gameObject == c.gameObject)
                {
                    GameHost.Tap(p.x, p.y);
                    Vector3 cell = c.cube.CubePosition - Vector3.one * 10;
                    return (int)cell.x + "," + (int)cell.y + "," + (int)cell.z;
                }
            }
        }
        throw new Xunit.Sdk.XunitException("no " + colour + " cube in sight\n" + GameHost.Show());
    }

    /// <summary>Taps the face of the cube at the cell that looks along normal, up from its middle.</summary>
    static void TapFace(Vector3 cell, Vector3 normal, float up = 0)
    {
        Camera cam = Camera.main;
        Vector3 p = cam.WorldToScreenPoint(cell + normal * 0.45f + Vector3.up * up);
        Assert.True(Physics.Raycast(cam.ScreenPointToRay(p), out RaycastHit hit) && hit.collider.transform.position == cell, "face in sight");
        GameHost.Tap(p.x, p.y);
    }

    static Vector3[] Pair(string colour) => Cells(colour).Split(' ')
        .Select(c => c.Split(',').Select(float.Parse).ToArray()).Select(v => new Vector3(v[0], v[1], v[2])).ToArray();

    /// <summary>A guest whose tutorial is done (step 10) starts a level from the map's popup and
    /// waits out the countdown.</summary>
    static void Play(TestGame game, int level, bool countdown = true)
    {
        game.LoginAsGuest();
        game.Until("button StartLevel");
        HelpInfo.help.step = 10;
        PLayerInfo.GetInstance().currentLevelID = level;
        TestGame.Click("StartLevel");
        game.RunUntil(() => GameHost.Scene == ButtonActionController.PlayScene && Dealt() != "", "the level");
        if (countdown) Wait(3.5f);
    }

    /// <summary>Lets game time pass, giving a request in flight a moment of real time before each
    /// frame: the game drops a request sent while another (a heartbeat) waits for its reply.</summary>
    static void Wait(float seconds)
    {
        for (int i = 0; i < seconds / GameHost.Step; i++)
        {
            if (TickController.isWait) System.Threading.Thread.Sleep(5);
            GameHost.Frame();
        }
    }

    static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>Drops the dealt colour until the named object is shown.</summary>
    static void PlayUntil(TestGame game, string shown)
    {
        for (int i = 0; i < 12 && !Shown(shown); i++)
        {
            if (Dealt() != "") Tap(Dealt());
            Wait(2);
        }
        game.RunUntil(() => Shown(shown), shown);
    }

    static T Saved<T>(TestGame game, object id) where T : new()
    {
        using (var db = new SQLiteConnection(Path.Combine(game.Data, "GameData.db")))
            return db.Query<T>("select * from " + typeof(T).Name + " where ID = ?", id).Single();
    }

    static bool Adjacent(string a, string b)
    {
        var p = a.Split(',').Select(int.Parse).ToArray();
        var q = b.Split(',').Select(int.Parse).ToArray();
        return p.Zip(q, (x, y) => System.Math.Abs(x - y)).Sum() == 1;
    }

    [Fact]
    public void StartingALevelFromItsPopupSpendsEnergyAndBuildsTheLevel()
    {
        using var game = new TestGame();
        Play(game, 12100001, false);
        Assert.Equal(5, PlayerData.GetInstance().player.Energy);
        Assert.Equal("0,0,0 1,0,0", Cells("red"));
        Assert.Equal("0,1,0 1,1,0", Cells("yellow"));
        Assert.Equal(3, MFGameController.controller.link);
        Assert.Empty(Host.Errors);
        // A new start gives the point back only when its ten minutes are up.
        GameHost.Reset();
        GameHost.Boot(game.Data, game.Server.Url);
        GameHost.Run(2);
        Assert.Equal(5, PlayerData.GetInstance().player.Energy);
    }

    [Fact]
    public void TheCountdownHoldsTheClockForThreeSeconds()
    {
        using var game = new TestGame();
        Play(game, 12100001, false);
        Assert.Contains("text   CountdownText", GameHost.Show());
        Wait(2.5f);
        Assert.Equal(180, TimeLeft);
        Wait(3);
        Assert.DoesNotContain("CountdownText", GameHost.Show());
        Assert.InRange(TimeLeft, 177, 179);
    }

    [Fact]
    public void AColourOfTheLevelIsDealtAndShownAsTheIcon()
    {
        using var game = new TestGame();
        Play(game, 12100001);
        Assert.Contains(Dealt(), new[] { "red", "yellow" });
        Assert.Equal("Icon_" + Dealt() + "(Clone)", Icon3DUI.icon3d.transform.GetChild(Icon3DUI.icon3d.transform.childCount - 1).name);
    }

    [Fact]
    public void ATapOnAFaceDropsTheDealtColourInTheCellBesideIt()
    {
        using var game = new TestGame();
        Play(game, 12100001);
        string colour = Dealt(), before = Cells(colour);
        string tapped = Tap(colour);
        var cells = Cells(colour).Split(' ');
        Assert.Equal(3, cells.Length);
        string added = cells.Except(before.Split(' ')).Single();
        Assert.True(Adjacent(added, tapped), added + " beside " + tapped);
    }

    [Fact]
    public void ATapLowOnASideFaceDropsInTheCellBesideIt()
    {
        using var game = new TestGame();
        Play(game, 12100001);
        string colour = Dealt();
        TapFace(new Vector3(1, 1, 0), new Vector3(0, 0, -1), -0.3f);   // low on the front of a yellow cube
        Assert.Contains("1,1,-1", Cells(colour));
    }

    [Fact]
    public void TouchingCubesOfOneColourMergeIntoOneGroup()
    {
        using var game = new TestGame();
        Play(game, 12100001);
        string colour = Dealt();
        int index = MFGameController.controller.cubeIndex;
        Tap(colour);
        var groups = CubeSpawner.spawn.CubeList[index].GetComponentsInChildren<CubeParent>();
        Assert.Single(groups.Where(g => !g.isCanDestroy || g.CubeList.Count > 0).Select(g => g.CubeList.Count).Where(n => n > 0));
        Assert.Equal(3, groups.Max(g => g.CubeList.Count));
    }

    [Fact]
    public void AGroupOfLinkCubesVanishesAndScores()
    {
        using var game = new TestGame();
        Play(game, 12100001);
        string colour = Dealt();
        Tap(colour);
        Wait(1);
        Assert.Equal("", Cells(colour));
        // BasicSocre 100 plus 100 for each cube past the link.
        Assert.Equal("100", Text("Score"));
    }

    [Fact]
    public void WinConditionsCountTheClearedCubesAndWinWithCubesLeft()
    {
        using var game = new TestGame();
        Play(game, 12100005);   // C3: red, yellow and blue pairs; win on 2 red and 2 yellow
        Assert.Equal(" 0/2", Text("ConditionCount1"));
        PlayUntil(game, "WinStar1");
        Assert.Equal(" 2/2", Text("ConditionCount1"));
        Assert.Equal(" 2/2", Text("ConditionCount2"));
    }

    [Fact]
    public void AWinGivesStarsFromTheTimeLeftTheServersAwardsAndIsSaved()
    {
        using var game = new TestGame();
        Play(game, 12100001);
        int gold = PlayerData.GetInstance().player.Gold;
        PlayUntil(game, "WinStar3");
        Wait(3);
        Level level = Saved<Level>(game, 12100001);
        Assert.Equal(3, level.Stars);
        Assert.Equal(3, Saved<Stage>(game, 11100001).Stars);
        Assert.Equal(Text("WinScore"), level.Sorce.ToString());
        Assert.True(level.Sorce > 1700, "score " + level.Sorce);   // 100 for the red group, 10 a second left
        // The server pays 10 gold a star and one for each 100 points, and opens the next level.
        int award = 30 + level.Sorce / 100;
        Assert.Equal("* " + award, Text("AwardNum1"));
        Assert.Equal(gold + award, Saved<Player>(game, PlayerData.GetInstance().player.ID).Gold);
        Assert.Equal(1, Saved<Level>(game, 12100002).Open);
        TestGame.Click("Next");   // on to the level the win opened
        game.RunUntil(() => PLayerInfo.GetInstance().currentLevelID == 12100002 && Dealt() != "", "the next level");
        Assert.Equal("简单 1-2", MFGameController.controller.currentLevelTemp.LevelName);
    }

    [Fact]
    public void AWinPastTheThreeStarTimeGivesTwoStars()
    {
        using var game = new TestGame();
        Play(game, 12100001);
        Wait(62);   // 115 s left: below 120 - 1
        Assert.Equal(3, Warnings);   // at 122, 121 and 120 s left
        PlayUntil(game, "WinStar2");
        Wait(2);
        Assert.False(Shown("WinStar3"));
        Assert.Equal(2, Saved<Level>(game, 12100001).Stars);
    }

    [Fact]
    public void TheLevelIsLostWhenTheTimeIsUpAndAWinAfterwardsDoesNotCount()
    {
        using var game = new TestGame();
        Play(game, 12100001);
        Wait(170);
        Assert.DoesNotContain("LoseTips", GameHost.Show());
        Wait(11);
        Assert.Contains("text   LoseTips", GameHost.Show());
        Assert.Equal(0, TimeLeft);
        Assert.Equal(9, Warnings);   // before 120 s, 60 s and the end
        Timer.timer.Win();
        Assert.False(Shown("WinPanel"));
        Assert.Equal(0, Saved<Level>(game, 12100001).Stars);
    }

    [Fact]
    public void PauseStopsTheClockAndResumeCountsDownBackIntoPlay()
    {
        using var game = new TestGame();
        Play(game, 12100001);
        TestGame.Click("Pause");
        int left = TimeLeft;
        Assert.Equal("简单 1-1", Text("PauseLevelName"));
        Wait(5);
        Assert.Equal(left, TimeLeft);
        string tapped = Cells(Dealt());
        Tap(Dealt());
        Assert.Equal(tapped, Cells(Dealt()));   // no drop while paused
        TestGame.Click("Resume");
        Assert.DoesNotContain("PauseLevelName", GameHost.Show());
        Wait(2.5f);
        Assert.Equal(left, TimeLeft);
        Wait(2);
        Assert.True(TimeLeft < left);
    }

    [Fact]
    public void TheClampJoinsCubesOfAnyColourAndVanishesWithThem()
    {
        using var game = new TestGame();
        Play(game, 12100007);   // C4 with the clamp item
        TestGame.Click("ClampItem");
        string colour = Dealt();
        Tap(colour);
        Assert.Single(GameHost.Show().Split('\n').Where(l => l.Contains(" clamp cell ")));
        Wait(1);
        Assert.DoesNotContain(" clamp cell ", GameHost.Show());
        Assert.Equal("", Cells(colour));
        // A clamp's clear takes the dealt colour out of the deal, whichever pair it clears. Clearing
        // the pair of the colour not dealt last leaves a pair as the early finish empties the deal;
        // a drop beside that pair then has nothing to deal.
        for (var deal = CubeSpawner.spawn.RandomIndex; deal.Count > 1; Wait(2))
        {
            int dealt = MFGameController.controller.cubeIndex;
            TestGame.Click("ClampItem");
            TapFace(Pair(Colours[deal.Count > 2 ? dealt : deal.First(i => i != dealt)])[0], new Vector3(-1, 0, 0));
        }
        TapFace(Pair(Colours.First(c => Cells(c) != ""))[0], new Vector3(-1, 0, 0));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AFrozenPropThawsAfterTwoClearsBesideIt()
    {
        using var game = new TestGame();
        Play(game, 12100004);   // F3: an ice block at 0,0,0 between a red, a yellow and a blue pair
        Frozen ice = CubeSpawner.spawn.PropList[0].GetComponentInChildren<Frozen>();
        Assert.Equal("0,0,0", Cells("ice"));
        Tap(Dealt());
        Wait(1);
        Assert.Equal(1, ice.times);
        Assert.Equal("0,0,0", Cells("ice"));
        Tap(Dealt());
        Wait(1.2f);
        Assert.Equal("", Cells("ice"));
        game.RunUntil(() => Shown("WinStar1"), "the win");
    }

    [Fact]
    public void AClampTouchingTwoCubesOfOneGroupJoinsTheGroupOnce()
    {
        using var game = new TestGame();
        Play(game, 12300007);   // rank 3, link 4: C4, a 2x2x2 block of four pairs, and the clamp
        for (; Dealt() == "blue"; Wait(2)) Tap("blue");   // blue has no free corner in sight: deal again
        string colour = Dealt();
        Vector3[] pair = Pair(colour);
        // An L of three: the pair and a cube beside its second cube; the clamp goes in the corner.
        Vector3 side = pair[0].y == 1 ? Vector3.up : new Vector3(0, 0, -1);
        TapFace(pair[1], side);
        Assert.Equal(3, Cells(colour).Split(' ').Length);
        int score = int.Parse(Text("Score"));
        TestGame.Click("ClampItem");
        TapFace(pair[0], side);
        Assert.Single(CubeSpawner.spawn.CubeList[6].GetComponentsInChildren<CubeParent>(), g => g.CubeList.Count == 4 && g.CubeList.Distinct().Count() == 4);
        Wait(1);
        Assert.Equal("", Cells(colour));
        Assert.Equal(score + 200 + "", Text("Score"));   // BasicSocre 200, no cube past the link
    }

    [Fact]
    public void AOneFingerDragSpinsTheClusterAndAPinchZooms()
    {
        using var game = new TestGame();
        Play(game, 12100001);
        Transform cam = Camera.main.transform;
        Quaternion turned = cam.rotation;
        GameHost.Drag(100, 300, 400, 300);   // beside the cluster
        Assert.True(Quaternion.Angle(turned, cam.rotation) > 5, "turned " + Quaternion.Angle(turned, cam.rotation));
        Wait(1);
        var editor = MFGameController.controller.editorTarget;
        float far = Vector3.Distance(cam.position, editor.ObjectContainer.position);
        GameHost.Pinch(540, 960, 200, 700);
        Assert.True(Vector3.Distance(cam.position, editor.ObjectContainer.position) < far - 0.5f);
    }

    [Fact]
    public void ANewPlayersTutorialLeadsThroughTheFirstLevelAndRecordsItsStep()
    {
        using var game = new TestGame();
        game.LoginAsGuest();
        game.Until("text   HelpMaskText 点击开始游戏");
        TestGame.Click("StartLevel");
        game.Until("text   HelpMaskText 这是下一个要放的方块颜色");
        Assert.Equal(6, MFGameController.controller.GameState);
        Wait(3.5f);
        // A tap on a cube hits the screen-wide blocker instead, which goes on to the next tip.
        int Cubes() => GameHost.Show().Split('\n').Count(l => l.StartsWith("cube"));
        int cubes = Cubes();
        Vector3 p = Camera.main.WorldToScreenPoint(MFGameController.controller.editorTarget.ObjectContainer.GetComponentInChildren<CubeObj>().transform.position);
        GameHost.Tap(p.x, p.y);
        Assert.Equal(cubes, Cubes());
        Assert.Equal(3, HelpInfo.help.step);
        Assert.Contains("HelpMaskText 在时间进度条清空前", GameHost.Show());
        TestGame.Click("HelpCollider(Clone)");
        Assert.DoesNotContain("HelpMaskText", GameHost.Show());
        PlayUntil(game, "WinStar3");
        // Request 40 recorded step 3 on the server, whose answer the tutorial now holds.
        Assert.Equal(3, HelpInfo.help.step);
        game.Until("* ");
    }

    [Fact]
    public void TheTutorialsSecondLevelTeachesSpinningAndZooming()
    {
        using var game = new TestGame();
        game.LoginAsGuest();
        game.Until("button StartLevel");
        HelpInfo.help.step = 3;   // the first level's part is done
        PLayerInfo.GetInstance().currentLevelID = 12100002;
        TestGame.Click("StartLevel");
        game.Until("HelpMaskText 下面学习旋转和缩放");
        Wait(3.5f);
        TestGame.Click("HelpCollider(Clone)");
        Assert.Equal(5, HelpInfo.help.step);
        GameHost.Drag(100, 300, 500, 300);
        Wait(0.5f);
        Assert.Equal(6, HelpInfo.help.step);
        GameHost.Drag(100, 300, 100, 700);
        Wait(0.5f);
        Assert.Equal(7, HelpInfo.help.step);
        GameHost.Pinch(540, 960, 200, 900);
        Wait(0.5f);
        Assert.Equal(8, HelpInfo.help.step);
        Assert.Equal(0, MFGameController.controller.GameState);
        PlayUntil(game, "WinStar1");
        Assert.Equal(8, HelpInfo.help.step);   // recorded by request 40
    }

    /// <summary>A new guest goes home from the tutorial's map and starts a rank 1 daily level.</summary>
    static void Daily(TestGame game)
    {
        if (GameHost.Scene == "Start")
        {
            game.LoginAsGuest();
            game.Until("button LevelBack");
            TestGame.Click("LevelBack");
            TestGame.Click("MapBack");
            game.Until("scene HomeScene");
        }
        TestGame.Click("DailyButton");
        game.Until("button DailyRank1");
        TestGame.Click("DailyRank1");
        game.RunUntil(() => GameHost.Scene == ButtonActionController.PlayScene && Dealt() != "", "the daily level");
    }

    [Fact]
    public void TheDailyLevelIsLostOnTimeThenWonWithTheDailyScreens()
    {
        using var game = new TestGame();
        for (int round = 0; round < 2; round++)
        {
            Daily(game);
            Assert.Equal(2, PLayerInfo.MODE);
            Assert.Same(LocalStaticData.DailyTemplateDataArray[PLayerInfo.GetInstance().currentLevelID], MFGameController.controller.currentDailyTemp);
            Wait(3.5f);
            if (round == 0)
            {
                Wait(121);
                Assert.Contains("text   DailyLoseTips", GameHost.Show());
                TestGame.Click("DailyLoseBack");
                game.Until("scene HomeScene");
            }
        }
        PlayUntil(game, "DailyStar3");
        game.Until("text   DailyAwardNum1 * ");
        Assert.NotEqual(0, PLayerInfo.GetInstance().dailyTime);   // request 23 set the next daily time
        Player player = PlayerData.GetInstance().player;
        Assert.Equal(player.Gold, Saved<Player>(game, player.ID).Gold);   // with the award
    }

    [Fact]
    public void ADailyWinTheServerRefusesClosesTheLoadingPanel()
    {
        using var game = new TestGame();
        Daily(game);
        // The server has today's daily win already (another device): this one gets error 2.
        game.Send(WinDailyRequestPacket.id, new WinDailyRequestPacket { data = new WinDailyRequestPacket.Data("15100001", 1, 1, 30, 100) });
        Wait(3.5f);
        PlayUntil(game, "DailyWinPanel");
        Wait(1);
        Assert.DoesNotContain("LoadingPanelText", GameHost.Show());
        Assert.Empty(Host.Errors);
    }
}
