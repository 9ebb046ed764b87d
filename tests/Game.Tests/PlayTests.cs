using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using RenriRen.CyanLevelEditor;

public class PlayTests
{
    readonly ITestOutputHelper log;
    public PlayTests(ITestOutputHelper log) { this.log = log; }

    static object F(object o, string f) => o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

    [Fact]
    public void Debug1()
    {
        var server = GameServer.ServerHost.Start(0);
        GameHost.Boot("/tmp/play/dbg" + Guid.NewGuid().ToString("N"), server.Url);
        GameHost.Run(0.5f);
        GameHost.Click("GuestLogin");
        for (int i = 0; i < 300 && !GameHost.Show().Contains("scene MapScene"); i++) { GameHost.Run(0.1f); System.Threading.Thread.Sleep(10); }
        GameHost.Click("StartLevel");
        for (int i = 0; i < 300 && !GameHost.Show().Contains("scene GameScene"); i++) { GameHost.Run(0.1f); System.Threading.Thread.Sleep(10); }
        GameHost.Run(4);
        GameHost.Click("HelpCollider(Clone)");
        var ed = MFGameController.controller.editorTarget;
        log.WriteLine("state " + MFGameController.controller.GameState + " step " + HelpInfo.help.step);
        Host.PointerDown(0, new Vector2(634, 890));
        for (int i = 0; i < 4; i++)
        {
            if (i == 2) Host.PointerUp(0);
            GameHost.Frame();
            log.WriteLine($"frame {i}: click {CyanLevelEditor.ClickMoFang} canPaint {F(ed, "CanPaint")} aim {F(ed, "AimPrefabPos")} motion {F(ed,"MotionDelyTime")} t {Time.time} prefab {ed.CurrentPaintingPrefab != null} mouse {Input.mousePosition} up {Input.GetMouseButtonUp(0)}");
        }
        log.WriteLine(GameHost.Show());
        foreach (var e in Host.Errors) log.WriteLine(e.ToString());
    }
}
