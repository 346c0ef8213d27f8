// Stand-in for the scene file of the fourth stage, "stage4": a tower of platforms in a storm (the background under
// Enviroment scrolls, ten times faster while the Tornado is out), and the traps SwitchScript4 sets
// off: confusion (controls swapped), the storm over the lower field (fog and the Tornado, traps[0]),
// two pendulums and the wall spikes (both run by their Animators).
// Players start on the top platform at x 1.5 (Player1) and -1.5 (Player2), as PlayerMovement puts them.
using System.Collections.Generic;
using UnityEngine;
using B = Build;
using C = StageCommon;

public static class Stage4
{
    public static void Build()
    {
        C.Build("stage4", true, new[] { new Vector2(0, -6.3f), new Vector2(-10, -2.1f), new Vector2(10, -2.1f) });
        // Ground: x from, x to, top. Floor, low steps, side ledges, the middle, high ledges, the top.
        float[] ground = { -13, 13, -7, -5, -2, -4.5f, 2, 5, -4.5f, -11, -6, -2.83f, 6, 11, -2.83f, -3.5f, 3.5f, 0.07f, -11, -6, 2.97f, 6, 11, 2.97f, -4, 4, 5.87f };
        for (int i = 0; i < ground.Length; i += 3)
        {
            C.Ground("Ground", ground[i], ground[i + 1], ground[i + 2]);
        }
        C.Wall("Left Wall", -13.5f, -7, 10);
        C.Wall("Right Wall", 13.5f, -7, 10);
        C.Area(-16, 16, -11, 12);

        GameObject env = B.Obj("Enviroment");
        Storm("Storm", env, true, 0.01f);
        Storm("StormBack", env, false, 0.005f);

        SwitchScript4 sw = C.Switch.AddComponent<SwitchScript4>();
        sw.SwitchEf = C.SwitchEf;
        sw.SwitchGibs = C.SwitchGibs;
        sw.Effects = C.Effects;
        sw.audioPlay = C.AudioPlay;
        sw.switchSpawnPoints = C.Spawns("switchspawn", null, -8.5f, -2.23f, 8.5f, -2.23f, 0, 0.67f, -8.5f, 3.57f, 3.3f, 6.47f);
        sw.traps = new[] { StormTrap() };
        sw.pendulums = new GameObject[2];
        sw.spikes = new GameObject[2];
        // A pendulum over each high ledge (its blade sweeps the ledge), spikes in each wall.
        for (int i = 0; i < 2; i++)
        {
            float side = i == 0 ? -1 : 1;
            GameObject p = B.Obj("Pendulum" + (i + 1), null, 8.5f * side, 9);
            p.AddComponent<Animator>();
            p.AddComponent<TrapClip>().parts = new[] { Fixed(C.Zone("PendulumBlade", p, 0, -5.5f, 1.2f, 1.2f)) };
            sw.pendulums[i] = p;
            GameObject s = B.Obj("Spikes" + (i + 1), null, 12 * side, 0);
            s.AddComponent<Animator>();
            // Rows out of the wall at the high ledges, the low ledges and the floor.
            GameObject[] rows = new GameObject[3];
            for (int r = 0; r < 3; r++)
            {
                rows[r] = Fixed(C.Zone(new[] { "SpikesUp", "SpikesMiddle", "SpikesDown" }[r], s, 0, new[] { 3.47f, -2.33f, -6.5f }[r], 3, 1, false));
            }
            s.AddComponent<TrapClip>().parts = rows;
            sw.spikes[i] = s;
        }
    }

    // A deadly part of the scene itself: not tagged Trap, so Hazard.destroyTraps leaves it in place.
    static GameObject Fixed(GameObject zone)
    {
        zone.tag = "Untagged";
        return zone;
    }

    // A background strip 40 wide that Scrolling moves and renews.
    static void Storm(string name, GameObject env, bool right, float speed)
    {
        GameObject s = B.Obj(name, env);
        C.Rend(s, 40, 20);
        Scrolling sc = s.AddComponent<Scrolling>();
        sc.right = right;
        sc.speed = speed;
    }

    // traps[0], hidden until set off: fog rolling in over the lower field from the right every 20 s
    // (deadly to stand in), and the Tornado roaming the floor, pulling players in and flinging them.
    static GameObject StormTrap()
    {
        GameObject area = B.Obj("FogArea");
        GameObject fog = B.Prefab("Fog", "Trap");
        fog.AddComponent<SpriteRenderer>();
        C.Box(fog, 8, 1.5f, true);
        fog.AddComponent<Hazard>();
        fog.AddComponent<Fog>().cloudSprite = new[] { C.Spr(8, 1.5f), C.Spr(8, 2) };
        area.AddComponent<FogSpawner>().fog = fog;

        GameObject t = B.Obj("Tornado", area, 10, -5.5f);
        C.Rend(t, 1.5f, 3);
        C.Box(t, 1.5f, 3, true);
        TornadoScript ts = t.AddComponent<TornadoScript>();
        ts.points = C.Spawns("TornadoPoint", area, -9, -5.5f, 0, -5.5f, 9, -5.5f);
        ts.moveSpeed = 0.01f;
        ts.vacuumForce = 100;
        ts.flingForce = 15;
        ts.vacoomCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(8, 0));
        area.SetActive(false);
        return area;
    }
}

// Stand-in for the pendulum and spike animation clips, which the Animator stand-in does not play:
// each frame it reads the Animator's parameters and moves or shows the deadly parts as the clips
// would. A pendulum ("Active") swings its blade while active and holds it up out of the arena
// otherwise; wall spikes thrust out the upper, middle or lower row on activate_u/m/d and all pull
// back when "active" goes false. One part means a pendulum, three a set of spikes; a row's trigger is
// used up as a clip's transition would.
public class TrapClip : MonoBehaviour
{
    static readonly string[] Rows = { "activate_u", "activate_m", "activate_d" };
    public GameObject[] parts;
    Animator an;
    float t;

    void Start()
    {
        an = GetComponent<Animator>();
    }

    void Update()
    {
        if (parts.Length == 1)
        {
            bool on = an.GetBool("Active");
            t = on ? t + Time.deltaTime : 0;
            transform.rotation = Quaternion.Euler(0, 0, on ? 50 * Mathf.Sin(t * 2.5f) : 180);
            return;
        }
        for (int i = 0; i < Rows.Length; i++)
        {
            if (an.GetBool(Rows[i]))
            {
                an.ResetTrigger(Rows[i]);
                parts[i].SetActive(true);
            }
            if (!an.GetBool("active"))
            {
                parts[i].SetActive(false);
            }
        }
    }

}
