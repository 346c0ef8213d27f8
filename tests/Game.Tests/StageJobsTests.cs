// The match jobs (countdown and clock, fighting, buffs, death and score, the switch, each stage's traps,
// pause, end-of-match analytics), played from the title through the shell's scenes as two players would.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Into a match from the title, as a player clicks through the menus.
static class Arena
{
    // Into the stage behind Canvas/Button{stage} ("Main", "Stage2" ...), running HANDICAP commands on the
    // handicap page on the way. Returns 0.2 s into the stage, during the countdown.
    public static Play Enter(int seed, string stage = "Main", params string[] handicap)
    {
        // Each entry starts a fresh game on its own temporary settings file, with the game's
        // static fields reset, so scores from an earlier test never carry over; the seed goes
        // straight to the shell.
        Play p = new Play(seed);
        // The waits let each scene finish loading before the next key arrives; without them the
        // key would land on the scene being left.
        p.Do("wait 1", "press Space", "wait 0.5", "press Escape", "wait 1.5");
        if (handicap.Length > 0)
        {
            // The handicap page is opened only when handicap commands are given; with none, the
            // menus go straight from here to the stage choice.
            p.Do("click Canvas/ButtonHandicap", "wait 1.2");
            // Each handicap line runs as a shell command on the open page, for example "slide
            // Canvas/Points1Slider 2".
            p.Do(handicap);
            p.Do("press Escape", "wait 1.5");
        }
        // The stage name is appended to the button path, so "Stage3" clicks Canvas/ButtonStage3;
        // after the 1.2 s wait the countdown still shows "3".
        p.Do("click Canvas/ButtonBack", "wait 1.4", "click Canvas/ButtonPlay", "wait 1.4", "click Canvas/Button" + stage, "wait 1.2");
        return p;
    }

    // As Enter, then past the countdown: the players are in, the clock runs.
    public static Play Fight(int seed, string stage = "Main", params string[] handicap)
    {
        Play p = Enter(seed, stage, handicap);
        // The countdown shows 3, 2, 1 and "FIGHT!" for a second each, so four seconds after Enter
        // the BeginCount text is gone and the clock shows 90.
        p.Do("wait 4");
        return p;
    }

    /// <summary>
    /// GameObject.Find returns null when no such player exists, so calling this before the players
    /// spawn throws a NullReferenceException.
    /// </summary>
    public static PlayerMovement Player(int n) => GameObject.Find("Player" + n).GetComponent<PlayerMovement>();

    public static float X(string path) => GameObject.Find(path).transform.position.x;

    public static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    // Which trap slots the stage's switch script holds as started (its private spawns table).
    public static bool[] Slots()
    {
        // Each stage has its own switch script type, so the table is found by the private field
        // name "spawns" rather than by type; the first script on the Switch that has it is used.
        foreach (MonoBehaviour m in GameObject.Find("Switch").GetComponents<MonoBehaviour>())
        {
            FieldInfo f = m.GetType().GetField("spawns", BindingFlags.NonPublic | BindingFlags.Instance);
            if (f != null)
            {
                // The array is returned by reference, so the caller sees the script's own table;
                // tests call Slots again after each step to read the current state.
                return (bool[])f.GetValue(m);
            }
        }
        throw new InvalidOperationException("no switch script");
    }
}

public class StageJobsTests
{
    [Fact]
    public void Countdown_3_2_1_FIGHT_then_a_90_second_clock_red_under_11_ending_in_win_with_the_stage_stats()
    {
        using Play p = Arena.Enter(1);
        BeginCount count = GameObject.Find("Canvas/BeginCount").GetComponent<BeginCount>();
        // For each of 3, 2 and 1, both player objects must still be hidden.
        foreach (string shown in new[] { "3", "2", "1" })
        {
            Assert.Equal(shown, count.GetComponent<Text>().text);
            Assert.False(count.p1.activeInHierarchy || count.p2.activeInHierarchy);
            p.Do("wait 1");
        }
        Assert.Equal("FIGHT!", count.GetComponent<Text>().text);
        Assert.True(count.p1.activeInHierarchy && count.p2.activeInHierarchy);
        p.Do("wait 1");
        // One second after "FIGHT!" the countdown object is removed from the scene.
        Assert.Null(GameObject.Find("Canvas/BeginCount"));
        Assert.Equal("90", Arena.Text("Canvas/Timer"));
        p.Do("wait 1");
        Assert.Equal("89", Arena.Text("Canvas/Timer"));
        // 89 minus 78 seconds leaves 11, the last second shown in white.
        p.Do("wait 78");
        Assert.Contains("text=\"11\" color=(1,1,1,1)", p.Do("show Canvas/Timer"));
        p.Do("wait 1");
        // At 10 both the digits and the timer tile turn red.
        Assert.Contains("text=\"10\" color=(1,0,0,1)", p.Do("show Canvas/Timer"));
        Assert.Contains("sprite=TimerTileRed", p.Do("show Canvas/TimerTile"));
        // The clock keeps two digits, so nine seconds reads "09".
        Assert.Contains("text=\"09\"", p.Do("wait 1", "show Canvas/Timer"));
        // With 9 seconds left, 8.5 s is too short to reach the end; the next second passes zero
        // and the match analytics line comes right before the win scene loads.
        Assert.DoesNotContain("[scene]", p.Do("wait 8.5"));
        Assert.Matches(@"\[analytics\] matchS1Over DeathRay=\d+, Lightning=0, Sawblade=0, Dart=0, Acid=0\r?\n\[scene\] win", p.Do("wait 1"));
    }

    [Fact]
    public void A_shot_flies_and_vanishes_on_the_opponent_and_a_punch_knocks_away_harder_with_a_knockback_handicap()
    {
        // Only Player1 has a knockback handicap (4: +400 force); offline it must apply to Player1's fist only.
        using Play p = Arena.Fight(1, "Main", "slide Canvas/Knockback1Slider 4");
        p.Do("press Keypad2", "wait 0.5");
        float shot = Arena.X("Player1_Shot");
        // The shot is checked mid-flight, between the players' starting x of 8.5 and -8.5.
        Assert.True(shot < 8 && shot > -8, "shot at " + shot);
        p.Do("wait 0.7");
        Assert.Null(GameObject.Find("Player1_Shot"));
        Assert.False(Arena.Player(2).CanMove); // stunned by the hit
        // The shot only stuns; Player2 stays at its start to two decimals.
        Assert.Equal(-8.5f, Arena.X("Player2"), 2);

        // The wait lets the stun wear off; then the players close in on each other.
        p.Do("wait 0.5", "hold D 1", "hold LeftArrow 1.3");
        float x2 = Arena.X("Player2");
        p.Do("press KeypadEnter", "wait 1");
        // Player1 punches leftward, so its push is measured as the drop in Player2's x; Player2's
        // punch is measured as the rise in Player1's x.
        float pushedByP1 = x2 - Arena.X("Player2");
        p.Do("hold D 0.7");
        float x1 = Arena.X("Player1");
        p.Do("press E", "wait 1");
        float pushedByP2 = Arena.X("Player1") - x1;
        Assert.InRange(pushedByP2, 1, 2);
        // Player1's push must be at least three times Player2's, which holds only if the knockback
        // handicap acts on Player1's fist alone.
        Assert.InRange(pushedByP1, 3 * pushedByP2, 100);
    }

    [Fact]
    public void A_buff_appears_at_a_spawn_and_its_pickup_gives_its_effect()
    {
        using Play p = Arena.Fight(1);
        Assert.Null(GameObject.FindGameObjectWithTag("Buff"));
        p.Do("wait 6.5");
        GameObject buff = GameObject.FindGameObjectWithTag("Buff");
        Assert.Equal("BuffSpeed(Clone)", buff.name);
        // With seed 1 the first buff is the speed buff, at the left spawn where Player2 will walk.
        Assert.Equal(new Vector3(-6, -2.3f, 0), buff.transform.position);
        p.Do("hold D 0.4");
        Assert.Null(GameObject.FindGameObjectWithTag("Buff"));
        float x = Arena.X("Player2");
        p.Do("hold D 0.5");
        // 0.5 s at 7 × 1.5 = 10.5 units per second gives 5.25.
        Assert.InRange(Arena.X("Player2") - x, 5.2f, 5.3f); // 1.5 times the speed of 7
        p.Do("wait 6");
        x = Arena.X("Player2");
        p.Do("hold D 0.5");
        // Back to the plain speed: 0.5 s × 7 = 3.5.
        Assert.InRange(Arena.X("Player2") - x, 3.45f, 3.55f); // worn off after 5 s
    }

    [Fact]
    public void Leaving_the_arena_or_a_trap_kills_the_opponent_scores_3_plus_handicap_and_the_victim_returns_immune_with_traps_reset()
    {
        using Play p = Arena.Fight(1, "Main", "slide Canvas/Points1Slider 2", "slide Canvas/Points2Slider 2");
        // Player2 walks left out of the arena from -8.5; Player1 gets 3 plus its points handicap
        // of 2, giving 5.
        p.Do("hold A 1", "wait 1");
        Assert.Equal((5, 0), (scrScore.Player1Score, scrScore.Player2Score));
        Assert.Equal("5", Arena.Text("Canvas/P1ScoreCtrl"));

        p.Do("wait 1", "hold LeftArrow 0.36", "press KeypadEnter", "wait 0.2"); // the switch starts the sawblades
        // The switch punch raises Player1 from 5 to 8.
        Assert.Equal(8, scrScore.Player1Score);
        Assert.True(Arena.Slots()[1]);
        p.Do("wait 1.4", "hold LeftArrow 0.45"); // Player1 walks into the big blade
        PlayerMovement p1 = Arena.Player(1);
        // Player1's death gives Player2 3 plus its handicap of 2.
        Assert.Equal(5, scrScore.Player2Score);
        Assert.Equal("5", Arena.Text("Canvas/P2ScoreCtrl"));
        Assert.True(p1.dead);
        // The body is back at its start at once, while the dead state lasts a little longer.
        Assert.Equal(new Vector3(8.5f, -2.3f, 0), p1.transform.position);
        Assert.DoesNotContain(true, Arena.Slots());
        // No sawblade with a Hazard is left, so the blades can no longer kill.
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<SahaAnsaScript>(), s => s.GetComponent<Hazard>() != null);
        p.Do("wait 0.8");
        Assert.True(p1.dead);
        p.Do("wait 0.3");
        // The player revives between 0.8 s and 1.1 s after the death, and comes back immune.
        Assert.False(p1.dead);
        Assert.True(p1.Immunity);
        Assert.Contains("active=True", p.Do("show Player1/immunity"));
        p.Do("wait 2");
        Assert.False(p1.Immunity);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<SahaAnsaScript>());
    }

    [Fact]
    public void Punching_the_switch_scores_a_point_moves_the_switch_and_starts_a_trap_on_each_stage()
    {
        // Each stage gets a seed and a walk to its switch; Stage3 needs seed 2 and a longer walk,
        // Stage4 a walk to the right.
        foreach ((string stage, int seed, string toSwitch) in new[] { ("Main", 1, "hold LeftArrow 0.36"), ("Stage2", 1, "hold LeftArrow 0.36"), ("Stage3", 2, "hold LeftArrow 2.25"), ("Stage4", 1, "hold RightArrow 0.2") })
        {
            using Play p = Arena.Fight(seed, stage);
            p.Do(toSwitch);
            Vector3 at = GameObject.Find("Switch").transform.position;
            // No trap runs before the punch, so the slot counted afterwards comes from this punch.
            Assert.DoesNotContain(true, Arena.Slots());
            // 0.14 s is enough for the punch to land and the switch to react.
            p.Do("press KeypadEnter", "wait 0.14");
            Assert.True(scrScore.Player1Score == 1, stage);
            Assert.Equal("1", Arena.Text("Canvas/P1ScoreCtrl"));
            Assert.NotEqual(at, GameObject.Find("Switch").transform.position);
            Assert.Equal(1, Arena.Slots().Count(s => s));
        }
    }

    // One trap of a stage: the seed that makes the switch, punched by TOPUNCH (from 0.2 s into the stage),
    // start it (its slot), what the players do then, who stays in it and must die (1, 2, or 3: both), and,
    // where the trap shows it, whether it runs. A death must free the slots and stop the trap.
    public record Trap(int Seed, int Slot, string[] Then, int Victim, Func<bool> Running = null);

    static void Traps(string stage, string[] toPunch, params Trap[] traps)
    {
        foreach (Trap t in traps)
        {
            string what = stage + " seed " + t.Seed;
            using Play p = Arena.Enter(t.Seed, stage);
            // The punch commands start 0.2 s into the stage, so they include the wait through the
            // countdown.
            p.Do(toPunch);
            p.Do("wait 0.14");
            // Scores are taken after the punch, so the switch's point is left out of the expected
            // result.
            int s1 = scrScore.Player1Score, s2 = scrScore.Player2Score;
            Assert.True(Arena.Slots()[t.Slot], what);
            // A trap without a Running check passes here, and also passes the reset check below.
            Assert.True(t.Running?.Invoke() ?? true, what);
            p.Do(t.Then);
            (int, int) scores = (s1 + (t.Victim == 1 ? 0 : 3), s2 + (t.Victim == 2 ? 0 : 3));
            Assert.True(scores == (scrScore.Player1Score, scrScore.Player2Score), what + ": scores " + (scrScore.Player1Score, scrScore.Player2Score));
            Assert.False(Arena.Slots().Contains(true), what + ": slots not freed");
            Assert.False(t.Running?.Invoke() ?? false, what + ": trap not reset");
        }
    }

    /// <summary>
    /// The controller is looked up on each use, so it always comes from the scene loaded now.
    /// </summary>
    static GameControllerScript Controller => GameObject.Find("GameController").GetComponent<GameControllerScript>();

    static bool Any<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().Length > 0;

    static string[] A(params string[] s) => s;

    [Fact]
    public void Main_traps_start_from_the_switch_and_kill_a_player_in_them()
    {
        // Each seed makes the switch pick a known slot; in the acid trap, seed 1 and slot 2, both
        // players die.
        Traps("Main", A("wait 4", "hold LeftArrow 0.36", "press KeypadEnter"),
            new Trap(2, 1, A("wait 1.4", "hold LeftArrow 0.45"), 1, () => UnityEngine.Object.FindObjectsOfType<SahaAnsaScript>().Any(s => s.GetComponent<Hazard>())),
            new Trap(1, 2, A("wait 3.4"), 3, () => GameObject.Find("Acid").GetComponent<ParticleSystem>() != null),
            new Trap(3, 3, A("wait 2.8"), 2, () => Controller.statuesActive),
            new Trap(15, 4, A("wait 4.5"), 2, () => Controller.lightningActive));
    }

    [Fact]
    public void Stage2_traps_start_from_the_switch_and_kill_a_player_in_them()
    {
        // Player1 rides the right elevator; Player2 walks to the switch and punches it.
        Traps("Stage2", A("wait 2.9", "hold RightArrow 0.6", "hold D 1.79", "press E"),
            new Trap(2, 1, A("wait 2"), 1),
            new Trap(1, 2, A("wait 4"), 2),
            new Trap(3, 3, A("wait 4.5"), 2),
            new Trap(6, 4, A("hold D 0.2", "wait 6.5"), 2));
    }

    [Fact]
    public void Stage3_traps_start_from_the_switch_and_kill_a_player_in_them()
    {
        // Player1 jumps onto the right lower platform; Player2 punches the switch riding the robot.
        Traps("Stage3", A("wait 4", "press UpArrow", "wait 0.3", "hold LeftArrow 0.55", "wait 0.3", "hold D 0.45", "press E"),
            new Trap(1, 1, A("wait 0.2"), 1),
            new Trap(14, 2, A("wait 3.5"), 1, () => !GameObject.Find("CraneBase/Crane").transform.Find("InteractionZone").gameObject.activeInHierarchy),
            new Trap(4, 3, A("hold D 0.1"), 2, () => GameObject.Find("trap_laser(Clone)") != null),
            new Trap(12, 4, A("hold D 1.4", "wait 4.5"), 2, () => GameObject.Find("Robot").GetComponent<Animator>().GetBool("isFiring")),
            new Trap(2, 5, A("wait 3.5"), 1, () => Any<CaltropBarrel>() || Any<Caltrop>()));
    }

    [Fact]
    public void Stage4_traps_start_from_the_switch_and_kill_a_player_in_them_or_swap_the_controls()
    {
        // All three traps here kill Player1, who walks right into them.
        Traps("Stage4", A("wait 4", "hold RightArrow 0.2", "press KeypadEnter"),
            new Trap(1, 3, A("hold RightArrow 0.8", "wait 1"), 1, () => GameObject.Find("Pendulum1").GetComponent<Animator>().GetBool("Active")),
            new Trap(7, 4, A("hold RightArrow 1.3", "wait 1.2"), 1, () => GameObject.Find("Spikes2").GetComponent<Animator>().GetBool("active")),
            new Trap(3, 2, A("hold RightArrow 1.3", "wait 7"), 1, () => GameObject.Find("FogArea") != null));
        // Confusion swaps the players' keys: Player1's left key now walks right. Punched while "FIGHT!" shows.
        using Play p = Arena.Enter(2, "Stage4");
        // 0.2 s + 2.85 s + 0.2 s + 0.2 s is about 3.45 s into the stage, after "FIGHT!" appears
        // but before BeginCount goes at 4.2 s.
        p.Do("wait 2.85", "hold RightArrow 0.2", "press KeypadEnter", "wait 0.2");
        Assert.NotNull(GameObject.Find("Canvas/BeginCount"));
        Assert.True(Arena.Slots()[1] && Arena.Player(1).Confusion.activeInHierarchy);
        float x = Arena.X("Player1");
        p.Do("hold LeftArrow 0.3");
        // Under confusion the left key moves Player1 more than one unit toward positive x in 0.3
        // s.
        Assert.True(Arena.X("Player1") > x + 1);
    }

    [Fact]
    public void Pause_by_Escape_stops_the_match_and_resumes_it()
    {
        using Play p = Arena.Fight(1);
        p.Do("wait 1.5");
        string clock = Arena.Text("Canvas/Timer");
        Assert.False(GameObject.Find("Canvas").transform.Find("PauseFade").gameObject.activeInHierarchy);
        p.Do("press Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("active=True", p.Do("show Canvas/PauseFade"));
        // At time scale 0 neither the held key nor the wait moves anything: the clock and
        // Player1's 8.5 stay as they were.
        p.Do("hold LeftArrow 1", "wait 3");
        Assert.Equal(clock, Arena.Text("Canvas/Timer"));
        Assert.Equal(8.5f, Arena.X("Player1"));
        p.Do("press Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("active=False", p.Do("show Canvas/PauseFade"));
        p.Do("wait 1");
        // After resuming, one second takes exactly one off the clock, so no time is counted for
        // the pause.
        Assert.Equal(int.Parse(clock) - 1, int.Parse(Arena.Text("Canvas/Timer")));
    }

    [Fact]
    public void The_counted_hits_and_deaths_are_sent_at_the_end_of_the_match()
    {
        // Stage2: Player2 punches the switch (elevators), Player1 dies on the elevator, then shoots once.
        using Play p = Arena.Enter(2, "Stage2");
        p.Do("wait 2.9", "hold RightArrow 0.6", "hold D 1.79", "press E", "wait 3", "press Keypad2");
        string end = p.Do("wait 90");
        // Player1's single death on the elevator shows as Elevators=1; the analytics line comes
        // just before the win scene.
        Assert.Matches(@"\[analytics\] matchS2Over DeathRay=\d+, Train=\d+, Elevators=1, Lamps=0, Snipers=0, Missiles=0\r?\n\[scene\] win\r?\n", end);
        // Only the start of the hit-rate line is checked, up to the shot count, so later fields
        // may hold any value.
        Assert.Contains("[analytics] hitRate Punches thrown: =1, Punches hit player: =0, Punches hit switches: =0, Shots fired: =1, ", end);
    }
}
