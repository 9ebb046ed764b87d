/*
 * Builds the first scene in code: objects that last the whole run (analytics, sound, music,
 * tutorial, the hub with its panels, and the network and database controllers), then the login
 * screen. BuildFirst calls the Build* helpers. They return roots or controllers, which it stores
 * in PLayerInfo and LoadWaiting fields, so each script's references point at objects made here.
 * The roots are created with the false flag and switched on together at the end of BuildFirst,
 * once every field and listener is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// The first scene: the objects that live for the whole run (analytics, sound, music, the
    /// tutorial, the hub with its top bar, settings, bag, tips, update check and sign-in calendar,
    /// the network controller) and the login screen with its loading bar.
    /// </summary>
    static void BuildFirst()
    {
        // Uri.Host keeps only the host name, dropping scheme, port and path. ServerUrl must
        // already hold an absolute URL, or the Uri constructor throws; GameHost.Boot sets it
        // before the scene is built.
        var analytics = Add<Lorroren_GameDataStatisticalAnalysis>(Go("GameDataStatisticalAnalysis", null, false));
        analytics.IP = new Uri(ServerUrl).Host;

        var sound = Go("SoundController", null, false);
        var sc = Add<SoundController>(sound);
        sc.audiosource = Add<AudioSource>(sound);
        sc.SoundClips = Clips("sound", 12);

        var music = Go("MusicController", null, false);
        var mc = Add<MusicController>(music);
        mc.audiosource = Add<AudioSource>(music);
        mc.MusicClips = Clips("music", 4);

        // Returns the HelpInfo root, which stays switched off until the final activation loop.
        var help = BuildHelp();

        // ---- the hub, kept across scenes by PLayerInfo ----
        var hub = Ui("PLayerInfo", null, false);
        var info = Add<PLayerInfo>(hub);
        // The static holder for templates and icons lives under the hub, so anything parented to
        // it, such as PlayScene's dealt-colour icons, is kept along with the hub.
        prefabs = Ui("Prefabs", hub.transform, false).transform;
        info.Fightitems = new List<int>();

        // A Tips prefab: its OK button closes through TipsUI.Close, unlike Tip() below, whose
        // button hides the box directly.
        var tips = Prefab("Tips");
        var tu = Add<TipsUI>(tips);
        tu.tips = Txt(tips.transform, "TipsText");
        tu.boxCollorder = tips;
        Btn(tips.transform, "TipsOK", tu.Close);
        info.Tips = tips;

        // A fading notice: the tween script gets the background image on the same object and the
        // text child.
        var gone = Prefab("DisappearTips");
        var pd = Add<Lorroren_PanelDisappearTween>(gone);
        pd.bg = Add<Image>(gone);
        pd.text = Txt(gone.transform, "DisappearText");
        info.DisppearTips = gone;

        var wupin = Prefab("WupinTips");
        // Only a Text nested under a "Tips" child, with no script; the result is not stored, and
        // the prefab is reached through info.WupinTips.
        Txt(Ui("Tips", wupin.transform).transform, "Text");
        info.WupinTips = wupin;

        var panel = Ui("Panel", hub.transform).transform;
        info.Panel = panel.gameObject;
        info.Goldstext = Txt(panel, "Gold");
        info.Diamondstext = Txt(panel, "Diamond");
        info.EnergyText = Txt(panel, "Energy");
        info.EnergyCountdown = Txt(panel, "EnergyCountdown", "", false);
        info.DailyButton = Btn(panel, "DailyButton", info.ToDaily, false).gameObject;
        info.DailyCountDown = Txt(panel, "DailyCountDown", "", false);
        info.rewardIcon = Img(panel, "RewardIcon", false);
        // The reward icon is a plain image until a Button is added to it, so a tap on it calls
        // getReward.
        Add<Button>(info.rewardIcon.gameObject).onClick.AddListener(info.getReward);
        Btn(panel, "SettingButton", info.ShowSetting);
        Btn(panel, "BagButton", info.ShowBag);
        info.BagTipsIcon = Img(panel, "BagTipsIcon", false);
        Btn(panel, "ShopButton", info.ShowShop);
        info.TopCollider = Ui("TopCollider", panel, false);
        info.DailyCollider = Ui("DailyCollider", panel, false);

        // The sign-in controller must exist before its opening button, because the button's click
        // goes to OnSignInButtonClick. The StageStars text sits on that button, not on the panel.
        var signIn = BuildSignIn(panel);
        info.StageStars = Txt(Btn(panel, "SignInButton", signIn.OnSignInButtonClick).transform, "StageStars");

        // These three panels hang under the hub, so they last as long as it does.
        info.Setting = BuildSetting(hub.transform);
        info.Bag = BuildBag(hub.transform);
        info.CheckUpdate = BuildCheckUpdate(hub.transform);
        info.LoadingPanel_GameObject = Ui("LoadingPanel", hub.transform, false);
        Txt(info.LoadingPanel_GameObject.transform, "LoadingPanelText", "网络连接中");

        var net = Go("NetController", null, false);
        Add<GameController>(net);

        var dbGo = Go("DBController", null, false);
        // The database path is set before the root is switched on, so DBController's own start-up
        // code already sees it.
        Add<DBController>(dbGo).DatabaseFile = DatabaseFile();

        // ---- the login screen, left behind when the game moves on ----
        var login = Ui("LoadWaiting", null, false);
        var lw = Add<LoadWaiting>(login);
        var lt = login.transform;
        // The three login buttons' objects go into LoadWaiting; their clicks go to Login,
        // ShowLoginUI and ShowRegisterUI on the same script.
        lw.loginButton = Btn(lt, "GuestLogin", lw.Login, false).gameObject;
        lw.qqloginButton = Btn(lt, "AccountLogin", lw.ShowLoginUI).gameObject;
        lw.wxloginButton = Btn(lt, "Register", lw.ShowRegisterUI).gameObject;
        // LoadWaiting holds the sign-in object, which was built under the hub's panel, not under
        // the login screen.
        lw.SignInGameObject = signIn.gameObject;
        lw.loadbg = Ui("LoadBar", lt, false);
        lw.loadbar = Img(lw.loadbg.transform, "Bar");
        lw.rect = lw.loadbar.GetComponent<RectTransform>();
        lw.ballRect = Ui("Ball", lw.loadbg.transform).GetComponent<RectTransform>();
        lw.loadingText = Txt(lw.loadbg.transform, "Percent");
        lw.loadingText1 = Txt(lw.loadbg.transform, "LoadTip");

        // The login form: LoginUI gets its own root as login, the two input fields, and a Tip box
        // for its messages.
        var lg = Ui("LoginUI", lt, false);
        var lu = Add<LoginUI>(lg);
        lu.login = lg;
        lu.username = Inp(lg.transform, "LoginName");
        lu.password = Inp(lg.transform, "LoginPassword");
        Btn(lg.transform, "LoginOK", lu.Login);
        Btn(lg.transform, "LoginClose", lu.Close);
        lu.tips = Tip(lg.transform, "LoginTips");
        lw.loginUI = lg;

        // Same layout as LoginUI, with a second password field, RegisterPassword2, that RegisterUI
        // gets as password1.
        var rg = Ui("RegisterUI", lt, false);
        var ru = Add<RegisterUI>(rg);
        ru.register = rg;
        ru.username = Inp(rg.transform, "RegisterName");
        ru.password = Inp(rg.transform, "RegisterPassword");
        ru.password1 = Inp(rg.transform, "RegisterPassword2");
        Btn(rg.transform, "RegisterOK", ru.Register);
        Btn(rg.transform, "RegisterClose", ru.Close);
        ru.tips = Tip(rg.transform, "RegisterTips");
        lw.registerUI = rg;

        // PLayerInfo wakes before LoadWaiting, whose Awake loads the settings through it; sound
        // and music before both, for the settings' toggles click.
        foreach (var root in new[] { analytics.gameObject, sound, music, help, hub, net, dbGo, login })
            root.SetActive(true);
    }

    /// <summary>The tutorial, kept by HelpInfo: its start panel, the mask prefab that each step
    /// copies under the scene's canvas, and the "done" mark.</summary>
    static GameObject BuildHelp()
    {
        // The whole tutorial sits under one HelpInfo root, which BuildFirst returns for the final
        // activation loop.
        var g = Ui("HelpInfo", null, false);
        var h = Add<HelpInfo>(g);
        h.Panel = Ui("HelpPanel", g.transform, false);
        Txt(h.Panel.transform, "HelpPanelText", "新手引导");
        h.Success = Ui("HelpSuccess", g.transform, false);
        Txt(h.Success.transform, "HelpSuccessText", "完成");
        // HelpMask is nested inside HelpPrefabs, which carries the false flag; only the inner mask
        // is stored on HelpInfo.
        h.Mask = Ui("HelpMask", Ui("HelpPrefabs", g.transform, false).transform);
        Txt(h.Mask.transform, "HelpMaskText");
        return g;
    }

    /// <summary>A TipsUI box already in the scene (not a prefab), hidden by its own button, as its
    /// script shows it again for the next message.</summary>
    static GameObject Tip(Transform parent, string name)
    {
        // The box is a child of the given parent with its text named NAME+"Text" and its button
        // NAME+"OK". For example, "LoginTips" gives LoginTipsText and LoginTipsOK.
        var g = Ui(name, parent, false);
        var t = Add<TipsUI>(g);
        t.tips = Txt(g.transform, name + "Text");
        t.boxCollorder = g;
        // The lambda captures g, so OK switches the box off without going through TipsUI.
        Btn(g.transform, name + "OK", () => g.SetActive(false));
        return g;
    }

    /// <summary>
    /// Builds the sign-in popup under the hub panel: seven day items, a button that sends the
    /// sign-in to the server, an "already signed" mark and a close button. It returns the
    /// controller, whose object BuildFirst passes to LoadWaiting.
    /// </summary>
    static Lorroren_SignInController BuildSignIn(Transform panel)
    {
        var g = Ui("SignIn", panel);
        var s = Add<Lorroren_SignInController>(g);
        s.SignInPanel = Ui("SignInPanel", g.transform, false);
        // Seven slots; i starts at 0, so the objects are named Day1 to Day7 and items[0] is Day1.
        var items = new GameObject[7];
        for (int i = 0; i < items.Length; i++)
        {
            var day = Ui("Day" + (i + 1), s.SignInPanel.transform);
            var item = Add<Lorroren_SignInItem>(day);
            // The Status child is created for each day but not stored in any field.
            Ui("Status", day.transform, false);
            item.Icon = Img(day.transform, "Icon").gameObject;
            item.ItemNum = Txt(day.transform, "ItemNum", "", false);
            items[i] = day;
        }
        s.SignInItems = items;
        Btn(s.SignInPanel.transform, "SignInNow", s.SignInButtonClick_ToServer);
        // Despite the field name, this is a plain UI object with a label, not a Button.
        s.SingInDont_Button = Ui("SignedToday", s.SignInPanel.transform, false);
        Txt(s.SingInDont_Button.transform, "SignedTodayText", "今日已签到");
        Btn(s.SignInPanel.transform, "SignInClose", s.OnCloseSignInPanelButtonClick);
        return s;
    }

    /// <summary>
    /// Builds the settings panel: SettingUI and the colour-blind script share the same root, and
    /// its toggles, sliders and buttons call into them.
    /// </summary>
    static GameObject BuildSetting(Transform hub)
    {
        var g = Ui("Setting", hub, false);
        var s = Add<SettingUI>(g);
        var t = g.transform;
        // The listeners drop the new bool and call parameterless methods on SettingUI.
        s.MusicToggle = Tgl(t, "MusicToggle", _ => s.BMusic());
        s.SoundToggle = Tgl(t, "SoundToggle", _ => s.BSound());
        // Effect and drag toggles get no change listener here; they are only handed to SettingUI.
        s.EffectToggle = Tgl(t, "EffectToggle");
        s.DragToggle = Tgl(t, "DragToggle");
        s.MusicSlider = Sld(t, "MusicSlider", _ => s.VMusic());
        s.SoundSlider = Sld(t, "SoundSlider", _ => s.VSound());
        s.SpeedSlider = Sld(t, "SpeedSlider", _ => s.VSpeed());
        s.SpeedValueText = Txt(t, "SpeedValue");
        s.helpTips = Ui("HelpTips", t, false);
        Btn(s.helpTips.transform, "HelpTipsClose", s.HelpTipsClose);
        Btn(t, "HelpTipsOpen", s.HelpTipsOpen);
        Btn(t, "SaveSetting", s.SaveSetting);
        Btn(t, "CancelSetting", s.Cancle);

        var c = Add<Lorroren_ColorAmblyopiaMode>(g);
        c.isColorAmblyopia = Tgl(t, "ColorBlind", _ => c.OnIsColorAmblyopiaValueChange());
        c.ColorAmblyopiaMode_Window = Ui("ColorBlindWindow", t, false);
        var w = c.ColorAmblyopiaMode_Window.transform;
        // The three filter toggles are Red, Green and Blue, in that order. Switching one on
        // switches the other two off. Their own listeners then run with false and do nothing, so
        // there is no loop. Switching the active one off leaves all three off. For example, with
        // Red on, clicking Green sets Red off and leaves Green on.
        c.ColorAmblyopiaToggles = new[] { Tgl(w, "Red"), Tgl(w, "Green"), Tgl(w, "Blue") };
        // A toggle group: the one switched on switches the others off.
        foreach (var one in c.ColorAmblyopiaToggles)
            one.onValueChanged.AddListener(on => { if (on) foreach (var o in c.ColorAmblyopiaToggles) if (o != one) o.isOn = false; });
        Btn(w, "ColorBlindOK", c.SetColorAmblyopiaMode);
        return g;
    }

    /// <summary>
    /// Builds the bag: two tabs that switch between a prompt list and a drop list, each with its
    /// item template, plus a goto-level popup.
    /// </summary>
    static GameObject BuildBag(Transform hub)
    {
        var g = Ui("Bag", hub, false);
        var b = Add<BagUI>(g);
        var t = g.transform;
        // The lambdas run on any change, off as well as on, and ignore the value.
        b.promptToggle = Tab(t, "PromptTab", _ => b.ShowPrompt());
        b.dropToggle = Tab(t, "DropTab", _ => b.ShowDrop());

        var pg = Ui("PromptUI", t, false);
        var pu = Add<PromptUI>(pg);
        pu.proParnt = Ui("PromptList", pg.transform).transform;
        // A template kept in pu.promptPrefab; its open and goto buttons call back into its own
        // PromptItemUI.
        var item = Prefab("PromptItem");
        var pi = Add<PromptItemUI>(item);
        pi.StageIcon = Img(item.transform, "StageIcon");
        pi.StageName = Txt(item.transform, "StageName");
        pi.jdBar = Img(item.transform, "Progress");
        pi.LoadingText = Txt(item.transform, "ProgressText");
        pi.OpenButton = Btn(item.transform, "OpenStage", pi.Open, false).gameObject;
        pi.GotoButton = Btn(item.transform, "GotoFragments", pi.Goto, false).gameObject;
        pu.promptPrefab = item;

        pu.gototips = Ui("GotoTips", pg.transform, false);
        var pt = Add<PromptTipsUI>(pu.gototips);
        var row = Ui("Levels", pu.gototips.transform).transform;
        // Three level shortcuts, GotoLevel1 to GotoLevel3. Each carries a ProductionUI and a
        // Button added to the same object, which calls GotoLevel.
        pt.buttons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var bt = Ui("GotoLevel" + (i + 1), row, false);
            var pr = Add<ProductionUI>(bt);
            pr.levelName = Txt(bt.transform, "GotoLevelName" + (i + 1));
            pr.icon = Img(bt.transform, "GotoLevelIcon" + (i + 1));
            Add<Button>(bt).onClick.AddListener(pr.GotoLevel);
            pt.buttons[i] = bt;
        }
        Btn(pu.gototips.transform, "GotoClose", pt.Close);
        b.promptUI = pg;

        var dg = Ui("DropUI", t, false);
        var du = Add<DropUI>(dg);
        du.Dropparent = Ui("DropList", dg.transform).transform;
        var drop = Prefab("DropItem");
        var di = Add<DItemUI>(drop);
        di.icon = Img(drop.transform, "DropIcon");
        di.Name = Txt(drop.transform, "DropName");
        di.Number = Txt(drop.transform, "DropNumber");
        du.Droppre = drop;
        // The drop list starts empty, not null.
        du.dropList = new List<DItemUI>();
        b.dropUI = dg;

        Btn(t, "BagClose", b.Close);
        return g;
    }

    /// <summary>A tab toggle with the Background/Checkmark images that BagUI switches.</summary>
    static Toggle Tab(Transform parent, string name, UnityEngine.Events.UnityAction<bool> changed)
    {
        // Checkmark is nested inside Background, and neither image is kept in a field.
        var tg = Tgl(parent, name, changed);
        Img(Img(tg.transform, "Background").transform, "Checkmark");
        return tg;
    }

    /// <summary>
    /// Builds the update check: a spinner with a "checking" label, and an update panel with size
    /// and notice texts, update and quit buttons, and a progress bar.
    /// </summary>
    static GameObject BuildCheckUpdate(Transform hub)
    {
        var g = Ui("CheckUpdate", hub, false);
        var c = Add<Lorroren_CheckUpdate>(g);
        var t = g.transform;
        c.LoadingIcon = Img(t, "CheckingIcon").gameObject;
        c.Context = Txt(t, "Checking", "正在检查更新").gameObject;
        c.UpdatePanel = Ui("UpdatePanel", t, false);
        var u = c.UpdatePanel.transform;
        c.tipsText = Txt(u, "UpdateSize");
        c.ConentText = Txt(u, "UpdateNotice");
        var ok = Btn(u, "UpdateButton", c.OnUpdateButtonClick).gameObject;
        var quit = Btn(u, "QuitButton", c.OnQuitButtonClick).gameObject;
        // The update button comes first and the quit button second.
        c.CheckUpdateObject = new[] { ok, quit };
        c.ProgressText = Txt(u, "DownloadProgress", "", false);
        c.ProgressBG = Ui("ProgressBG", u, false);
        // The foreground image is a child of the progress background.
        c.ProgressFG = Img(c.ProgressBG.transform, "ProgressFG");
        return g;
    }
}
