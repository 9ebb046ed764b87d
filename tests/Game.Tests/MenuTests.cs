/*
 * Drives the menus through GameHost. Each test reaches the home screen with Home, clicks objects
 * by name, and reads GameHost.Show's text dump of the screen. It checks that dump against
 * PLayerInfo and PlayerData and against rows read straight from GameData.db by Saved. Server-side
 * progress comes from win packets sent by Win. Restart boots a new app on the same data folder and
 * server URL, so the next login reads what the server and the save hold. Most tests end by
 * requiring Host.Errors to be empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menus as the start builds them: the choice of difficulty, the stage map, the level popup,
/// the carousel, the bag, settings and the daily challenge entry. The server's state is made
/// through the game's own packets (wins of levels) and a new start on the same save.
/// </summary>
public class MenuTests
{
    /// <summary>A guest login to the home screen; a player in the tutorial goes back from its map.</summary>
    static void Home(TestGame game)
    {
        // A player still in the tutorial lands on the map instead of home, so the wait accepts
        // either the home scene or the map's back button.
        TestGame.Click("GuestLogin");
        game.RunUntil(() => GameHost.Scene == "HomeScene" || GameHost.Show().Contains("button LevelBack"), "login");
        if (GameHost.Scene == "MapScene")
        {
            TestGame.Click("LevelBack");
            TestGame.Click("MapBack");
        }
        game.Until("scene HomeScene");
        TestGame.WhenIdle();
    }

    /// <summary>A new start of the app on the same save and server.</summary>
    static void Restart(TestGame game)
    {
        // Reset drops the running app before Boot starts a new one on the same folder and server;
        // half a second of game time lets the first scene start.
        GameHost.Reset();
        GameHost.Boot(game.Data, game.Server.Url);
        GameHost.Run(0.5f);
    }

    /// <summary>The server records a win of each level: it opens the next and drops fragments on the 3rd, 6th, 9th.</summary>
    static void Win(TestGame game, params int[] levels)
    {
        // The data is fixed for every level: the map test reads these wins back as 2 stars and a
        // score of 500.
        foreach (int id in levels)
            game.Send(WinGameRequestPacket.id, new WinGameRequestPacket { data = new WinGameRequestPacket.Data(id.ToString(), 1, 2, 100, 500) });
    }

    /// <summary>
    /// The table name is the type's name and the ID is bound as a parameter; Single fails unless
    /// exactly one row matches.
    /// </summary>
    static T Saved<T>(TestGame game, object id) where T : new()
    {
        using (var db = new SQLiteConnection(Path.Combine(game.Data, "GameData.db")))
            return db.Query<T>("select * from " + typeof(T).Name + " where ID = ?", id).Single();
    }

    static GameObject Active(string name) => GameObject.Find(name);

    [Fact]
    public void ChoosingADifficultyOpensTheMapOfItsCurrentStageWithTheServersRecords()
    {
        using var game = new TestGame();
        Home(game);
        Win(game, 12100001);

        // The Normal difficulty is still locked here, so the game stays home and shows a tip
        // instead.
        TestGame.Click("Normal");
        GameHost.Run(0.2f);
        Assert.Equal("HomeScene", GameHost.Scene);
        Assert.Contains("text   DisappearText 该难度尚未开启", GameHost.Show());

        TestGame.Click("Easy");
        game.Until("scene MapScene");
        game.Until("button LevelBack");
        string map = GameHost.Show();
        // The map shows the stage's ten levels as one clone of the level button each.
        Assert.Equal(10, map.Split('\n').Count(l => l.StartsWith("button Level(Clone)")));
        // The server's win reached the map: 12100001 with 2 stars and 500, 12100002 opened by that
        // win, 12100003 still locked.
        Assert.Contains("level 12100001 open stars 2 score 500", map);
        Assert.Contains("level 12100002 open stars 0 score 0", map);
        Assert.Contains("level 12100003 locked", map);
        Assert.Equal(1, PLayerInfo.GetInstance().CurrentGameRank);
        Assert.Equal(11100001, PLayerInfo.GetInstance().currentStageID);
        // The same state is written to the save, not only held in memory.
        Assert.Equal(1, Saved<Level>(game, 12100002).Open);
        Assert.Equal(500, Saved<Level>(game, 12100001).Sorce);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TappingAnOpenLevelShowsItsPopupAndALockedOneNothing()
    {
        using var game = new TestGame();
        Home(game);
        // Winning 1 to 6 opens 7, the level after the last win, and leaves 8 locked.
        Win(game, 12100001, 12100002, 12100003, 12100004, 12100005, 12100006);
        TestGame.Click("Easy");
        game.Until("button LevelBack");

        // The #7 suffix picks the seventh level button, which is the popup's 1-7.
        TestGame.Click("Level(Clone)#7");
        string popup = GameHost.Show();
        Assert.Contains("text   LevelName 简单 1-7", popup);
        Assert.Contains("text   ItemName1 夹子", popup);
        Assert.Equal(12100007, PLayerInfo.GetInstance().currentLevelID);

        TestGame.Click("PopupClose");
        // Level 8 is locked: no popup appears and currentLevelID stays at the last open level
        // tapped.
        TestGame.Click("Level(Clone)#8");
        Assert.DoesNotContain("LevelName", GameHost.Show());
        Assert.Equal(12100007, PLayerInfo.GetInstance().currentLevelID);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Only begin and end are sent, so the turn is decided by the horizontal difference dx between
    /// the two positions; half a second lets the carousel settle.
    /// </summary>
    static void DragCard(GameObject card, float dx)
    {
        var drag = card.GetComponent<CDragOnCard_Level>();
        drag.OnBeginDrag(new PointerEventData { position = new Vector2(500, 300) });
        drag.OnEndDrag(new PointerEventData { position = new Vector2(500 + dx, 300) });
        GameHost.Run(0.5f);
    }

    [Fact]
    public void TheCarouselTurnsOneCardForADragOrAnArrow()
    {
        using var game = new TestGame();
        Home(game);
        TestGame.Click("Easy");
        game.Until("button LevelBack");
        GameHost.Run(0.5f);
        var view = EnhancelScrollView_Level.GetInstance();
        Assert.NotNull(view.centerItem);
        // The starting centre index and target value are saved so later turns are measured against
        // them.
        int center = view.centerItem.scrollViewItemIndex;
        float value = view.horizontalTargetValue;
        var card = view.centerItem.gameObject;

        // A leftward drag of 200 moves the centre back one card modulo five, so centre 0 becomes 4
        // and centre 2 becomes 1. The target value drops by 0.2, a fifth per card.
        DragCard(card, -200);
        Assert.Equal((center + 4) % 5, view.centerItem.scrollViewItemIndex);
        Assert.Equal(value - 0.2f, view.horizontalTargetValue, 4);

        // The opposite drag undoes the turn exactly.
        DragCard(card, 200);
        Assert.Equal(center, view.centerItem.scrollViewItemIndex);
        Assert.Equal(value, view.horizontalTargetValue, 4);

        // No sideways move is no turn.
        DragCard(card, 0);
        Assert.Equal(center, view.centerItem.scrollViewItemIndex);

        // The right arrow turns one card the other way: index + 1 modulo five, value + 0.2.
        TestGame.Click("StageRight");
        GameHost.Run(0.5f);
        Assert.Equal((center + 1) % 5, view.centerItem.scrollViewItemIndex);
        Assert.Equal(value + 0.2f, view.horizontalTargetValue, 4);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheCarouselOnTheThirdOfSixStagesShowsTheRanksStagesAroundIt()
    {
        using var game = new TestGame();
        Home(game);
        // The save once stage 3 is unlocked.
        PLayerInfo.GetInstance().MaxStageID[0] = 11100003;
        PlayerData.GetInstance().stageList["11100003"].Open = 1;
        PlayerData.GetInstance().levelList["12100021"].Open = 1;
        TestGame.Click("Easy");
        game.Until("button LevelBack");
        GameHost.Run(0.5f);
        TestGame.Click("StageRight");
        GameHost.Run(1);
        var view = EnhancelScrollView_Level.GetInstance();
        // With stage 3 centred, five cards are active and sorted as stages 1 to 5 around it.
        Assert.Equal(5, view.scrollViewItems.Count(c => c.gameObject.activeSelf));
        Assert.Equal(new[] { 11100001, 11100002, 11100003, 11100004, 11100005 }, view.arrSortItems.Select(c => c.GetComponent<LevelStageObj>().stage.ID));
        Assert.Contains("level 12100021 open", GameHost.Show());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheBagUnlocksAStageWhenTheFragmentsSuffice()
    {
        using var game = new TestGame();
        Home(game);
        Win(game, 12100003, 12100006, 12100009);   // three fragments 13100002 on the server
        // The wins change only the server, so a new start and login are needed before promptList
        // holds the three fragments.
        Restart(game);
        Home(game);
        Assert.Equal(3, PlayerData.GetInstance().promptList["13100002"].Num);

        TestGame.Click("BagButton");
        game.Until("button OpenStage");
        string bag = GameHost.Show();
        Assert.Contains("text   StageName 简单 森林", bag);
        // 3/3 means the fragments held meet the stage's need, so the unlock button is offered.
        Assert.Contains("text   ProgressText 3/3", bag);
        Assert.Contains("text   StageName#2 简单 湖泊", bag);
        Assert.DoesNotContain("草原", bag);   // open stages have no entry

        TestGame.Click("OpenStage");
        game.Until("简单 森林已解锁");
        // One unlock opens the stage row and its first level 12100011, spends the fragments down
        // to 0, and sets the first entry of MaxStageID to the new stage.
        Assert.Equal(1, Saved<Stage>(game, 11100002).Open);
        Assert.Equal(1, Saved<Level>(game, 12100011).Open);
        Assert.Equal(0, Saved<Prompt>(game, 13100002).Num);
        Assert.Equal("11100002,0,0", Saved<Player>(game, SystemInfo.deviceUniqueIdentifier).MaxStageID);
        // Its button again: the stage is open already (error 15), and the loading panel goes
        // (tapped just after a heartbeat, whose reply would close it too).
        game.RunUntil(() => TickController.Connectiontime < 1, "a heartbeat");
        TestGame.Click("OpenStage");
        TestGame.WhenIdle();
        GameHost.Run(1);
        // After the refused second unlock, the loading panel must not stay on screen.
        Assert.DoesNotContain("LoadingPanelText", GameHost.Show());

        // The tip goes home; the easy map now opens on the new stage.
        TestGame.Click("TipsOK");
        game.Until("scene HomeScene");
        TestGame.Click("Easy");
        game.Until("button LevelBack");
        Assert.Contains("level 12100011 open", GameHost.Show());
        // The map now opens on the newly unlocked stage.
        Assert.Equal(11100002, PLayerInfo.GetInstance().currentStageID);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheBagOffersALevelThatDropsTheFragmentsWhenShort()
    {
        using var game = new TestGame();
        Home(game);
        Win(game, 12100001, 12100002, 12100003);
        TestGame.Click("Easy");                     // the map takes the opened levels into the save
        game.Until("button LevelBack");
        TestGame.Click("LevelBack");
        TestGame.Click("MapBack");
        game.Until("scene HomeScene");

        // The save thinks it holds enough, the server knows better: error 16, nothing spent.
        PlayerData.GetInstance().promptList["13100003"].Num = 3;
        TestGame.Click("BagButton");
        game.Until("button OpenStage");
        TestGame.Click("OpenStage");
        game.Until("解锁条件不满足");
        // The server refused, so the stage row in the save is still closed.
        Assert.Equal(0, Saved<Stage>(game, 11100003).Open);

        TestGame.Click("GotoFragments");
        string offer = GameHost.Show();
        // Only levels already open appear as places to get the fragment; the wins above opened
        // 1-3.
        Assert.Contains("text   GotoLevelName1 简单 1-3", offer);
        Assert.DoesNotContain("GotoLevelName2", offer);   // 1-6 and 1-9 are still locked
        // The offer switches to the map and opens the popup of level 1-3, setting it as current.
        TestGame.Click("GotoLevel1");
        game.Until("text   LevelName 简单 1-3");
        Assert.Equal("MapScene", GameHost.Scene);
        Assert.Equal(12100003, PLayerInfo.GetInstance().currentLevelID);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SettingsAndColourBlindModeAreKeptAcrossStarts()
    {
        using var game = new TestGame();
        Home(game);
        var music = MusicController.Music.audiosource;
        // A first start plays music0 with the music toggle on.
        Assert.Equal("music0", music.clip.name);
        Assert.True(music.isPlaying);

        TestGame.Click("SettingButton");
        var s = PLayerInfo.GetInstance().Setting.GetComponent<SettingUI>();
        Assert.True(s.MusicToggle.isOn);            // a first start's defaults
        // The toggle mutes at once, before anything is saved.
        TestGame.Click("MusicToggle");
        Assert.True(music.mute);
        // Slider moves apply to the audio source immediately.
        s.MusicSlider.value = 0.6f;
        Assert.Equal(0.6f, music.volume, 3);
        s.SpeedSlider.value = 0.4f;
        // A speed slider value of 0.4 must show and store a speed of 20.
        Assert.Contains("text   SpeedValue 20", GameHost.Show());
        Assert.Equal(20f, PLayerInfo.GetInstance().guanxingSpeed);
        TestGame.Click("ColorBlind");
        TestGame.Click("Green");
        TestGame.Click("ColorBlindOK");
        TestGame.Click("SaveSetting");
        // Saving closes the panel.
        Assert.DoesNotContain("SaveSetting", GameHost.Show());

        // Cancel goes back to what was saved.
        TestGame.Click("SettingButton");
        // These changes also apply live: music is heard again and the sound slider is at 0.3.
        TestGame.Click("MusicToggle");
        s.SoundSlider.value = 0.3f;
        Assert.False(music.mute);
        // Cancel restores the saved state: toggle off, music muted, and the sound slider back to
        // 1, the value it had when last saved.
        TestGame.Click("CancelSetting");
        Assert.False(s.MusicToggle.isOn);
        Assert.True(music.mute);
        Assert.Equal(1f, s.SoundSlider.value);

        Restart(game);
        music = MusicController.Music.audiosource;
        // Mute and volume are applied at boot, before any login.
        Assert.True(music.mute);
        Assert.Equal(0.6f, music.volume, 3);
        Home(game);
        TestGame.Click("SettingButton");
        s = PLayerInfo.GetInstance().Setting.GetComponent<SettingUI>();
        // The reopened panel reads every saved setting back, including green colour-blind mode.
        Assert.False(s.MusicToggle.isOn);
        Assert.Equal(0.6f, s.MusicSlider.value, 3);
        Assert.Equal(0.4f, s.SpeedSlider.value, 3);
        Assert.Contains("text   SpeedValue 20", GameHost.Show());
        Assert.Contains("toggle ColorBlind on", GameHost.Show());
        Assert.True(PLayerInfo.isColorAmblyopiaMode);
        Assert.Equal(PLayerInfo.ColorAmblyopiaMode.GREEN, PLayerInfo.currentColorAmblyopiaMode);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheDailyButtonWaitsForItsCountdownThenARankStartsADailyLevel()
    {
        using var game = new TestGame();
        Home(game);
        // A daily win sent as a packet gives the server a next daily time, which the new start
        // loads.
        game.Send(WinDailyRequestPacket.id, new WinDailyRequestPacket { data = new WinDailyRequestPacket.Data("15100001", 1, 1, 30, 100) });
        Restart(game);
        Home(game);
        // A positive dailyTime means the countdown is still running, so the button only shows the
        // remaining time.
        Assert.True(PLayerInfo.GetInstance().dailyTime > 0);
        GameHost.Run(1.1f);
        TestGame.Click("DailyButton");
        Assert.Equal("HomeScene", GameHost.Scene);
        // The tip shows the remaining time as h:m:s inside a colour tag.
        Assert.Matches("text   TipsText 每日挑战还剩 <color=#3EEFFF>\\d+:\\d+:\\d+</color> 更新", GameHost.Show());
        TestGame.Click("TipsOK");

        // The countdown runs out and opens the daily challenge.
        PLayerInfo.GetInstance().dailyTime = 2000;
        // Two and a half seconds of game time are enough for a countdown set to 2000 to run out.
        GameHost.Run(2.5f);
        TestGame.Click("DailyButton");
        game.Until("scene Daily");
        // The daily scene hides the home's daily button.
        Assert.False(PLayerInfo.GetInstance().DailyButton.activeSelf);

        TestGame.Click("DailyRank1");
        game.Until("scene " + ButtonActionController.PlayScene);
        // MODE 2 is the daily play mode, and the current level ID is looked up in the daily
        // templates, where the first rank is 1.
        Assert.Equal(2, PLayerInfo.MODE);
        var daily = LocalStaticData.DailyTemplateDataArray[PLayerInfo.GetInstance().currentLevelID];
        Assert.Equal(1, daily.Rank);
    }
}
