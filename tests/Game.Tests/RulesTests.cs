// Rules of a match that the jobs rest on, each through a branch that could break without a job test noticing.
// (Traps resetting and the switch's slots freeing on a death are checked for every trap in StageJobsTests.)
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void Pause_toggles_on_either_players_Start_button()
    {
        using Play p = Arena.Fight(1);
        string clock = Arena.Text("Canvas/Timer");
        p.Do("button Start_1");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("active=True", p.Do("show Canvas/PauseFade"));
        p.Do("wait 2", "button Start_1", "wait 1");
        Assert.Equal(int.Parse(clock) - 1, int.Parse(Arena.Text("Canvas/Timer")));
        p.Do("button Start_2");
        Assert.Equal(0, Time.timeScale);
        p.Do("hold D 1");
        Assert.Equal(-8.5f, Arena.X("Player2"));
        p.Do("button Start_2");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("active=False", p.Do("show Canvas/PauseFade"));
    }

    [Fact]
    public void A_dart_passes_an_immune_player_and_kills_one_without_immunity()
    {
        // The first buff is immunity at x -6 (seed 59) or at x 6 (seed 23). As it appears Player1 punches the
        // switch: the statues shoot, the left dart flies along the floor once the statue's animation is over,
        // while Player2 walks to -5.7.
        foreach ((int seed, bool immune) in new[] { (59, true), (23, false) })
        {
            using Play p = Arena.Fight(seed);
            p.Do("wait 6", "hold LeftArrow 0.36", "press KeypadEnter", "wait 0.2");
            Assert.True(GameObject.Find("GameController").GetComponent<GameControllerScript>().statuesActive);
            Assert.Null(GameObject.Find("trap_dart"));
            p.Do("hold D 0.4");
            Assert.Equal(immune, Arena.Player(2).Immunity);
            p.Do("wait 2.6");
            Assert.Equal(immune ? (1, 0) : (4, 0), (scrScore.Player1Score, scrScore.Player2Score));
            if (immune)
            {
                p.Do("wait 1.4"); // the same dart goes on to Player1
                Assert.Equal((1, 3), (scrScore.Player1Score, scrScore.Player2Score));
            }
        }
    }

    [Fact]
    public void A_deadly_shot_spares_its_shooter_and_kills_the_opponent()
    {
        using Play p = Arena.Fight(9); // the first buff is the deadly shot, at x -6
        p.Do("wait 6", "hold D 0.4");
        Assert.Contains("active=True", p.Do("show Player2/deathray"));
        p.Do("press R");
        GameObject shot = GameObject.Find("Player2_DeadlyShot");
        Assert.Equal(Arena.X("Player2"), shot.transform.position.x); // it starts inside its shooter
        Assert.Contains("active=False", p.Do("show Player2/deathray"));
        p.Do("wait 1.5");
        Assert.False(Arena.Player(2).dead);
        Assert.Equal((0, 3), (scrScore.Player1Score, scrScore.Player2Score));
    }

    [Fact]
    public void Shots_meeting_cancel_each_other_and_a_gun_fires_again_only_after_its_cooldown()
    {
        using Play p = Arena.Fight(1);
        p.Do("press Keypad2", "wait 0.2", "press Keypad2", "press R");
        Assert.Equal(2, Object.FindObjectsOfType<scrDestroyShot>().Length);
        p.Do("wait 0.5");
        Assert.Empty(Object.FindObjectsOfType<scrDestroyShot>());
        Assert.True(Arena.Player(1).CanMove && Arena.Player(2).CanMove);
        p.Do("press Keypad2");
        Assert.NotNull(GameObject.Find("Player1_Shot"));
    }

    [Fact]
    public void A_buff_nobody_takes_vanishes_after_its_time()
    {
        using Play p = Arena.Fight(1);
        p.Do("wait 6");
        Assert.NotNull(GameObject.FindGameObjectWithTag("Buff"));
        p.Do("wait 7.5");
        Assert.NotNull(GameObject.FindGameObjectWithTag("Buff"));
        p.Do("wait 1");
        Assert.Null(GameObject.FindGameObjectWithTag("Buff"));
    }
}
