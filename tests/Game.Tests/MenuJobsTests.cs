// The menu jobs (title, menus, options, tutorials, level choice, results), played through the shell's scenes.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives a fresh Play through Do steps and checks what it prints; a restart is a second
/// Play built from the first one's Prefs.
/// </summary>
public class MenuJobsTests
{
    // From the title, a key opens the controls page; Escape leads to options and, when asked, on to one of its pages.
    static Play Start(string page = null, string prefs = null)
    {
        // Without prefs the program starts as on a first run and writes its defaults (first test);
        // with an earlier Play's Prefs it starts as after a restart.
        Play p = new Play(prefs: prefs);
        // The key comes a full second in because a press at 0.4 s is ignored (first test); Space
        // then opens the controls page.
        p.Do("wait 1", "press Space", "wait 0.1");
        if (page != null)
        {
            // Menu buttons load their scene a second after the click (second test), and the 1.1 s
            // wait leaves room for that delay.
            p.Do("press Escape", "wait 0.4", "click Canvas/" + page, "wait 1.1");
        }
        return p;
    }

    static Play Menu()
    {
        Play p = Start();
        // The first Escape leaves the controls page for options, the second leaves options for the
        // menu, which loads at once on the key.
        p.Do("press Escape", "wait 0.1", "press Escape", "wait 0.4");
        return p;
    }

    /// <summary>
    /// Reads activity off the text show prints for the path; anything without ': active=True'
    /// counts as inactive.
    /// </summary>
    static bool Active(Play p, string path) => p.Do("show " + path).Contains(": active=True");

    /// <summary>
    /// Takes the fourth number of 'color=(r,g,b,a)', e.g. 0.5 from 'color=(1,1,1,0.5)', parsed with
    /// the invariant culture so the decimal point reads alike on any machine locale.
    /// </summary>
    static float Alpha(string show) => float.Parse(Regex.Match(show, @"color=\([^,]+,[^,]+,[^,]+,([^)]+)\)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);

    [Fact]
    public void First_start_writes_defaults_and_a_key_after_half_a_second_opens_the_controls()
    {
        using Play p = new Play();
        // The first show comes at 0.4 s, just before Space is pressed, and the second at 1 s,
        // after another 0.6 s.
        string early = p.Do("wait 0.4", "show Canvas/AnyKey", "press Space", "wait 0.6", "show Canvas/AnyKey");
        Assert.NotNull(GameObject.Find("VariableManager(Clone)"));
        // Keyboard styles default to C for player 1 and A for player 2, controller styles to B for
        // both.
        Assert.Equal(new[] { "C", "A", "B", "B" }, new[] { "P1_Style_KB", "P2_Style_KB", "P1_Style_Controller", "P2_Style_Controller" }.Select(k => PlayerPrefs.GetString(k)));
        foreach (string k in new[] { "Controller", "HC_Knockback", "HC_Stunlength", "HC_Points" })
        {
            // Each setting must exist for both players with the two values adding up to 0; k names
            // the setting in a failure.
            Assert.True(PlayerPrefs.HasKey("P1_" + k) && PlayerPrefs.HasKey("P2_" + k) && PlayerPrefs.GetInt("P1_" + k) + PlayerPrefs.GetInt("P2_" + k) == 0, k);
        }
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("Game_Volume"));
        Assert.Equal(0.8f, AudioListener.volume);
        // "Press any key" fades out, then comes back; the key at 0.4 s did nothing, the one at 1 s opens the controls.
        string[] shows = early.Split('\n').Where(l => l.StartsWith("Canvas/AnyKey")).ToArray();
        // At 1 s the alpha is below its 0.4 s value, which is itself below full, so the text is
        // fading out.
        Assert.True(Alpha(shows[1]) < Alpha(shows[0]) && Alpha(shows[0]) < 1, early);
        Assert.DoesNotContain("[scene]", early);
        // Half a second later (1.5 s in) the alpha is back above its 1 s value.
        Assert.True(Alpha(p.Do("wait 0.5", "show Canvas/AnyKey")) > Alpha(shows[1]));
        // A key now opens the controls scene within the same step.
        Assert.Contains("[scene] optionsControlsGreenLight", p.Do("press Space"));
    }

    [Fact]
    public void A_menu_button_loads_its_scene_one_second_after_the_click_and_Escape_goes_back()
    {
        using Play p = Menu();
        Assert.DoesNotContain("[scene]", p.Do("click Canvas/ButtonOptions", "wait 0.9"));
        // By 1.1 s options has loaded, and Equal after Trim demands that nothing else was printed.
        Assert.Equal("[scene] options", p.Do("wait 0.2").Trim());
        // Escape from options returns to the menu without the one-second delay.
        Assert.Equal("[scene] menuGreenLight", p.Do("press Escape").Trim());
    }

    [Fact]
    public void Greenlight_opens_the_page_and_Quit_ends_the_program_with_its_event()
    {
        using Play p = Menu();
        string vote = p.Do("click Canvas/ButtonGreenlight");
        // The click prints exactly two lines, the opened link and a greenLight event; \r?\n
        // accepts either line ending.
        Assert.Matches(@"^\[url\] http\S+\r?\n\[analytics\] greenLight\r?\n$", vote);
        Assert.DoesNotContain("[quit]", p.Do("click Canvas/ButtonQuit", "wait 0.9"));
        // The quitGame event comes before [quit]; CustomEvent prints key=value, so the key 'Games
        // played: ' gives 'Games played: =' and the count.
        Assert.Matches(@"\[analytics\] quitGame Games played: =\d+\r?\n\[quit\]", p.Do("wait 0.2"));
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void An_online_stage_button_bursts_into_gibs_and_loads_its_stage_online()
    {
        using Play p = Menu();
        p.Do("click Canvas/ButtonOnline", "wait 1.4");
        Assert.NotNull(GameObject.Find("NetworkManager(Clone)"));
        // The clicked stage button is deactivated at once and a rock piece appears.
        p.Do("click Canvas/ButtonOnline2");
        Assert.False(Active(p, "Canvas/ButtonOnline2"));
        Assert.NotNull(GameObject.Find("rock1(Clone)"));
        Assert.Contains("[scene] stage2", p.Do("wait 1.1"));
        // The stage loads with PhotonNetwork's offline mode off.
        Assert.False(PhotonNetwork.offlineMode);
    }

    [Fact]
    public void Handicap_explanations_show_under_the_pointer_and_hide_when_it_leaves()
    {
        using Play p = Start("ButtonHandicap");
        p.Do("hover Canvas/StunLabel");
        Assert.True(Active(p, "Canvas/Texts/StunExp"));
        Assert.False(Active(p, "Canvas/Texts/KnockbackExp") || Active(p, "Canvas/Texts/PointsExp"));
        p.Do("hover Canvas/PointsLabel");
        Assert.False(Active(p, "Canvas/Texts/StunExp"));
        Assert.True(Active(p, "Canvas/Texts/PointsExp"));
        // Hover with no path leaves every label, hiding the last explanation.
        p.Do("hover");
        Assert.False(Active(p, "Canvas/Texts/PointsExp"));
    }

    [Fact]
    public void A_keyboard_style_held_by_one_player_is_locked_for_the_other_and_survives_a_restart()
    {
        using Play p = Start();
        // Player 2's default keyboard style is A (first test), so player 1 cannot take it.
        Assert.Contains("does not react", p.Do("click Canvas/Player1KBStyles/A"));
        Assert.Equal("C", PlayerPrefs.GetString("P1_Style_KB"));
        // Player 2 moving to B frees A, which player 1 then takes.
        p.Do("click Canvas/Player2KBStyles/B", "click Canvas/Player1KBStyles/A");
        Assert.Equal("A B", PlayerPrefs.GetString("P1_Style_KB") + " " + PlayerPrefs.GetString("P2_Style_KB"));
        Assert.Contains("interactable=False", p.Do("show Canvas/Player2KBStyles/A"));
        Assert.True(Active(p, "Canvas/Icons/P1KeysA") && !Active(p, "Canvas/Icons/P1KeysC"));

        using Play q = Start(prefs: p.Prefs);
        Assert.Contains("isOn=True", q.Do("show Canvas/Player1KBStyles/A"));
        Assert.Contains("isOn=True", q.Do("show Canvas/Player2KBStyles/B"));
        Assert.Contains("interactable=False", q.Do("show Canvas/Player2KBStyles/A"));
        // B is locked for player 1 because player 2 holds it; C, held by nobody, stays
        // interactable.
        Assert.Contains("interactable=False", q.Do("show Canvas/Player1KBStyles/B"));
        Assert.Contains("interactable=True", q.Do("show Canvas/Player1KBStyles/C"));
    }

    [Fact]
    public void Controller_styles_react_only_with_the_controller_on_and_switch_the_pad_icons()
    {
        using Play p = Start();
        // Controller styles ignore clicks while player 1's controller setting is 0, its default.
        Assert.Contains("does not react", p.Do("click Canvas/Player1ControllerStyles/A"));
        p.Do("click Canvas/Player1Toggles/ToggleControllerOn1");
        Assert.Equal(1, PlayerPrefs.GetInt("P1_Controller"));
        // With the controller on, the pad icon shows the default controller style B and the key
        // icon hides; the keyboard styles are disabled meanwhile.
        Assert.True(Active(p, "Canvas/Icons/P1PadB") && !Active(p, "Canvas/Icons/P1KeysC"));
        Assert.Contains("enabled=False", p.Do("show Canvas/Player1KBStyles/B"));
        p.Do("click Canvas/Player1ControllerStyles/A");
        Assert.Equal("A", PlayerPrefs.GetString("P1_Style_Controller"));
        Assert.True(Active(p, "Canvas/Icons/P1PadA") && !Active(p, "Canvas/Icons/P1PadB"));
        p.Do("click Canvas/Player1Toggles/ToggleControllerOff1");
        Assert.Equal(0, PlayerPrefs.GetInt("P1_Controller"));
        // Switching the controller off brings back the key icon of keyboard style C.
        Assert.True(Active(p, "Canvas/Icons/P1KeysC") && !Active(p, "Canvas/Icons/P1PadA"));
    }

    [Fact]
    public void Handicap_sliders_are_saved_and_each_shown_again_on_its_own_slider()
    {
        var set = new (string slider, string key, int v)[]
        {
            ("Knockback1Slider", "P1_HC_Knockback", 4), ("Knockback2Slider", "P2_HC_Knockback", 1), ("Stun1Slider", "P1_HC_Stunlength", 2),
            ("Stun2Slider", "P2_HC_Stunlength", 1), ("Points1Slider", "P1_HC_Points", 2), ("Points2Slider", "P2_HC_Points", 3),
        };
        using Play p = Start("ButtonHandicap");
        p.Do(set.Select(s => "slide Canvas/" + s.slider + " " + s.v).ToArray());
        Assert.Equal(set.Select(s => s.v), set.Select(s => PlayerPrefs.GetInt(s.key)));
        // Leaving and reopening the page, with its scene delay, checks that each slider shows its
        // own saved value again.
        p.Do("press Escape", "wait 0.4", "click Canvas/ButtonHandicap", "wait 1.1");
        foreach (var s in set)
        {
            Assert.Contains("value=" + s.v, p.Do("show Canvas/" + s.slider));
        }
    }

    [Fact]
    public void Volume_is_saved_applied_and_applied_again_after_a_restart()
    {
        using Play p = Start("ButtonSound");
        p.Do("slide Canvas/SliderVolume 0.3");
        Assert.Equal(0.3f, AudioListener.volume);
        using Play q = new Play(prefs: p.Prefs);
        // 0.1 s into the restart, before any key, the saved volume is already applied.
        q.Do("wait 0.1");
        Assert.Equal(0.3f, AudioListener.volume);
        // Start's steps repeated by hand on q, since Start builds its own Play; its 1 s wait
        // follows the 0.1 s already spent.
        q.Do("wait 1", "press Space", "wait 0.1", "press Escape", "wait 0.4", "click Canvas/ButtonSound", "wait 1.1");
        Assert.Contains("value=0.3", q.Do("show Canvas/SliderVolume"));
    }

    [Fact]
    public void Screen_page_sets_the_resolution_and_fullscreen_hides_the_resolutions()
    {
        using Play p = Start("ButtonScreen");
        Assert.Contains("isOn=True", p.Do("show Canvas/ResolutionToggleGroup/1280x720Toggle"));
        p.Do("click Canvas/ResolutionToggleGroup/1600x900Toggle");
        // Choosing a resolution applies it windowed.
        Assert.Equal((1600, 900, false), (Screen.width, Screen.height, Screen.fullScreen));
        p.Do("click Canvas/FullscreenToggleGroup/FullscreenToggle");
        Assert.True(Screen.fullScreen);
        Assert.False(Active(p, "Canvas/ResolutionToggleGroup"));
        p.Do("press Escape", "wait 0.4", "click Canvas/ButtonScreen", "wait 1.1");
        // Reopened, the page shows fullscreen still on and the resolutions still hidden.
        Assert.Contains("isOn=True", p.Do("show Canvas/FullscreenToggleGroup/FullscreenToggle"));
        Assert.False(Active(p, "Canvas/ResolutionToggleGroup"));
        p.Do("click Canvas/FullscreenToggleGroup/WindowedToggle");
        Assert.False(Screen.fullScreen);
        // Going windowed shows the resolutions again, with 1600x900 still chosen.
        Assert.Contains("isOn=True", p.Do("show Canvas/ResolutionToggleGroup/1600x900Toggle"));
    }

    [Fact]
    public void Tutorial_screens_show_only_the_icons_of_each_players_setup()
    {
        using Play p = Start();
        // Player 2's controller is switched on from the controls page, then two Escapes reach the
        // menu and the tutorial is opened.
        p.Do("click Canvas/Player2Toggles/ToggleControllerOn2", "press Escape", "wait 0.1", "press Escape", "wait 0.4",
            "click Canvas/ButtonTutorial", "wait 1.4");
        // Player 2 on a pad of style B, player 1 on keyboard style C.
        var screens = new (string[] icons, string[] shown)[]
        {
            (new[] { "KeysA", "KeysB", "KeysC", "Stick", "ActionA", "ActionB", "ActionC", "PadA", "PadB" }, new[] { "P2Stick", "P2PadB", "P1KeysC", "P1ActionC" }),
            (new[] { "KeysA", "KeysB", "KeysC", "Pad" }, new[] { "P2Pad", "P1KeysC" }),
            (new[] { "KeysA", "KeysB", "KeysC", "PadA", "PadB" }, new[] { "P2PadB", "P1KeysC" }),
        };
        foreach (var (icons, shown) in screens)
        {
            foreach (string icon in icons.SelectMany(i => new[] { "P1" + i, "P2" + i }))
            {
                // The message adds the screen's title and the icon, to tell which one failed.
                Assert.True(Active(p, "Canvas/" + icon) == shown.Contains(icon), p.Do("show Canvas/Title") + icon);
            }
            p.Do("click Canvas/ButtonNext", "wait 1.4");
        }
    }

    [Fact]
    public void Level_choice_moves_by_arrows_and_stick_and_Space_loads_the_chosen_level()
    {
        using Play p = Menu();
        p.Do("click Canvas/ButtonPlay", "wait 1.1");
        // Exactly one of the three entries must have the red material (1,0,0,1); Single fails on
        // none or several.
        Func<string> red = () => new[] { "Level1", "Level2", "Back" }.Single(n => p.Do("show LevelSelect/" + n).Contains("material=(1,0,0,1)"));
        Assert.Equal("Level1", red());
        p.Do("press DownArrow");
        Assert.Equal("Level2", red());
        // Two UpArrow presses from Level2 pass Level1 and wrap round to Back.
        p.Do("press UpArrow", "wait 0.1", "press UpArrow");
        Assert.Equal("Back", red());
        // A positive axis value moves the highlight down like DownArrow, so from Back it wraps to
        // Level1.
        p.Do("axis L_YAxis_1 0.9", "wait 0.1");
        Assert.Equal("Level1", red());
        // The axis returns to 0 and rests 0.3 s before -0.9, which moves up and wraps from Level1
        // to Back.
        p.Do("axis L_YAxis_1 0", "wait 0.3", "axis L_YAxis_1 -0.9", "wait 0.1", "axis L_YAxis_1 0");
        Assert.Equal("Back", red());
        // DownArrow wraps from Back to Level1, and Space there loads the main scene.
        p.Do("press DownArrow");
        Assert.Contains("[scene] main", p.Do("press Space"));
    }

    // Plays an offline match on the first stage, its clock set to 5 s (the whole 90 s are the match tests' part);
    // `during` runs a second in, when the score texts are set. Returns what was printed from then to the results.
    static string Match(Play p, Action during)
    {
        // From the menu: the level choice, Space on its first entry (Level1), and a second for the
        // match to start.
        p.Do("click Canvas/ButtonPlay", "wait 1.1", "press Space", "wait 1");
        GameObject.Find("Canvas/Timer").GetComponent<scrTimer>().seconds = 5;
        during();
        // Output is read from this point on, so earlier menu lines are left out.
        int from = p.Output.Length;
        // Half-second steps until the win scene is printed, capped at 200 steps (100 s) so a match
        // that never ends stops the loop.
        for (int i = 0; i < 200 && !p.Output.Substring(from).Contains("[scene] win"); i++)
        {
            p.Do("wait 0.5");
        }
        p.Do("wait 0.1");
        return p.Output.Substring(from);
    }

    [Fact]
    public void Results_show_the_higher_score_or_a_draw_send_their_events_and_ending_resets_the_scores()
    {
        using Play p = Start("ButtonHandicap");
        // Handicaps: player 1 knockback 3, player 2 stun 1 and points 2; then two Escapes back to
        // the menu.
        p.Do("slide Canvas/Knockback1Slider 3", "slide Canvas/Stun2Slider 1", "slide Canvas/Points2Slider 2", "press Escape", "wait 0.1", "press Escape", "wait 0.4");
        string won = Match(p, () => scrScore.AddPlayer2Score(2));
        // gameOver lists the scores, then each player's handicaps in a fixed order, and hitRate
        // follows at once; \r is removed so either line ending matches.
        Assert.Contains("[analytics] gameOver P1 Score: =0, P2 Score: =2, P1HC Knockback: =3, P1HC Stun Length: =0, P1HC Points: =0, "
            + "P2HC Knockback: =0, P2HC Stun Length: =1, P2HC Points: =2\n[analytics] hitRate ", won.Replace("\r", ""));
        // Player 2's win shows the blue winner only, with the win clip.
        Assert.Equal(new[] { false, true, false }, new[] { "WinnerRed", "WinnerBlue", "Draw" }.Select(b => Active(p, "WinController/" + b)));
        Assert.Contains("clip=win", p.Do("show WinController"));
        p.Do("click Canvas/ButtonMenu");
        // Returning to the menu resets both scores to 0.
        Assert.Equal(0, scrScore.Player1Score + scrScore.Player2Score);
        Assert.Contains("[scene] menuGreenLight", p.Do("wait 1.4"));
        // The next match starts from 0-0 and ends level.
        Assert.Contains("[analytics] gameOver P1 Score: =0, P2 Score: =0,", Match(p, () => { }));
        Assert.Equal(new[] { false, false, true }, new[] { "WinnerRed", "WinnerBlue", "Draw" }.Select(b => Active(p, "WinController/" + b)));
        // A draw plays the draw clip instead of win.
        Assert.Contains("clip=draw", p.Do("show WinController"));
    }
}
