/*
 * Checks the game's save and static data. Each test starts a TestGame on a data folder, then reads
 * GameData.db straight through SQLite and compares it with the template tables in LocalStaticData
 * and the lists in PlayerData. It also checks that every level file resolves through Resources and
 * parses. A second start on the same folder checks that rows written through DBController are read
 * back. The last test builds a byte buffer by hand and reads it through ByteArray.
 */
using System.IO;
using System.Linq;
using System.Text;
using RenriRen.CyanLevelEditor;
using SQLite;
using UnityEngine;
using Xunit;

public class DataTests
{
    /// <summary>
    /// Opens its own connection to the save in the given folder and reads every Player row; the
    /// using closes the connection once ToArray has read the rows, so the file is free for the game
    /// again.
    /// </summary>
    static Player[] SavedPlayers(string data)
    {
        using (var db = new SQLiteConnection(Path.Combine(data, "GameData.db")))
            return db.Table<Player>().ToArray();
    }

    [Fact]
    public void FirstLaunchCopiesTheDatabaseAddsThePlayerAndLoadsTheTemplates()
    {
        using var game = new TestGame();

        // Assert.Single returns the one row and fails if the first launch wrote no player or more
        // than one.
        Player saved = Assert.Single(SavedPlayers(game.Data));
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, saved.ID);
        Assert.Equal(6, saved.Energy);
        Assert.Equal("11100001,0,0", saved.MaxStageID);

        // These counts pin the template tables that the first launch loaded.
        Assert.Equal(180, LocalStaticData.LevelTemplateDataArray.Count);
        Assert.Equal(18, LocalStaticData.StageTemplateDataArray.Count);
        Assert.Equal(6, LocalStaticData.DailyTemplateDataArray.Count);
        Assert.Equal(16, LocalStaticData.PromptTemplateDataArray.Count);
        Assert.Equal(3, LocalStaticData.CurrencyTemplateDataArray.Count);

        // The save holds a row for each template row; fragments (13xxxxxx) and drop items apart.
        PlayerData pd = PlayerData.GetInstance();
        // Template keys are ints while the save's keys are strings, so the save's keys are parsed
        // and both sides sorted before comparing; a missing, extra or non-numeric key fails here.
        Assert.Equal(LocalStaticData.LevelTemplateDataArray.Keys.OrderBy(k => k), pd.levelList.Keys.Select(int.Parse).OrderBy(k => k));
        Assert.Equal(LocalStaticData.StageTemplateDataArray.Keys.OrderBy(k => k), pd.stageList.Keys.Select(int.Parse).OrderBy(k => k));
        Assert.Equal(15, pd.promptList.Count);
        Assert.Equal("14000001", Assert.Single(pd.dropitemList).Key);
        // A new save opens only the first level: 12100001 must be the sole key with Open == 1.
        Assert.Equal(new[] { "12100001" }, pd.levelList.Where(l => l.Value.Open == 1).Select(l => l.Key));

        // Every level names a level file that the play scene can read.
        foreach (var path in LocalStaticData.LevelTemplateDataArray.Values.Select(l => l.JsonPath + l.JsonName)
                     .Concat(LocalStaticData.DailyTemplateDataArray.Values.Select(d => d.JsonPath + d.JsonName)).Distinct())
        {
            // The path is JsonPath followed by JsonName. Casting a null result gives null rather
            // than throwing, so the next assert reports the path that did not load.
            var file = (TextAsset)Resources.Load(path, typeof(TextAsset));
            Assert.True(file != null, path);
            Assert.NotNull(JsonUtil.ArrayListFromJson(file.text));
        }
    }

    [Fact]
    public void LaterLaunchLoadsTheSamePlayerWithWhatAWinSaved()
    {
        // Kept outside the first using so the second start can reuse the folder after the first
        // game is disposed.
        string data;
        using (var game = new TestGame())
        {
            data = game.Data;
            // What WinUI saves after a win: the player, the level and the level it opens.
            PlayerData pd = PlayerData.GetInstance();
            pd.player.Gold = 70;
            pd.player.Stars = "3,0,0";
            Level won = pd.levelList["12100001"];
            won.Stars = 3;
            won.Sorce = 620;
            pd.levelList["12100002"].Open = 1;
            // Each changed row goes to the database through DBController, because the second start
            // reads the rows back from GameData.db.
            DBController.GetInstance().SavePlayerData(pd.player);
            DBController.GetInstance().SaveLevelData(won);
            DBController.GetInstance().SaveLevelData(pd.levelList["12100002"]);
        }

        // Passing the old folder must load the saved player instead of adding a second one, which
        // the single-row check below confirms.
        using (var again = new TestGame(data: data))
        {
            PlayerData pd = PlayerData.GetInstance();
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, pd.player.ID);
            Assert.Equal(70, pd.player.Gold);
            Assert.Equal("3,0,0", pd.player.Stars);
            Assert.Equal(3, pd.levelList["12100001"].Stars);
            Assert.Equal(620, pd.levelList["12100001"].Sorce);
            Assert.Equal(1, pd.levelList["12100002"].Open);
            // 12100003 was never saved as open, so it stays locked.
            Assert.Equal(0, pd.levelList["12100003"].Open);
            Assert.Single(SavedPlayers(data));
            Assert.Equal(180, LocalStaticData.LevelTemplateDataArray.Count);
        }
    }

    [Fact]
    public void ByteArrayReadsBigEndianAndUtfByByteLength()
    {
        byte[] name = Encoding.UTF8.GetBytes("金币");
        // Layout: 0,0,1,2 is the big-endian int 0x0102 = 258; then a two-byte length, 0 and 6,
        // since each of the two characters takes three UTF-8 bytes; then 0,0,0,1,0,0,0,2 as a
        // big-endian long, 2^32 + 2 = 4294967298.
        var bytes = new byte[] { 0, 0, 1, 2, 0, (byte)name.Length }.Concat(name)
            .Concat(new byte[] { 0, 0, 0, 1, 0, 0, 0, 2 }).ToArray();
        var ba = new ByteArray(bytes);
        Assert.Equal(258, ba.readInt());
        Assert.Equal("金币", ba.readUTF());
        Assert.Equal(4294967298L, ba.readLong());
    }
}
