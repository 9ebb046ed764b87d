/*
 * Builds the home, stage map and daily challenge scenes in code. Each builder makes a root canvas,
 * attaches the scene's script, wires its fields to child objects and its buttons to script methods
 * or scene loads, then switches the roots on. The map's DataLoader gets empty lists, parents and
 * templates from StageCard, LevelButton and Popup. The back buttons return to "HomeScene" by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>The home screen: the choice of difficulty; the top bar, settings, bag, daily
    /// button and sign-in are the hub's, kept from the first scene.</summary>
    static void BuildHome()
    {
        var home = Ui("HomeCanvas", null, false);
        var t = home.transform;
        Txt(t, "Title", "选择难度");
        // All three buttons call the shared ButtonActionController.Click with the same arguments 1
        // and false; only the method differs.
        Btn(t, "Easy", () => ButtonActionController.Click.SelectEasyMap(1, false));
        Btn(t, "Normal", () => ButtonActionController.Click.SelectNormalMap(1, false));
        Btn(t, "Hard", () => ButtonActionController.Click.SelectHardMap(1, false));
        home.SetActive(true);
    }

    /// <summary>The stage map: the stage buttons of the rank, and the level view with the stage
    /// carousel, the level buttons and the level popup.</summary>
    static void BuildMap()
    {
        var map = Ui("MapCanvas", null, false);
        var t = map.transform;
        var data = Add<DataLoader>(map);
        // The three object lists start empty, not null.
        data.StageObjList = new List<StageObj>();
        data.LStagelist = new List<LevelStageObj>();
        data.LevelObjList = new List<LevelObj>();
        data.helpParent = t;

        data.Stage_GameObject = Ui("StageView", t);
        data.stage_prefabParent = Ui("Stages", data.Stage_GameObject.transform).transform;
        var stage = Prefab("Stage");
        var so = Add<StageObj>(stage);
        so.image = Add<Image>(stage);
        Add<Button>(stage).onClick.AddListener(so.GetLevel);
        data.stage_prefab = stage;
        // ToBack runs before the home scene is loaded.
        Btn(data.Stage_GameObject.transform, "MapBack", () => { data.ToBack(); SceneManager.LoadScene("HomeScene"); });

        var lv = data.Level_GameObject = Ui("LevelView", t, false);
        data.level_stage_prefab = StageCard("LevelStage");
        data.level_stage_prefabParent = Ui("LevelStages", lv.transform, false).transform;

        var carousel = Ui("Carousel", lv.transform);
        var sv = Add<EnhancelScrollView_Level>(carousel);
        // Keyframes at (0,-0.5) and (1,0.5) with tangents of 1 make a straight line, so position
        // 0.5 maps to 0. The scale curve peaks at 1 in the middle and drops to 0.5 at both ends.
        sv.positionCurve = new AnimationCurve(new Keyframe(0, -0.5f, 1, 1), new Keyframe(1, 0.5f, 1, 1));
        sv.scaleCurve = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(0.5f, 1), new Keyframe(1, 0.5f));
        var show = Add<EnhanceShow_Level>(Ui("CarouselShow", lv.transform));
        show.m_ScrollView = carousel.transform;
        show.prefab = StageCard("Card");
        Btn(lv.transform, "StageLeft", sv.OnBtnLeftClick);
        Btn(lv.transform, "StageRight", sv.OnBtnRightClick);

        var levels = Ui("Levels", lv.transform);
        data.level_level_prefabParent = levels.transform;
        // The ScrollRect scrolls the Levels object itself, which the layout group arranges in a
        // row.
        Add<ScrollRect>(levels).content = levels.GetComponent<RectTransform>();
        Add<HorizontalLayoutGroup>(levels);
        Add<Lorroren_SlidePanel>(levels);
        Add<Lorroren_AutoShowLevelList>(levels).myData = data;
        data.level_level_prefab = LevelButton();
        // LevelBack only swaps the two views, with no scene load.
        Btn(lv.transform, "LevelBack", () => { lv.SetActive(false); data.Stage_GameObject.SetActive(true); });

        var cam = Go("MapCamera", null, false);
        Add<Camera>(cam);
        var cm = Add<CameraMovement>(cam);
        // The level popup is built under the map canvas and handed to CameraMovement.
        cm.PopUp = Popup(t);

        cam.SetActive(true);
        map.SetActive(true);
    }

    /// <summary>A stage card of the level view, with its "weixuanzhong/jian" mark.</summary>
    static GameObject StageCard(string name)
    {
        var g = Prefab(name);
        Add<Image>(g);
        Add<LevelStageObj>(g);
        // jian is nested inside weixuanzhong.
        Ui("jian", Ui("weixuanzhong", g.transform).transform, false);
        return g;
    }

    static GameObject LevelButton()
    {
        var g = Prefab("Level");
        var lo = Add<LevelObj>(g);
        var t = g.transform;
        // Each level button carries its own camera, created disabled so it renders nothing while
        // the button is built.
        lo.mcamera = Go("LevelCamera", t).AddComponent<Camera>();
        lo.mcamera.enabled = false;
        lo.mrawImage = Add<RawImage>(t, "Preview");
        lo.kaiqi = Img(t, "kaiqi").gameObject;
        lo.xinxi = Ui("xinxi", t, false);
        lo.star = new[] { Img(lo.xinxi.transform, "Star1"), Img(lo.xinxi.transform, "Star2"), Img(lo.xinxi.transform, "Star3") };
        // The digit images are ordered Digit100, Digit10, Digit1.
        lo.text = new[] { Img(t, "Digit100"), Img(t, "Digit10"), Img(t, "Digit1") };
        lo.time = Txt(lo.xinxi.transform, "LevelScore");
        lo.Icon = Img(t, "LevelIcon", false);
        Add<Button>(g).onClick.AddListener(lo.ShowPapop);
        return g;
    }

    static GameObject Popup(Transform canvas)
    {
        var g = Ui("Popup", canvas, false);
        var p = Add<PopupUI>(g);
        var t = g.transform;
        p.LevelName = Txt(t, "LevelName");
        p.HelpAward = Ui("HelpAward", t, false);
        p.HelpPaihang = Ui("HelpPaihang", t, false);
        p.HelpPlay = Ui("HelpPlay", t, false);
        p.Boxcollider = Ui("PopupCollider", t, false);
        // Three item slots, Item1 to Item3. Each has a UserItemUI, an image on the same object,
        // and a Button that calls Use.
        p.items = new GameObject[3];
        for (int i = 0; i < p.items.Length; i++)
        {
            var it = Ui("Item" + (i + 1), t);
            var u = Add<UserItemUI>(it);
            u.icon = Add<Image>(it);
            u.Name = Txt(it.transform, "ItemName" + (i + 1));
            u.num = Txt(it.transform, "ItemNum" + (i + 1));
            Add<Button>(it).onClick.AddListener(u.Use);
            p.items[i] = it;
        }
        // StartLevel reads the current level id only when clicked, not when the popup is built.
        Btn(t, "StartLevel", StartLevel);
        Btn(t, "PopupClose", () => g.SetActive(false));
        return g;
    }

    /// <summary>The daily challenge: one button per rank, the help tip and the way back.</summary>
    static void BuildDaily()
    {
        var g = Ui("DailyCanvas", null, false);
        var d = Add<Daily>(g);
        var t = g.transform;
        d.helpTip = Ui("DailyHelpTip", t, false);
        Txt(d.helpTip.transform, "DailyHelpText", "随机挑战一关，完成获得奖励");
        Btn(t, "DailyRank1", d.S_ArcadeScene);
        Btn(t, "DailyRank2", d.C_ArcadeScene);
        Btn(t, "DailyRank3", d.H_ArcadeScene);
        Btn(t, "DailyHelp", d.ShowHelpTip);
        // No Daily method runs on the way back; the button only loads the home scene.
        Btn(t, "DailyBack", () => SceneManager.LoadScene("HomeScene"));
        g.SetActive(true);
    }
}
