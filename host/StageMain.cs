// Stand-in for the scene file of the first stage, "main": a floor under three platforms, statues at the sides that shoot darts
// along the floor, sawblades, acid rising over the floor and lightning from the sky, all set off by
// punching the switch (SwitchScript).
using UnityEngine;
using B = Build;

public static class StageMain
{
    public static void Build()
    {
        StageCommon.Build("main", true, new[] { new Vector2(-6, -2.3f), new Vector2(6, -2.3f), new Vector2(0, 3.1f) });
        // Arena: the floor (x from, x to, top), two side platforms and one in the middle.
        float[,] ground = { { -12, 12, -2.8f }, { -8, -4, 0.2f }, { 4, 8, 0.2f }, { -2, 2, 2.6f } };
        for (int i = 0; i < ground.GetLength(0); i++)
        {
            StageCommon.Ground("Ground", ground[i, 0], ground[i, 1], ground[i, 2]);
        }
        StageCommon.Wall("Left Wall", -13.5f, -2.8f, 10);
        StageCommon.Wall("Right Wall", 13.5f, -2.8f, 10);
        StageCommon.Area(-16, 16, -10, 12);
        B.Obj("AcidPouringSpawn", null, -13, 6);

        GameControllerScript gc = StageCommon.GameController.GetComponent<GameControllerScript>();
        gc.Statues = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject s = B.Obj("Statue" + (i + 1), null, i == 0 ? -13 : 13, -2f);
            StageCommon.Rend(s, 1, 1.6f);
            s.AddComponent<Animator>();
            s.AddComponent<AudioSource>();
            gc.Statues[i] = s;
        }
        gc.Dart = Dart();
        gc.statueShootingRate = 6;
        gc.lightning = LightningPrefab("trap_lightning", false);
        gc.lspawn = B.Obj("LightningSpawn", null, 0, 9.5f).transform;
        gc.delay = 7;
        EngineHost.AddResource("trap_lightning", gc.lightning);
        EngineHost.AddResource("trap_lightning_small", LightningPrefab("trap_lightning_small", true));
        // A bolt that grows block by block from its tip (kept as an asset; no script spawns it).
        GameObject block = B.Prefab("lightningBlock");
        StageCommon.Rend(block, 0.4f, 1.5f);
        B.Obj("tip", block, 0, -1.5f);
        GameObject bolt = B.Prefab("lightningParent");
        bolt.AddComponent<LightningParent>().Lightning = block;
        EngineHost.AddResource("lightningParent", bolt);

        SwitchScript sw = StageCommon.Switch.AddComponent<SwitchScript>();
        sw.SwitchEf = StageCommon.SwitchEf;
        sw.SwitchGibs = StageCommon.SwitchGibs;
        sw.Effects = StageCommon.Effects;
        sw.audioPlay = StageCommon.AudioPlay;
        sw.lightning = gc.lightning;
        sw.trapspawntimer = 1;
        Transform[] at = StageCommon.Spawns("switchspawn", null, -6, 0.7f, 6, 0.7f, 5, -2.3f, -5, -2.3f, 0, 3.1f);
        sw.switchspawn1 = at[0]; sw.switchspawn2 = at[1]; sw.switchspawn3 = at[2]; sw.switchspawn4 = at[3]; sw.switchspawn5 = at[4];
        // Sawblades: small ones at the floor's ends and the side platforms' outer edges, big ones
        // either side of the middle; the acid rises from below over the floor.
        at = StageCommon.Spawns("trap1Spawn", null, -12, -2.8f, 12, -2.8f, -8, 0.2f, 8, 0.2f);
        sw.trap1Spawn1 = at[0]; sw.trap1Spawn2 = at[1]; sw.trap1Spawn3 = at[2]; sw.trap1Spawn4 = at[3];
        at = StageCommon.Spawns("trap2Spawn", null, -2, -2.8f, 2, -2.8f);
        sw.trap2Spawn1 = at[0]; sw.trap2Spawn2 = at[1];
        sw.trap3Spawn = StageCommon.Spawns("trap3Spawn", null, -12.5f, -9)[0];
        sw.trap5Spawn = StageCommon.Spawns("trap5Spawn", null, 0, 6)[0];
        sw.trap4Spawnlocations = new GameObject[] { gc.Statues[0], gc.Statues[1] };
        sw.trap1 = Saw("trap_sawblade_small", 1.5f);
        sw.trap2 = Saw("trap_sawblade_big", 1.5f);
        sw.trap3 = AcidPrefab();
        sw.trap4 = gc.Dart;
        sw.trap5 = Turret();
    }

    // Sawblades and acid are not tagged Trap: on a death Hazard tells them to shrink or sink away.
    static GameObject Saw(string name, float delay)
    {
        GameObject s = B.Prefab(name);
        s.transform.localScale = new Vector3(0, 0, 1);
        StageCommon.Rend(s, 2, 2);
        s.AddComponent<CircleCollider2D>().radius = 1;
        s.GetComponent<CircleCollider2D>().isTrigger = true;
        s.AddComponent<Hazard>();
        s.AddComponent<SahaAnsaScript>();
        s.AddComponent<scrTrap1and2Delay>().invoketimer = delay;
        return s;
    }

    static GameObject AcidPrefab()
    {
        GameObject tile = B.Prefab("acid_tile");
        StageCommon.Rend(tile, 2, 1);
        GameObject a = B.Prefab("trap_happo");
        StageCommon.Rend(a, 2, 1);
        StageCommon.Box(a, 26, 1, true).offset = new Vector2(12, 0);
        a.AddComponent<ParticleSystem>();
        a.AddComponent<Hazard>();
        Acid acid = a.AddComponent<Acid>();
        acid.speed = 2;
        acid.maxHeight = -2.6f;
        acid.acid = tile;
        GameObject pour = B.Prefab("acidPour");
        StageCommon.Rend(pour, 0.6f, 3);
        pour.AddComponent<AcidPouring>().bubbles = B.Obj("bubbles", pour);
        pour.GetComponent<AcidPouring>().bubbles.AddComponent<ParticleSystem>();
        acid.acidPour = pour;
        return a;
    }

    static GameObject Dart()
    {
        GameObject d = B.Prefab("trap_dart", "Projectile");
        StageCommon.Rend(d, 0.6f, 0.15f);
        StageCommon.Box(d, 0.6f, 0.15f, true);
        Rigidbody2D body = d.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        d.AddComponent<AudioSource>();
        d.AddComponent<Hazard>();
        scrTrap4Bullet b = d.AddComponent<scrTrap4Bullet>();
        b.invoketimer = 0.8f;
        b.bulletSpeed = 8;
        b.efekti = StageCommon.Fx("dartEf", 0.3f, true);
        return d;
    }

    // A lightning bolt segment: grows segment by segment from its tip (salama is itself), lights up
    // after a delay and kills by Hazard while lit. The small kind (Lightning_s) is the online branch.
    static GameObject LightningPrefab(string name, bool small)
    {
        GameObject l = B.Prefab(name, "Trap");
        StageCommon.Rend(l, 0.4f, 1.5f);
        StageCommon.Box(l, 0.4f, 1.5f, true).offset = new Vector2(0, -0.75f);
        l.GetComponent<BoxCollider2D>().enabled = false;
        l.AddComponent<Hazard>();
        Transform tip = B.Obj("tip", l, 0, -1.5f).transform;
        Sprite[] two = { StageCommon.Spr(0.4f, 1.5f), StageCommon.Spr(0.4f, 1.5f) };
        Color lit = new Color(1, 1, 1, 1), faded = new Color(1, 1, 1, 0.2f);
        if (small)
        {
            Lightning_s s = l.AddComponent<Lightning_s>();
            s.Effects = StageCommon.Effects; s.tip = tip; s.salama_s = l; s.range = 30;
            s.midSprite = two; s.endSprite = two; s.startSprite = two; s.normalCol = lit; s.fadeCol = faded;
        }
        else
        {
            l.AddComponent<PhotonView>();
            Lightning s = l.AddComponent<Lightning>();
            s.Effects = StageCommon.Effects; s.tip = tip; s.salama = l; s.range = 30; s.audioPlay = StageCommon.AudioPlay;
            s.midSprite = two; s.endSprite = two; s.startSprite = two; s.normalCol = lit; s.fadeCol = faded;
        }
        return l;
    }

    // The fifth trap the switch holds but never sets off: a turret firing darts round about.
    static GameObject Turret()
    {
        GameObject t = B.Prefab("trap5", "Trap");
        StageCommon.Rend(t, 1, 1);
        scrTrap5 s = t.AddComponent<scrTrap5>();
        s.rotatespeed = 300; s.timer = 0.3f; s.stoptime = 3; s.bulletSpeed = 8; s.ammo = 10;
        s.bulletPrefab = Dart().GetComponent<Rigidbody2D>();
        s.efekti = StageCommon.Fx("turretEf", 0.2f, false);
        return t;
    }
}
