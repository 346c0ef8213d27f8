// Stand-in for the scene file of the third stage, "stage3": a factory floor under five platforms, a crane sweeping between
// its points, a robot walking the floor (the switch rides it at first), coloured lights, and the
// traps SwitchScript3 sets off: shurikens thrown from every platform, the crane turning fast, a
// laser over the middle of the floor, the robot's beams and caltrop barrels.
// Players start on the floor at x 10 (Player1) and -10 (Player2), as PlayerMovement puts them.
using UnityEngine;
using B = Build;
using C = StageCommon;

public static class Stage3
{
    public static void Build()
    {
        C.Build("stage3", true, new[] { new Vector2(0, -6.3f), new Vector2(-8.5f, -3.3f), new Vector2(8.5f, -3.3f) });
        C.Ground("Ground", -13, 13, -7);
        C.Wall("Left Wall", -13.5f, -7, 10);
        C.Wall("Right Wall", 13.5f, -7, 10);
        C.Area(-16, 16, -11, 12);

        // Platforms: x from, x to, top. Each has three waypoints along its top (waypoint3 at the
        // outer end, where the shuriken trap appears and flies inwards over the platform).
        float[] plats = { -9, -4, -4, 4, 9, -4, -2.5f, 2.5f, -1, -9, -4, 2, 4, 9, 2 };
        for (int i = 0; i < plats.Length; i += 3)
        {
            GameObject p = C.Ground("Platform", plats[i], plats[i + 1], plats[i + 2]);
            float half = (plats[i + 1] - plats[i]) / 2 - 0.5f, outer = p.transform.position.x < 0 ? -half : half;
            C.Spawns("waypoint", p, -outer, 1, 0, 1, outer, 1);
        }

        // The robot walks the floor; the switch starts on it (switchspawn3 is its child).
        GameObject robot = B.Obj("Robot", null, 0, -5.8f);
        C.Rend(robot, 1.6f, 2.4f);
        robot.AddComponent<Animator>();
        Stage3Robot r = robot.AddComponent<Stage3Robot>();
        Transform[] walk = C.Spawns("RobotWalkPoint", null, -8, -5.8f, 8, -5.8f);
        r.robotWalkPointLeft = walk[0];
        r.robotWalkPointRight = walk[1];
        C.Spawns("BeamPoint", null, -9, 6, -3, 6, 3, 6, 9, 6);

        SwitchScript3 sw = C.Switch.AddComponent<SwitchScript3>();
        sw.SwitchEf = C.SwitchEf;
        sw.SwitchGibs = C.SwitchGibs;
        sw.Effects = C.Effects;
        sw.audioPlay = C.AudioPlay;
        sw.trapspawntimer = 1;
        Transform[] at = C.Spawns("switchspawn", null, -6.5f, -3.3f, 6.5f, -3.3f, 0, 0, -6.5f, 2.7f, 6.5f, 2.7f);
        at[2].parent = robot.transform;
        at[2].localPosition = new Vector3(0, -0.5f, 0);
        sw.switchspawn1 = at[0]; sw.switchspawn2 = at[1]; sw.switchspawn3 = at[2]; sw.switchspawn4 = at[3]; sw.switchspawn5 = at[4];
        sw.robot = robot;
        sw.caltropPoint1 = B.Obj("CaltropPoint1", null, -11.5f, 6);
        sw.caltropPoint2 = B.Obj("CaltropPoint2", null, 11.5f, 6);
        sw.trap1 = ShurikenPrefab();
        sw.trap3 = B.Prefab("trap_laser", "Trap");
        C.Zone("Laser", sw.trap3, 0, -6.5f, 12, 1);
        sw.trap4 = BeamSpawnerPrefab();
        sw.trap5 = BarrelPrefab();

        Crane();
        Lights();
    }

    // Trap 1: a shuriken appearing in a puff of smoke; it flies inwards for 5 s and kills on contact.
    static GameObject ShurikenPrefab()
    {
        GameObject s = B.Prefab("trap_shuriken", "Trap");
        C.Rend(s, 0.5f, 0.5f);
        C.Box(s, 0.5f, 0.5f, true);
        s.AddComponent<Hazard>();
        s.AddComponent<Shuriken>();
        GameObject smoke = B.Obj("SmokeBomb", s);
        C.Rend(smoke, 1.2f, 1.2f);
        smoke.AddComponent<SmokeBomb>();
        return s;
    }

    // Trap 4: every 7 s a thin warning beam over the robot, then 2 s later a beam down on one of the
    // four beam points, deadly from its first second on ("Beam" deaths count as acid) until it goes at 4 s.
    static GameObject BeamSpawnerPrefab()
    {
        GameObject dust = B.Prefab("dust");
        C.Rend(dust, 0.2f, 0.2f);
        dust.AddComponent<Dust>();
        GameObject largeDust = B.Prefab("largeDust");
        C.Rend(largeDust, 0.6f, 0.6f);
        largeDust.AddComponent<LargeDust>();

        GameObject beam = B.Prefab("trap_beam", "Trap");
        C.Rend(beam, 10, 13.5f);
        Beam b = beam.AddComponent<Beam>();
        b.deathzone = C.Zone("Beam", beam, 0, -6.75f, 10, 13.5f);
        b.duster = B.Obj("duster", beam, 0, -13);
        b.dust = dust;
        b.largeDust = largeDust;
        beam.transform.localScale = new Vector3(0.01f, 1, 1); // after the children, so they scale with it

        GameObject small = B.Prefab("trap_beamSmall");
        small.transform.localScale = new Vector3(0.01f, 1, 1);
        C.Rend(small, 10, 4);
        small.AddComponent<BeamSmall>();

        GameObject spawner = B.Prefab("trap_beamSpawner", "Trap");
        spawner.AddComponent<PhotonView>();
        BeamSpawner s = spawner.AddComponent<BeamSpawner>();
        s.beam = beam;
        s.littleBeam = small;
        return spawner;
    }

    // Trap 5: a barrel thrown in from a top corner; where it hits ground it bursts into four caltrops,
    // which arm on landing and kill whoever steps on them.
    static GameObject BarrelPrefab()
    {
        GameObject caltrop = B.Prefab("trap_caltrop", "Trap");
        C.Rend(caltrop, 0.4f, 0.3f);
        caltrop.AddComponent<Rigidbody2D>().mass = 1;
        C.Box(caltrop, 0.4f, 0.3f, false);
        caltrop.AddComponent<CircleCollider2D>().isTrigger = true;
        caltrop.GetComponent<CircleCollider2D>().radius = 0.3f;
        caltrop.AddComponent<Caltrop>().deathZone = C.Zone("CaltropDeathzone", caltrop, 0, 0.1f, 0.6f, 0.5f);

        GameObject barrel = B.Prefab("trap_caltropBarrel", "Trap");
        C.Rend(barrel, 0.8f, 1);
        barrel.AddComponent<Rigidbody2D>().mass = 1;
        C.Box(barrel, 0.8f, 1, false); // solid: only a ground's top trigger bursts it, once
        barrel.AddComponent<PhotonView>();
        CaltropBarrel cb = barrel.AddComponent<CaltropBarrel>();
        cb.caltrop = caltrop;
        cb.gibSpawner = C.GibSpawner;
        return barrel;
    }

    // The crane: CraneBase moves between five points (slowly, resting 7 s; fast, resting 1 s once
    // set off). Its claw "Crane" carries riders on the InteractionZone (the zone Activate hides) and
    // kills with its jaws below; the points bring the jaws down on the platforms.
    static void Crane()
    {
        GameObject cb = B.Obj("CraneBase", null, 0, 7.5f);
        C.Rend(cb, 1, 1);
        cb.AddComponent<Rigidbody2D>().isKinematic = true;
        Crane crane = cb.AddComponent<Crane>();
        Transform[] p = C.Spawns("cranePoint", null, -6.5f, 5.6f, 6.5f, 5.6f, 0, 2.6f, -6.5f, -0.4f, 6.5f, -0.4f);
        crane.cranePoint1 = p[0].gameObject; crane.cranePoint2 = p[1].gameObject; crane.cranePoint3 = p[2].gameObject;
        crane.cranePoint4 = p[3].gameObject; crane.cranePoint5 = p[4].gameObject;
        GameObject claw = B.Obj("Crane", cb, 0, -2.5f);
        C.Rend(claw, 2, 0.8f);
        C.Box(claw, 2.2f, 0.6f, true).offset = new Vector2(0, 0.5f);
        claw.AddComponent<CraneInteraction>();
        GameObject ride = B.Obj("InteractionZone", claw, 0, 0, "Ground", C.GroundLayer);
        C.Box(ride, 2, 0.4f, false);
        crane.craneInteractionzone = ride;
        C.Zone("CraneDeathzone", claw, 0, -0.6f, 1.4f, 0.6f).tag = "Untagged"; // not a spawned trap: stays on deaths
    }

    // Eight blue and eight red lights along the top (three blue/red pairs can turn purple), a yellow one.
    static void Lights()
    {
        GameObject h = B.Obj("Stage3LightHandler");
        Stage3LightHandler lh = h.AddComponent<Stage3LightHandler>();
        lh.blueLights = new GameObject[8];
        lh.redLights = new GameObject[8];
        lh.purpleLights = new GameObject[3];
        for (int i = 0; i < 8; i++)
        {
            lh.blueLights[i] = Light("BlueLight" + (i + 1), h, -10.5f + 3 * i, 8.5f, true);
            lh.redLights[i] = Light("RedLight" + (i + 1), h, -10.5f + 3 * i, 9.2f, true);
        }
        for (int i = 0; i < 3; i++)
        {
            lh.purpleLights[i] = Light("PurpleLight" + (i + 1), h, -6 + 6 * i, 9.9f, false);
        }
        lh.yellowLight = Light("YellowLight", h, 0, 10.5f, false);
    }

    static GameObject Light(string name, GameObject parent, float x, float y, bool on)
    {
        GameObject l = B.Obj(name, parent, x, y);
        C.Rend(l, 1, 0.5f);
        l.AddComponent<Stage3Light>();
        l.SetActive(on);
        return l;
    }
}
