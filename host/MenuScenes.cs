// The menu scenes, built in code as the stand-in for their scene files: the objects, paths and inspector values
// their scripts look up, with UI buttons, toggles and sliders wired to MenuButtons as the inspector wires them.
// A toggle calls its method when it is switched on; toggles under one group object share a ToggleGroup.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each public method lays out one scene and is passed to EngineHost.RegisterScene from
/// Scenes.RegisterAll, so it runs whenever that scene loads. The private helpers create objects
/// through Build.Obj and take their art from Prefabs.
/// </summary>
public static class MenuScenes
{
    // ---- small UI builders ----
    static GameObject Canvas() => Build.Obj("Canvas");

    /// <summary>
    /// The Text is added before the object is deactivated, so a label built with active false still
    /// holds its text and can be switched on later.
    /// </summary>
    static Text Label(GameObject parent, string name, float x, float y, string text, bool active = true)
    {
        GameObject g = Build.Obj(name, parent, x, y);
        Text t = g.AddComponent<Text>();
        t.text = text;
        g.SetActive(active);
        return t;
    }

    static GameObject Img(GameObject parent, string name, float x, float y)
    {
        GameObject g = Build.Obj(name, parent, x, y);
        // Prefabs.Sprite caches by name, so every object with the same name shares one sprite; the
        // toggles "A", "B" and "C" of both players all get the same asset.
        g.AddComponent<Image>().sprite = Prefabs.Sprite(name);
        return g;
    }

    static GameObject Spr(GameObject parent, string name, float x, float y, bool active = true)
    {
        GameObject g = Build.Obj(name, parent, x, y);
        g.AddComponent<SpriteRenderer>().sprite = Prefabs.Sprite(name);
        g.SetActive(active);
        return g;
    }

    // A button (Image, Button, child Text) whose click runs the calls in order.
    static GameObject Btn(GameObject parent, string name, float x, float y, string label, params Action[] calls)
    {
        // The button's own Image comes from Img, so its sprite is named after the button object.
        GameObject g = Img(parent, name, x, y);
        Button b = g.AddComponent<Button>();
        Label(g, "Text", 0, 0, label);
        foreach (Action a in calls)
        {
            // Listeners are added in the order of calls, so a click runs them in that order:
            // ButtonGibs before ButtonPress on the online stage buttons, and EndGame before
            // ButtonPress on the win screen.
            b.onClick.AddListener(() => a());
        }
        return g;
    }

    // A toggle (Image, Toggle, child Label) in its parent's ToggleGroup; switched on it runs onOn.
    static GameObject Tog(GameObject group, string name, float x, float y, string label, params Action[] onOn)
    {
        GameObject g = Img(group, name, x, y);
        Toggle t = g.AddComponent<Toggle>();
        Label(g, "Label", 0.6f, 0, label);
        // The group is looked up before it is added, so the first toggle under an object creates
        // the ToggleGroup and later toggles under it join that same group.
        ToggleGroup tg = group.GetComponent<ToggleGroup>() ?? group.AddComponent<ToggleGroup>();
        tg.allowSwitchOff = true;
        t.group = tg;
        foreach (Action a in onOn)
        {
            // onValueChanged also fires with false when a toggle is switched off, and the check
            // makes those calls do nothing.
            t.onValueChanged.AddListener(on => { if (on) a(); });
        }
        return g;
    }

    static Slider Sld(GameObject parent, string name, float x, float y, float max, bool whole, Action changed)
    {
        GameObject g = Img(parent, name, x, y);
        Slider s = g.AddComponent<Slider>();
        s.minValue = 0;
        s.maxValue = max;
        s.wholeNumbers = whole;
        // The listener discards the slider's value, so the setter is called with no argument each
        // time the value changes.
        s.onValueChanged.AddListener(v => changed());
        return s;
    }

    // The camera; in menu scenes it carries ScreenShake and MenuButtons (which shakes its own object).
    static MenuButtons Cam(bool menu = true)
    {
        GameObject g = Build.Obj("Main Camera", null, 0, 0, "MainCamera");
        g.transform.position = new Vector3(0, 0, -10);
        g.AddComponent<Camera>();
        // Without the menu flag only the tagged camera is built, and no MenuButtons is returned;
        // Title uses this and so gets no ScreenShake either.
        if (!menu)
        {
            return null;
        }
        g.AddComponent<ScreenShake>();
        MenuButtons mb = g.AddComponent<MenuButtons>();
        // These three come from the Prefabs cache, so every menu scene hands MenuButtons the same
        // prefab objects.
        mb.variableManager = Prefabs.VariableManager();
        mb.gibSpawner = Prefabs.GibSpawner();
        mb.networkManager = Prefabs.NetworkManager();
        return mb;
    }

    static SceneManager Manager()
    {
        SceneManager sm = Build.Obj("SceneManager").AddComponent<SceneManager>();
        sm.variableManager = Prefabs.VariableManager();
        return sm;
    }

    // Buttons that load scenes: (object name, label, scene).
    static void SceneButtons(MenuButtons mb, GameObject canvas, params (string name, string label, string scene)[] list)
    {
        for (int i = 0; i < list.Length; i++)
        {
            // The scene name is copied into a local so each click handler keeps its own value; a
            // closure over i would read i after the loop, where it equals list.Length and is out
            // of range.
            string scene = list[i].scene;
            // Buttons are stacked one unit apart from y 2 downwards; the six buttons of Options
            // end at y -3.
            Btn(canvas, list[i].name, 0, 2 - i, list[i].label, () => mb.ButtonPress(scene));
        }
    }

    // ---- scenes ----
    public static void Title()
    {
        Cam(false);
        Manager();
        GameObject c = Canvas();
        Label(c, "Logo", 0, 2, "title");
        Label(c, "AnyKey", 0, -2, "Press any key").gameObject.AddComponent<TitleScript>();
        // The empty label leaves the button with a child Text that shows nothing.
        Btn(c, "TitleButton", 0, 0.5f, "").AddComponent<TitleButtonGibs>().gibSpawner = Prefabs.GibSpawner();
    }

    public static void Menu()
    {
        MenuButtons mb = Cam();
        Manager();
        GameObject c = Canvas();
        SceneButtons(mb, c, ("ButtonPlay", "Play", "chooseLevel"), ("ButtonOnline", "Online", "chooseLevelOnline"),
            ("ButtonTutorial", "Tutorial", "Tutorial1GreenLight"), ("ButtonOptions", "Options", "options"), ("ButtonQuit", "Quit", "Quit"));
        Btn(c, "ButtonGreenlight", 4, -3, "Vote for us", mb.OpenGreenLight);
    }

    public static void Options()
    {
        MenuButtons mb = Cam();
        SceneButtons(mb, Canvas(), ("ButtonControls", "Controls", "optionsControlsGreenLight"), ("ButtonHandicap", "Handicap", "optionsHandicap"),
            ("ButtonSound", "Sound", "optionsSound"), ("ButtonScreen", "Screen", "optionsScreen"), ("ButtonCredits", "Credits", "credits"),
            ("ButtonBack", "Back", "menuGreenLight"));
    }

    // An options page: camera with MenuButtons, the scene manager, the canvas and its Back button to options.
    static GameObject OptionsPage(out MenuButtons mb, out SceneManager sm)
    {
        mb = Cam();
        sm = Manager();
        GameObject c = Canvas();
        // Out parameters cannot be captured by a lambda, so the Back handler closes over this
        // local copy instead.
        MenuButtons m = mb;
        Btn(c, "ButtonBack", 0, -4, "Back", () => m.ButtonPress("options"));
        return c;
    }

    // greenLightIcons: 0-1 P2 pad A/B, 2-3 P1 pad A/B, 4-5 P2 pad style toggles, 6-7 P1 pad style toggles,
    // 8-10 P2 keyboard style toggles, 11-13 P1 keyboard style toggles, 14-16 P2 key icons, 17-19 P1 key icons.
    public static void Controls()
    {
        // Controls takes no SceneManager from the page, so its out argument is discarded.
        GameObject c = OptionsPage(out MenuButtons mb, out _);
        GameObject[] icons = new GameObject[20];
        GameObject iconRoot = Build.Obj("Icons", c);
        // Player 2 is built first, and its half sits at x 4; player 1's half sits at x -4.
        foreach (int p in new[] { 2, 1 })
        {
            float x = p == 1 ? -4 : 4;
            bool one = p == 1;
            GameObject onOff = Build.Obj("Player" + p + "Toggles", c, x, 3);
            Tog(onOff, "ToggleControllerOn" + p, 0, 0, "Controller", one ? mb.SetPlayer1Controller : mb.SetPlayer2Controller);
            Tog(onOff, "ToggleControllerOff" + p, 2, 0, "Keyboard", one ? mb.SetPlayer1ControllerOFF : mb.SetPlayer2ControllerOFF);
            GameObject pads = Build.Obj("Player" + p + "ControllerStyles", c, x, 2);
            GameObject kbs = Build.Obj("Player" + p + "KBStyles", c, x, 1);
            // With j at 0 and 1 all four kinds of icon are made, while j at 2 adds only the
            // keyboard toggle C and the key icon C. For player 1 and j 0 that gives P1PadA at 2,
            // pad toggle A at 6, keyboard toggle A at 11 and P1KeysA at 17.
            for (int j = 0; j < 3; j++)
            {
                string s = "ABC".Substring(j, 1);
                if (j < 2)
                {
                    icons[(one ? 2 : 0) + j] = Img(iconRoot, "P" + p + "Pad" + s, x + j, -1);
                    // s and one are declared inside the loops, so each toggle's closure passes its
                    // own letter to the method of its own player.
                    icons[(one ? 6 : 4) + j] = Tog(pads, s, j, 0, s, () => (one ? (Action<string>)mb.ChangeController1 : mb.ChangeController2)(s));
                }
                icons[(one ? 11 : 8) + j] = Tog(kbs, s, j, 0, s, () => (one ? (Action<string>)mb.ChangeKBStyle1 : mb.ChangeKBStyle2)(s));
                icons[(one ? 17 : 14) + j] = Img(iconRoot, "P" + p + "Keys" + s, x + j, -2);
            }
        }
        mb.greenLightIcons = icons;
    }

    public static void Handicap()
    {
        GameObject c = OptionsPage(out MenuButtons mb, out _);
        var sliders = new (string name, string field, float max, Action set)[]
        {
            ("Knockback1Slider", "sliderKnockback1HC", 4, mb.SetPlayer1KnockbackHC), ("Knockback2Slider", "sliderKnockback2HC", 4, mb.SetPlayer2KnockbackHC),
            ("Stun1Slider", "sliderStunlength1HC", 2, mb.SetPlayer1StunlengthHC), ("Stun2Slider", "sliderStunlength2HC", 2, mb.SetPlayer2StunlengthHC),
            ("Points1Slider", "sliderPoints1HC", 3, mb.SetPlayer1PointsHC), ("Points2Slider", "sliderPoints2HC", 3, mb.SetPlayer2PointsHC),
        };
        for (int i = 0; i < sliders.Length; i++)
        {
            // The slider is stored in the MenuButtons field named in the table by reflection.
            // Pairs of sliders share a row: i 0 and 1 sit at y 2, i 2 and 3 at y 0, i 4 and 5 at y
            // -2, with player 1 at x -2 and player 2 at x 2.
            Build.Set(mb, sliders[i].field, Sld(c, sliders[i].name, i % 2 == 0 ? -2 : 2, 2 - i / 2 * 2, sliders[i].max, true, sliders[i].set));
        }
        GameObject texts = Build.Obj("Texts", c, 0, -3);
        string[] kinds = { "knockback", "stun", "points" };
        string[] names = { "Knockback", "Stun", "Points" };
        for (int i = 0; i < 3; i++)
        {
            string kind = kinds[i];
            // The labels sit at y 2, 0 and -2, level with the slider rows; moving the pointer on
            // or off one calls TurnOnExplanation or TurnOffExplanation with its kind.
            Hover h = Label(c, names[i] + "Label", -5, 2 - i * 2, names[i]).gameObject.AddComponent<Hover>();
            h.enter.AddListener(() => mb.TurnOnExplanation(kind));
            h.exit.AddListener(() => mb.TurnOffExplanation(kind));
            // The explanation texts start inactive, with all three at the same spot under Texts.
            Label(texts, names[i] + "Exp", 0, 0, names[i] + " handicap explained", false);
        }
    }

    public static void Sound()
    {
        GameObject c = OptionsPage(out MenuButtons mb, out _);
        // The slider runs over 0 to 1 with fractions allowed, unlike the handicap sliders, which
        // take whole numbers only.
        mb.volume = Sld(c, "SliderVolume", 0, 0, 1, false, mb.SetVolume);
    }

    public static void ScreenOptions()
    {
        GameObject c = OptionsPage(out MenuButtons mb, out SceneManager sm);
        GameObject full = Build.Obj("FullscreenToggleGroup", c, 0, 2);
        // Each screen-mode toggle also calls the SceneManager, which gets the resolution group
        // through sm.resolutions at the end of this method.
        Tog(full, "FullscreenToggle", -1, 0, "Fullscreen", mb.SetFullscreen, sm.DeActivateResolutions);
        Tog(full, "WindowedToggle", 1, 0, "Windowed", mb.SetWindowedscreen, sm.ActivateResolutions);
        GameObject res = Build.Obj("ResolutionToggleGroup", c, 0, 0);
        // The index passed does not follow the on-screen order: 1600x900 in the middle passes 2,
        // and 1280x720 at the bottom passes 1.
        Tog(res, "1920x1200Toggle", 0, 1, "1920x1200", () => mb.SetScreenResolution(0));
        Tog(res, "1600x900Toggle", 0, 0, "1600x900", () => mb.SetScreenResolution(2));
        Tog(res, "1280x720Toggle", 0, -1, "1280x720", () => mb.SetScreenResolution(1));
        sm.resolutions = res;
    }

    public static void Credits()
    {
        Cam();
        Label(Canvas(), "Credits", 0, 0, "Made by the team").gameObject.AddComponent<TitleScript>();
    }

    // Icons of each tutorial page, for player 2 then player 1, in the order MenuButtons indexes them.
    static readonly string[][] TutorialIcons =
    {
        new[] { "KeysA", "KeysB", "KeysC", "Stick", "ActionA", "ActionB", "ActionC", "PadA", "PadB" },
        new[] { "KeysA", "KeysB", "KeysC", "Pad" },
        new[] { "KeysA", "KeysB", "KeysC", "PadA", "PadB" },
        new string[0],
    };

    public static void Tutorial(int n)
    {
        MenuButtons mb = Cam();
        GameObject c = Canvas();
        Label(c, "Title", 0, 4, "Tutorial " + n);
        // n must be 1 to 4, since the table has four rows; page 4 has no icons, so its array is
        // empty and the loop never runs.
        string[] names = TutorialIcons[n - 1];
        GameObject[] icons = new GameObject[names.Length * 2];
        for (int i = 0; i < icons.Length; i++)
        {
            // The first half of the array holds player 2's icons at x 4 and the second half player
            // 1's at x -4, each going down from y 2 in name order. On page 2, i 5 is player 1's
            // "KeysB" at y 1.
            int p = i < names.Length ? 2 : 1;
            icons[i] = Img(c, "P" + p + names[i % names.Length], p == 1 ? -4 : 4, 2 - i % names.Length);
        }
        mb.greenLightIcons = icons;
        // Pages 1 to 3 lead on to the next tutorial page, and page 4 returns to the main menu.
        string next = n < 4 ? "Tutorial" + (n + 1) + "GreenLight" : "menuGreenLight";
        Btn(c, "ButtonNext", 6, -4, "Next", () => mb.ButtonPress(next));
    }

    public static void ChooseLevelScene()
    {
        MenuButtons mb = Cam();
        GameObject g = Build.Obj("LevelSelect", null, -4, 0);
        ChooseLevel cl = g.AddComponent<ChooseLevel>();
        cl.Level1 = Spr(g, "Level1", 0, 1);
        cl.Level2 = Spr(g, "Level2", 0, 0);
        cl.Back = Spr(g, "Back", 0, -1);
        SceneButtons(mb, Canvas(), ("ButtonMain", "Stage 1", "main"), ("ButtonStage2", "Stage 2", "stage2"),
            ("ButtonStage3", "Stage 3", "stage3"), ("ButtonStage4", "Stage 4", "stage4"), ("ButtonBack", "Back", "menuGreenLight"));
    }

    // The online stage buttons burst into gibs when clicked, then load their stage online.
    public static void ChooseLevelOnline()
    {
        MenuButtons mb = Cam();
        GameObject c = Canvas();
        string[] scenes = { "main", "stage2", "stage3", "stage4" };
        for (int i = 0; i < scenes.Length; i++)
        {
            // The path matches the object the next line creates under the root "Canvas", so
            // ButtonGibs is given the clicked button's own path.
            string scene = scenes[i], path = "Canvas/ButtonOnline" + (i + 1);
            Btn(c, "ButtonOnline" + (i + 1), 0, 2 - i, "Stage " + (i + 1), () => mb.ButtonGibs(path), () => mb.ButtonPress(scene));
        }
        Btn(c, "ButtonBack", 0, -3, "Back", () => mb.ButtonPress("menuGreenLight"));
    }

    public static void Win()
    {
        MenuButtons mb = Cam();
        GameObject g = Build.Obj("WinController");
        g.AddComponent<AudioSource>();
        WinScript w = g.AddComponent<WinScript>();
        // The three result sprites share one spot and all start inactive.
        w.WinnerRed = Spr(g, "WinnerRed", 0, 1, false);
        w.WinnerBlue = Spr(g, "WinnerBlue", 0, 1, false);
        w.Draw = Spr(g, "Draw", 0, 1, false);
        w.win = Prefabs.Clip("win");
        w.draw = Prefabs.Clip("draw");
        Btn(Canvas(), "ButtonMenu", 0, -3, "Menu", mb.EndGame, () => mb.ButtonPress("menuGreenLight"));
    }
}
