// Stand-in for what the four stage scene files share, built the way those files would hold it.
// Use from a stage builder:  StageCommon.Build("main");  then add the stage's own objects and read
// StageCommon.GameController / Container / Canvas / Switch / Camera (scene objects) and
// StageCommon.Effects / AudioPlay / GibSpawner / SwitchEf / SwitchGibs (prefabs), and call
// Ground / Wall / Area / Zone / Spawns (and Rend / Box / Spr / Fx / Gib / Clip) to lay out the arena.
// Build adds GameControllerScript to the GameController unless told not to, and a bare "Switch"
// object (trigger, kinematic body, view) without its SwitchScript, which the stage adds and fills.
// The players (Player1 right at x 8.5, Player2 left at -8.5, both at y -2.3; BeginCount places them)
// face left at scale x +1, their fist reaches about 1.2 units in front of their centre.
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static class StageCommon
{
    public const int GroundLayer = 8, PlayerLayer = 9;
    public static GameObject Camera, Canvas, GameController, Container, Switch, Timer, BeginCount;
    public static GameObject Effects, AudioPlay, GibSpawner, SwitchEf;
    public static GameObject[] SwitchGibs;

    public static void Build(string scene, bool gameControllerScript = true, Vector2[] buffSpawns = null)
    {
        Effects = EffectsPrefab();
        AudioPlay = AudioPlayPrefab();
        GibSpawner = Prefabs.GibSpawner();
        SwitchEf = Fx("SwitchEf", 0.3f, true);
        SwitchGibs = new GameObject[] { Gib("switchGib1"), Gib("switchGib2"), Gib("switchGib3") };

        Camera = B.Obj("Main Camera", null, 0, 0, "MainCamera");
        Camera.transform.position = new Vector3(0, 0, -10);
        Camera.AddComponent<Camera>();
        Camera.AddComponent<ScreenShake>();

        // Canvas: the match clock with its tile, the countdown that places the players, the scores.
        Canvas = B.Obj("Canvas");
        Timer = B.Obj("Timer", Canvas);
        Timer.AddComponent<Text>().text = "90";
        Timer.AddComponent<PhotonView>();
        scrTimer timer = Timer.AddComponent<scrTimer>();
        timer.tile = B.Obj("TimerTile", Canvas, 0, 8);
        Rend(timer.tile, 2, 1);
        timer.redTile = Spr(2, 1, "TimerTileRed");
        BeginCount = B.Obj("BeginCount", Canvas);
        BeginCount.AddComponent<Text>();
        BeginCount.AddComponent<PhotonView>();
        BeginCount bc = BeginCount.AddComponent<BeginCount>();
        bc.player1 = Player("Player1");
        bc.player2 = Player("Player2");
        bc.matchTimer = Timer;
        EngineHost.AddResource("Player1", bc.player1);
        EngineHost.AddResource("Player2", bc.player2);
        foreach (scrScoreText.Player p in new[] { scrScoreText.Player.Player1, scrScoreText.Player.Player2 })
        {
            GameObject s = B.Obj((p == scrScoreText.Player.Player1 ? "P1" : "P2") + "ScoreCtrl", Canvas);
            s.AddComponent<Text>();
            s.AddComponent<scrScoreText>().player = p;
        }
        B.Obj("PauseFade", Canvas).AddComponent<Image>();
        for (int i = 1; i <= 2; i++)
        {
            GameObject icon = B.Obj("P" + i + "BuffIcon", Canvas);
            icon.AddComponent<GUITexture>();
            icon.AddComponent<BuffIcons>();
        }

        // GameController: buffs and clouds (stage builders set the trap fields), pause, aimers.
        GameController = B.Obj("GameController");
        GameController.AddComponent<PhotonView>();
        if (gameControllerScript)
        {
            GameControllerScript gc = GameController.AddComponent<GameControllerScript>();
            Controller(gc, buffSpawns);
        }
        B.Obj("PauseControl", GameController).AddComponent<PauseControl>();
        GameObject bullet = Bullet("bullet", false), deadly = Bullet("deadlyBullet", true);
        foreach (string aimName in new[] { "player1Aim", "player2Aim" })
        {
            GameObject aim = B.Obj(aimName, GameController);
            aim.AddComponent<AudioSource>();
            aim.AddComponent<PhotonView>();
            Rend(B.Obj("aimSprite", aim, -0.8f, 0), 0.4f, 0.2f);
            scrAim a = aim.AddComponent<scrAim>();
            a.bulletPrefab = bullet;
            a.DeathBulletPrefab = deadly;
            a.bulletSpeed = 750;
            a.a_shoot = Clip("shoot");
        }

        // Container: gibs, trap reset, the effects template Redneck clones; clouds are put under it.
        Container = B.Obj("Container");
        Container.AddComponent<GibSpawner>();
        Container.AddComponent<Hazard>();
        EffectsOn(B.Obj("Effects", Container));

        Switch = B.Obj("Switch");
        Rend(Switch, 0.6f, 0.6f);
        Box(Switch, 0.6f, 0.6f, true);
        Switch.AddComponent<Rigidbody2D>().isKinematic = true;
        Switch.AddComponent<PhotonView>();
        Switch.AddComponent<Animator>();
    }

    // The effect the scripts clone and tell what to show with theStart(kind); the scene keeps one
    // (Container/Effects) as a template too.
    static GameObject EffectsPrefab()
    {
        return Prefabs.Once("Effects", () => EffectsOn(B.Prefab("Effects")));
    }

    static GameObject EffectsOn(GameObject g)
    {
        Rend(g, 1, 1);
        Effects e = g.AddComponent<Effects>();
        e.duration = 0.5f;
        string[] kinds = { "speed1", "speed2", "white", "elec", "lightning", "sparkle", "flash", "wave", "crossHairP1", "crossHairP2" };
        e.effects = new GameObject[kinds.Length];
        for (int i = 0; i < kinds.Length; i++)
        {
            e.effects[i] = Prefabs.Once("effect:" + kinds[i], () =>
            {
                GameObject k = B.Prefab(kinds[i]);
                Rend(k, 1, 1);
                k.AddComponent<Animator>();
                return k;
            });
        }
        return g;
    }

    // The one-shot sound player told what to play with Play(name).
    static GameObject AudioPlayPrefab()
    {
        return Prefabs.Once("audioPlay", () =>
        {
            GameObject g = B.Prefab("audioPlay");
            g.AddComponent<AudioSource>();
            AudioPlay a = g.AddComponent<AudioPlay>();
            a.a_lightning = Clip("lightning");
            a.a_switch = Clip("switch");
            a.a_gib = Clip("gib");
            return g;
        });
    }

    // The GameControllerScript values all stages share: buffs, their spawn points, clouds.
    static void Controller(GameControllerScript gc, Vector2[] buffSpawns)
    {
        buffSpawns = buffSpawns ?? new[] { new Vector2(0, -2.3f), new Vector2(-4.5f, -2.3f), new Vector2(4.5f, -2.3f) };
        string[] buffs = { "BuffSpeed", "BuffPunch", "BuffShot", "BuffImmunity" };
        foreach (string b in buffs)
        {
            GameObject p = B.Prefab(b, "Buff");
            Rend(p, 0.6f, 0.6f);
            Box(p, 0.6f, 0.6f, true);
            B.Set(gc, b, p);
        }
        Transform[] spawns = new Transform[buffSpawns.Length];
        for (int i = 0; i < spawns.Length; i++)
        {
            spawns[i] = B.Obj("BuffSpawn" + (i + 1), gc.gameObject, buffSpawns[i].x, buffSpawns[i].y).transform;
        }
        B.Set(gc, "BuffSpawns", spawns);
        B.Set(gc, "BuffDuration", 8f);
        B.Set(gc, "BuffSpawnDelay", 5f);
        B.Set(gc, "Effects", Effects);
        GameObject cloud = B.Prefab("cloud");
        cloud.AddComponent<SpriteRenderer>();
        cloud.AddComponent<Cloud>().cloudSprite = new[] { Spr(3, 1.5f), Spr(4, 2) };
        B.Set(gc, "cloud", cloud);
    }

    // A player prefab, also the Resources prefab for PhotonNetwork.Instantiate. Offline PlayerMovement
    // hides the player until BeginCount shows it. Online it runs on both copies (its RPCs and its
    // isMine checks are for the remote copy too); the view streams PlayerMovement2's position.
    static GameObject Player(string name)
    {
        GameObject p = B.Prefab(name, "Player", PlayerLayer);
        PhotonView view = p.AddComponent<PhotonView>();
        Rigidbody2D body = p.AddComponent<Rigidbody2D>();
        body.gravityScale = 3;
        body.mass = 1;
        Box(p, 0.8f, 1f, false);
        p.AddComponent<AudioSource>();
        PlayerMovement m = p.AddComponent<PlayerMovement>();
        view.observed = p.AddComponent<PlayerMovement2>();
        m.pName = name;
        m.Effects = Effects;
        m.gibSpawner = GibSpawner;
        m.audioPlay = AudioPlay;
        m.normalMovementSpeed = 7;
        m.JumpForce = 700;
        m.ShotForce = 300;
        m.fireRate = 0.4f;
        m.punchRate = 0.4f;
        m.punchDelay = 0.1f;
        m.hopjumpvalue = 3;
        m.dropDownForce = 1;
        m.groundRadius = 0.35f;
        m.ImmunityDuration = 3;
        m.whatIsGround = 1 << GroundLayer;
        m.a_jump = new[] { Clip("jump1"), Clip("jump2") };
        m.a_punch = Clip("punch");
        m.a_shoothit = Clip("shoothit");
        m.groundCheck = B.Obj("groundCheck", p, 0, -0.45f).transform;
        m.pSprite = B.Obj("sprite", p);
        Rend(m.pSprite, 0.8f, 1).color = name == "Player1" ? new Color(0.4f, 0.6f, 1f, 1f) : new Color(1f, 0.4f, 0.4f, 1f);
        m.pSprite.AddComponent<Animator>();

        // The fist: a trigger in front of the player, closed until a punch opens it. Named after the player
        // it would be found by GameObject.Find("Player1") and reset the victim's stun, so it is "Punch".
        m.punch = B.Obj("Punch", p, 0, 0, name + "Punch", PlayerLayer);
        BoxCollider2D fist = Box(m.punch, 1f, 0.8f, true);
        fist.offset = new Vector2(-0.7f, 0);
        fist.enabled = false;
        m.punch.AddComponent<AudioSource>();
        PunchScript punch = m.punch.AddComponent<PunchScript>();
        punch.Force = 500;
        punch.Duration = 0.15f;
        punch.parent = p;
        punch.PunchEf = Fx("PunchEf", 0.3f, true);
        punch.a_punchhit = Clip("punchhit");
        punch.gibSpawner = GibSpawner;

        m.immun = B.Obj("immunity", p);
        Rend(m.immun, 1.2f, 1.4f);
        m.immun.AddComponent<ImmunityScript>();
        m.uppercut = B.Obj("uppercut", p);
        Rend(m.uppercut, 0.5f, 0.5f);
        m.uppercut.AddComponent<UppercutEffect>();
        m.deathray = B.Obj("deathray", p);
        DeathrayEffectSpawner ray = m.deathray.AddComponent<DeathrayEffectSpawner>();
        ray.effect1 = RayFx("deathrayEf1");
        ray.effect2 = RayFx("deathrayEf2");
        ray.effect3 = RayFx("deathrayEf3");
        m.Confusion = B.Obj("Confusion", p, 0, 0.9f);
        Rend(m.Confusion, 0.5f, 0.3f);
        m.Confusion.SetActive(false);
        return p;
    }

    static GameObject Bullet(string name, bool deadly)
    {
        GameObject b = B.Prefab(name, deadly ? null : "shot");
        Rigidbody2D body = b.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        body.mass = 1;
        b.AddComponent<CircleCollider2D>().isTrigger = true;
        b.GetComponent<CircleCollider2D>().radius = 0.25f;
        Rend(b, 0.5f, 0.5f);
        if (deadly)
        {
            b.AddComponent<Hazard>();
        }
        b.AddComponent<scrDestroyShot>();
        Shot s = b.AddComponent<Shot>();
        s.layer1 = Rend(B.Obj("layer1", b), 0.5f, 0.5f).gameObject;
        s.layer2 = Rend(B.Obj("layer2", b), 0.4f, 0.4f).gameObject;
        s.layer3 = Rend(B.Obj("layer3", b), 0.3f, 0.3f).gameObject;
        s.shotTrace = Fx(name + "Trace", 0.3f, false);
        return b;
    }

    // An effect prefab that removes itself: growing and fading (scrScalesizeUp) or still (scrEfDestroy).
    public static GameObject Fx(string name, float life, bool grow)
    {
        GameObject f = B.Prefab(name);
        Rend(f, 0.5f, 0.5f);
        if (grow)
        {
            scrScalesizeUp s = f.AddComponent<scrScalesizeUp>();
            s.destroyTimer = life;
            s.fadevalue = 0.05f;
        }
        else
        {
            f.AddComponent<scrEfDestroy>().destroyTimer = life;
        }
        return f;
    }

    static GameObject RayFx(string name)
    {
        GameObject f = B.Prefab(name);
        Rend(f, 0.2f, 0.2f);
        f.AddComponent<DeathrayEffects>();
        return f;
    }

    // A debris prefab thrown about by scrGibPhysics.
    public static GameObject Gib(string name)
    {
        GameObject g = B.Prefab(name, "Gib");
        Rend(g, 0.2f, 0.2f);
        g.AddComponent<Rigidbody2D>();
        Box(g, 0.2f, 0.2f, true);
        scrGibPhysics s = g.AddComponent<scrGibPhysics>();
        s.VSpeed = 300;
        s.HSpeed = 200;
        return g;
    }

    // Level geometry. A ground block is solid on the ground layer, tagged Ground, with a thin
    // trigger on top so a knocked-back player landing on it gets control back.
    public static GameObject Ground(string name, float x0, float x1, float top, float height = 1, GameObject parent = null)
    {
        GameObject g = B.Obj(name, parent, (x0 + x1) / 2, top - height / 2, "Ground", GroundLayer);
        Rend(g, x1 - x0, height);
        Box(g, x1 - x0, height, false);
        Box(g, x1 - x0, 0.2f, true).offset = new Vector2(0, height / 2 - 0.05f);
        return g;
    }

    // A bounce wall ("Left Wall" / "Right Wall"): a trigger a stunned player is pushed back from.
    public static GameObject Wall(string name, float x, float y0, float y1)
    {
        GameObject w = B.Obj(name, null, x, (y0 + y1) / 2, "Wall");
        Box(w, 0.5f, y1 - y0, true);
        return w;
    }

    // The trigger players and gibs die or vanish on leaving.
    public static GameObject Area(float x0, float x1, float y0, float y1)
    {
        GameObject a = B.Obj("StageArea", null, (x0 + x1) / 2, (y0 + y1) / 2);
        Box(a, x1 - x0, y1 - y0, true);
        a.AddComponent<Rigidbody2D>().isKinematic = true;
        a.AddComponent<StageArea>();
        return a;
    }

    // A named trigger zone that kills by Hazard (deathzones), optionally inactive. Untagged: Hazard's
    // destroyTraps removes every object tagged Trap, so only spawned trap roots carry that tag.
    public static GameObject Zone(string name, GameObject parent, float x, float y, float w, float h, bool active = true)
    {
        GameObject z = B.Obj(name, parent, x, y);
        Rend(z, w, h);
        Box(z, w, h, true);
        z.AddComponent<Hazard>();
        z.SetActive(active);
        return z;
    }

    // Empty marker objects (spawn points), returned as transforms.
    public static Transform[] Spawns(string prefix, GameObject parent, params float[] xy)
    {
        Transform[] t = new Transform[xy.Length / 2];
        for (int i = 0; i < t.Length; i++)
        {
            t[i] = B.Obj(prefix + (i + 1), parent, xy[2 * i], xy[2 * i + 1]).transform;
        }
        return t;
    }

    public static SpriteRenderer Rend(GameObject g, float w, float h)
    {
        SpriteRenderer r = g.AddComponent<SpriteRenderer>();
        r.sprite = Spr(w, h, g.name);
        return r;
    }

    public static BoxCollider2D Box(GameObject g, float w, float h, bool trigger)
    {
        BoxCollider2D b = g.AddComponent<BoxCollider2D>();
        b.size = new Vector2(w, h);
        b.isTrigger = trigger;
        return b;
    }

    // Blank placeholder art of a size in world units.
    public static Sprite Spr(float w, float h, string name = "blank")
    {
        Sprite s = Sprite.Create(new Texture2D((int)(w * 100), (int)(h * 100)), new Rect(0, 0, w * 100, h * 100), new Vector2(0.5f, 0.5f), 100);
        s.name = name;
        return s;
    }

    public static AudioClip Clip(string name)
    {
        return Prefabs.Clip(name);
    }
}

