/*
 * Builds the play scene in code: camera, cube spawner, level editor with its two cube pools, game
 * controller, effects, dealt-colour icon, and a canvas with top bar, countdown, pause and the win
 * and lose panels of the normal and daily modes. The Colours table fixes one order for pool
 * prefabs, icons and printed names. ColourName and Dealt use it to describe cubes for
 * GameHost.Show. The roots are created with the false flag and switched on together at the end.
 */
using System.Collections.Generic;
using RenriRen.CyanLevelEditor;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>Pool 0: the six colours, the clamp (6, joins any colour) and the all-colour slot
    /// (7); pool 1: the frozen prop.</summary>
    static readonly string[] Colours = { "red", "yellow", "blue", "green", "purple", "orange", "clamp", "wanneng" };

    /// <summary>
    /// Pool 1 always prints "ice". Pool 0 index 2 gives "blue", and an index outside the table,
    /// such as 9, gives "cube9".
    /// </summary>
    public static string ColourName(int pool, int index) =>
        pool == 1 ? "ice" : index >= 0 && index < Colours.Length ? Colours[index] : "cube" + index;

    /// <summary>The colour dealt next, while a level is played.</summary>
    public static string Dealt() =>
        Current == ButtonActionController.PlayScene && CubeSpawner.spawn != null && CubeSpawner.spawn.RandomIndex.Count > 0
            ? ColourName(0, MFGameController.controller.cubeIndex) : null;

    /// <summary>The popup's start button.</summary>
    static void StartLevel() => MFGameController.StartGame(PLayerInfo.GetInstance().currentLevelID);

    /// <summary>A cube: tag "cube", a unit BoxCollider, CubeObj with its box, outline and effect
    /// children.</summary>
    static GameObject CubePrefab(string name, int type)
    {
        var g = Prefab(name);
        // Show lists an object as a cube only with this tag.
        g.tag = "cube";
        Add<BoxCollider>(g);
        var c = Add<CubeObj>(g);
        c.cube = new Cube();
        c.cubetype = type;
        c.joinCubeList = new List<CubeObj>();
        // An empty array, not null.
        c.Trig = new GameObject[0];
        c.box = Go("box", g.transform);
        Add<MeshRenderer>(c.box);
        c.boxCollider = Add<MeshRenderer>(Go("outline", g.transform));
        c.PlaceEffect = Go("PlaceEffect", g.transform, false);
        c.CommonVanishEffect = Go("VanishEffect", g.transform, false);
        c.ContinuityEffect = Go("ContinuityEffect", g.transform, false);
        c.LastEffect = Go("LastEffect", g.transform, false);
        c.ShanEffect = Go("ShanEffect", g.transform, false);
        return g;
    }

    /// <summary>
    /// Prefabs keep their argument order, so a cube's prefab index matches its place in Colours.
    /// </summary>
    static CyanObjectPool Pool(string name, params GameObject[] prefabs) => new CyanObjectPool
    {
        Name = name,
        Prefabs = System.Array.ConvertAll(prefabs, p => new CyanObjectPool.Prefab { transform = p.transform })
    };

    /// <summary>The play scene: camera, level editor with its cube pools, the controllers, the
    /// top bar, countdown, pause, and the win and lose screens of both modes.</summary>
    static void BuildPlay()
    {
        var camGo = Go("Main Camera", null, false);
        camGo.tag = "MainCamera";
        var cam = Add<Camera>(camGo);
        camGo.transform.rotation = Quaternion.Euler(35, 30, 0);
        // Pitched 35° and turned 30°, then moved 12 units back along its own forward, so it looks
        // at the world origin from 12 units away.
        camGo.transform.position = -(camGo.transform.rotation * Vector3.forward) * 12;
        Add<Rigidbody>(camGo).useGravity = false;
        var spin = Add<guanxing>(camGo);

        var spawnGo = Go("CubeSpawner", null, false);
        var spawn = Add<CubeSpawner>(spawnGo);
        spawn.cubeParent = Prefab("CubeGroup");
        Add<CubeParent>(spawn.cubeParent);
        spawn.colorSpwan = Prefab("Color");
        Add<ColorSpawner>(spawn.colorSpwan);
        spawn.RandomIndex = new List<int>();
        spawn.PropIndex = new List<int>();
        spawn.CubeList = new List<GameObject>();
        spawn.PropList = new List<GameObject>();
        spawn.DesGameObject = new List<GameObject>();

        var editorGo = Go("LevelEditor", null, false);
        var editor = Add<CyanLevelEditor>(editorGo);
        var ground = Add<BoxCollider>(Go("Ground", editorGo.transform));
        ground.size = new Vector3(10, 0.02f, 10);
        // A 10×10 slab 0.02 thick whose top face lies exactly at y=0.
        ground.center = new Vector3(0, -0.01f, 0);
        // The ground only aims the camera; taps and the editor's ray go through it.
        ground.isTrigger = true;
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        ground.gameObject.layer = 2;
        var parts = Get<CyanComponent>(editor, "Components");
        parts.MainCamera = cam;
        parts.DefaultGround = ground;
        parts.ObjectContainer = Go("Object Container", editorGo.transform).transform;
        Get<CyanCameraSetting>(editor, "CameraSetting").cameraGuanxing = spin;
        // A touch drag is the left button's drag; the tutorial's spin lessons read it.
        Get<CyanCameraSetting>(editor, "CameraSetting").RotateMouseA = CyanCameraSetting.CameraActionMode.MouseLeftDrag;
        // The aim is pushed out of the tapped face, so plain snapping gives the cell beside it.
        Get<CyanCursorSetting>(editor, "CursorSetting").CrosswiseBySurface = false;
        var messages = Get<CyanMessage>(editor, "Messages");
        // Each public field of the messages object gets a fresh instance from its type's
        // parameterless constructor, so none is left null.
        foreach (var f in typeof(CyanMessage).GetFields()) f.SetValue(messages, System.Activator.CreateInstance(f.FieldType));
        var cubes = new GameObject[8];
        // The clamp, at index 6, gets cubetype 8, and the other colours 1; the ice prop below gets
        // 0.
        for (int i = 0; i < 8; i++) cubes[i] = CubePrefab(Colours[i], i == 6 ? 8 : 1);
        var ice = CubePrefab("ice", 0);
        Add<Frozen>(ice);
        // Cubes first and Props second, so their pool indices are 0 and 1, as ColourName expects.
        Set(editor, "PrefabPools", new[] { Pool("Cubes", cubes), Pool("Props", ice) });

        var ctrlGo = Go("GameController", null, false);
        var ctrl = Add<MFGameController>(ctrlGo);
        ctrl.editorTarget = editor;
        ctrl.colliderObj = Prefab("HelpCollider");
        Add<Image>(ctrl.colliderObj);
        Add<Button>(ctrl.colliderObj);
        // The screen-wide blocker of the tutorial's steps: its box holds the camera and the cluster,
        // so while it is enabled every tap's ray starts in it and hits it first.
        Add<BoxCollider>(ctrl.colliderObj).size = Vector3.one * 1000;
        Add<TimerUpdate>(ctrlGo);

        var canvas = Ui("PlayCanvas", null, false);
        var ct = canvas.transform;

        var effects = Add<EffectSpawner>(Go("EffectSpawner", null, false));
        // Spawned effects are parented under the spawner itself.
        effects.parent = effects.gameObject;
        effects.EffectPrefabs = new[] { Prefab("Smoke"), Prefab("StarDown"), Prefab("ScoreStar") };
        effects.ReadyGo = Ui("ReadyGo", ct, false);
        effects.UIEffectParent = ct;

        var icon = Add<Icon3DUI>(Go("DealtIcon", null, false));
        icon.RotationSpeed = 1;
        icon.iconPrefab = new GameObject[8];
        // One icon per entry of Colours, in the same order, placed under the hub's static prefabs
        // holder.
        for (int i = 0; i < 8; i++) icon.iconPrefab[i] = Go("Icon_" + Colours[i], prefabs);

        // ---- top bar ----
        var top = Ui("TopUI", ct);
        var tu = Add<TopUI>(top);
        tu.Score = Txt(top.transform, "Score", "0");
        tu.TimeBar = Img(top.transform, "TimeBar").gameObject;
        Txt(tu.TimeBar.transform, "TimeLeft");
        tu.rect = tu.TimeBar.GetComponent<RectTransform>();
        // The time bar is fixed at 600×30, and the three star marks are its children.
        tu.rect.sizeDelta = new Vector2(600, 30);
        tu.OneStar = Ui("OneStarMark", tu.TimeBar.transform).transform;
        tu.TwoStar = Ui("TwoStarMark", tu.TimeBar.transform).transform;
        tu.ThreeStar = Ui("ThreeStarMark", tu.TimeBar.transform).transform;
        tu.PauseButton = Btn(top.transform, "Pause", ctrl.Pause).gameObject;
        tu.ui3d = Ui("DealtPanel", top.transform);
        Add<UI3D>(tu.ui3d);
        Ui("fangzhi_baise", tu.ui3d.transform, false);
        var clamp = Ui("ClampItem", top.transform, false);
        // Only the clamp slot gets a FightItemUI with a Button calling Use; Item2 and Item3 are
        // bare objects.
        Add<Button>(clamp).onClick.AddListener(Add<FightItemUI>(clamp).Use);
        tu.items = new[] { clamp, Ui("Item2", top.transform, false), Ui("Item3", top.transform, false) };
        var conds = Ui("WinConditions", top.transform, false).transform;
        tu.winConditions = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three rows, Condition1 to Condition3. Each has a count text, an icon and a "✓" mark.
            var w = Add<WinConditonUI>(conds, "Condition" + (i + 1), false);
            w.numText = Txt(w.transform, "ConditionCount" + (i + 1));
            w.icon = Img(w.transform, "ConditionIcon" + (i + 1));
            w.yes = Txt(w.transform, "ConditionMet" + (i + 1), "✓", false).gameObject;
            tu.winConditions[i] = w.gameObject;
        }

        var countdown = Ui("Countdown", ct);
        Add<Countdown>(countdown);
        Txt(countdown.transform, "CountdownText", "3 2 1");

        var pause = Add<PauseUI>(ct, "PausePanel", false);
        pause.pauseUI = pause.gameObject;
        // The pause panel holds the countdown object, built just above it.
        pause.countdownUI = countdown;
        pause.LevelName = Txt(pause.transform, "PauseLevelName");
        pause.Tips = Txt(pause.transform, "PauseTips");
        Btn(pause.transform, "Resume", ctrl.Resume);
        Btn(pause.transform, "PauseRestart", ctrl.Restart);
        Btn(pause.transform, "PauseBack", ctrl.Back);
        ctrl.pause = pause;

        // Timer sits on the canvas root and holds the top bar, the mask and all four end panels.
        var timer = Add<Timer>(canvas);
        timer.TopUI = top;
        timer.MaskObj = Ui("Mask", ct, false);
        timer.winUI = WinPanel(ct, ctrl);
        var lose = Add<LoseUI>(ct, "LosePanel", false);
        lose.Tips = Txt(lose.transform, "LoseTips");
        Btn(lose.transform, "LoseRestart", ctrl.Restart);
        Btn(lose.transform, "LoseBack", ctrl.Back);
        timer.loseUI = lose.gameObject;

        var dwin = Add<DailyWinUI>(ct, "DailyWinPanel", false);
        dwin.Stargold = Stars(dwin.transform, "DailyStar");
        dwin.Score = Txt(dwin.transform, "DailyScore");
        dwin.awards = Awards(dwin.transform, "DailyAward", 3);
        Btn(dwin.transform, "DailyWinBack", ctrl.Back);
        timer.dailyWinUI = dwin.gameObject;
        var dlose = Add<DailyLoseUI>(ct, "DailyLosePanel", false);
        dlose.Tips = Txt(dlose.transform, "DailyLoseTips");
        Btn(dlose.transform, "DailyLoseBack", ctrl.Back);
        timer.dailyLoseUI = dlose.gameObject;

        foreach (var root in new[] { camGo, spawnGo, editorGo, ctrlGo, effects.gameObject, icon.gameObject, canvas })
            root.SetActive(true);
    }

    /// <summary>
    /// Three star texts named NAME1 to NAME3, in order.
    /// </summary>
    static GameObject[] Stars(Transform parent, string name) =>
        new[] { Txt(parent, name + "1", "★", false).gameObject, Txt(parent, name + "2", "★", false).gameObject, Txt(parent, name + "3", "★", false).gameObject };

    static GameObject[] Awards(Transform parent, string name, int n)
    {
        // The row is named NAME+"s". It holds n awards, NAME1 to NAMEn, each with its own image
        // and count text.
        var row = Ui(name + "s", parent).transform;
        var a = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            var u = Add<AwardUI>(row, name + (i + 1), false);
            u.icon = Add<Image>(u.gameObject);
            u.num = Txt(u.transform, name + "Num" + (i + 1));
            a[i] = u.gameObject;
        }
        return a;
    }

    static GameObject WinPanel(Transform ct, MFGameController ctrl)
    {
        var w = Add<WinUI>(ct, "WinPanel", false);
        var t = w.transform;
        w.Stargold = Stars(t, "WinStar");
        w.Score = Txt(t, "WinScore");
        w.awards = Awards(t, "Award", 4);
        // The award row and its first award are reused as the parent and the template.
        w.awardparent = w.awards[0].transform.parent;
        w.awardpre = w.awards[0];
        w.nextButton = Btn(t, "Next", w.NextStep).gameObject;
        w.restartButton = Btn(t, "WinRestart", ctrl.Restart).gameObject;
        w.backButton = Btn(t, "WinBack", ctrl.Back).gameObject;
        w.leftTips = Ui("LeftTips", t, false);
        w.rightTips = Ui("RightTips", t, false);

        var open = Add<OpenTips>(t, "OpenTips", false);
        open.mText = Txt(open.transform, "OpenTipsText");
        Btn(open.transform, "OpenNextStage", open.Open);
        Btn(open.transform, "OpenTipsClose", open.Close);
        w.OpenTips = open.gameObject;

        var go = Add<PromptTipsUI>(t, "GoToTips", false);
        var row = Ui("GoToLevels", go.transform).transform;
        go.buttons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var p = Add<ProductionUI>(row, "GoToLevel" + (i + 1), false);
            p.levelName = Txt(p.transform, "GoToLevelName" + (i + 1));
            p.icon = Img(p.transform, "GoToLevelIcon" + (i + 1));
            Add<Button>(p.gameObject).onClick.AddListener(p.GotoLevel);
            go.buttons[i] = p.gameObject;
        }
        Btn(go.transform, "GoToClose", go.Close);
        w.GoToTips = go.gameObject;

        var no = Add<NoOpenTips>(t, "NoOpenTips", false);
        // The NoOpenTips goto button is given the GoToTips popup built just above.
        no.gototips = go.gameObject;
        Txt(no.transform, "NoOpenText", "碎片不足，无法开启下一空间");
        Btn(no.transform, "NoOpenGoto", no.Goto);
        Btn(no.transform, "NoOpenClose", no.Close);
        w.NoOpenTips = no.gameObject;
        return w.gameObject;
    }
}
