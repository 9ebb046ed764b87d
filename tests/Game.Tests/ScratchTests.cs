using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ScratchTests
{
    readonly ITestOutputHelper o;
    public ScratchTests(ITestOutputHelper o) { this.o = o; }
    object F(object x, string n) => x.GetType().GetField(n, BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.Public).GetValue(x);
    [Fact]
    public void Scratch()
    {
        Host.LogToConsole = false;
        using var game = new TestGame();
        game.LoginAsGuest();
        GameHost.Click("StartLevel");
        game.RunUntil(() => GameHost.Scene == "GameScene", "play");
        GameHost.Run(2);
        GameHost.Click("HelpCollider(Clone)"); GameHost.Run(0.5f);
        GameHost.Click("HelpCollider(Clone)"); GameHost.Run(0.5f);
        o.WriteLine(GameHost.Show());
        var ed = MFGameController.controller.editorTarget;
        o.WriteLine("state " + MFGameController.controller.GameState + " step " + HelpInfo.help.step);
        UnityEngine.Host.PointerDown(0, new Vector2(514, 846));
        for (int i = 0; i < 3; i++) { GameHost.Frame(); o.WriteLine("f" + i + " canpaint " + F(ed, "CanPaint") + " click " + RenriRen.CyanLevelEditor.CyanLevelEditor.ClickMoFang + " aim " + F(ed, "AimPrefabPos") + " state " + MFGameController.controller.GameState); }
        UnityEngine.Host.PointerUp(0);
        for (int i = 0; i < 3; i++) { GameHost.Frame(); o.WriteLine("u" + i + " canpaint " + F(ed, "CanPaint") + " click " + RenriRen.CyanLevelEditor.CyanLevelEditor.ClickMoFang + " aim " + F(ed, "AimPrefabPos")); }
        GameHost.Run(1);
        o.WriteLine(GameHost.Show());
        foreach (var e in Host.Errors) o.WriteLine(e.ToString());
    }
}
