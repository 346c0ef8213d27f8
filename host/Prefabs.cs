// Stand-in for the prefab files and the placeholder art shared by the menu and stage scenes. Each prefab is built once per
// registration of the scenes (Scenes.RegisterAll clears the cache after an engine reset).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Prefabs
{
    static readonly Dictionary<string, UnityEngine.Object> cache = new Dictionary<string, UnityEngine.Object>();

    public static void Clear()
    {
        cache.Clear();
    }

    // Builds an asset once and hands out the same one afterwards.
    public static T Once<T>(string key, Func<T> make) where T : UnityEngine.Object
    {
        if (!cache.TryGetValue(key, out UnityEngine.Object o) || o == null)
        {
            cache[key] = o = make();
        }
        return (T)o;
    }

    // Blank placeholder art: a 1x1 unit sprite and a one second clip that carry only their names.
    public static Sprite Sprite(string name) => Once("sprite:" + name, () =>
    {
        Sprite s = UnityEngine.Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    });

    public static AudioClip Clip(string name) => Once("clip:" + name, () => AudioClip.Create(name, 44100, 1, 44100, false));

    // Kept for the whole game after the title scene instantiates it: the analytics counters.
    public static GameObject VariableManager() => Once("VariableManager", () =>
    {
        GameObject g = Build.Prefab("VariableManager");
        g.AddComponent<AnalyticsHandler>();
        return g;
    });

    // Debris flung by scrGibPhysics; the name tells its kind (blood and dust stay and fade).
    public static GameObject Gib(string name) => Once("gib:" + name, () =>
    {
        GameObject g = Build.Prefab(name);
        g.AddComponent<SpriteRenderer>().sprite = Sprite(name);
        g.AddComponent<Rigidbody2D>();
        scrGibPhysics p = g.AddComponent<scrGibPhysics>();
        p.VSpeed = 300;
        p.HSpeed = 200;
        return g;
    });

    // The spawner that bursts into gibs on the message it gets (Rocks, Sparks, Blood, ...).
    public static GameObject GibSpawner() => Once("gibSpawner", () =>
    {
        GameObject g = Build.Prefab("gibSpawner");
        GibSpawner s = g.AddComponent<GibSpawner>();
        Func<string, GameObject[]> set = names => Array.ConvertAll(names.Split(' '), Gib);
        s.rocks = set("rock1 rock2 rock3");
        s.dust = Gib("dust");
        s.blood = Gib("blood");
        s.spark = Gib("spark");
        s.drop = Gib("drop");
        s.player1Gibs = set("p1head p1body p1arm p1leg");
        s.player2Gibs = set("p2head p2body p2arm p2leg");
        s.speedGibs = set("speedgib1 speedgib2");
        s.punchGibs = set("punchgib1 punchgib2");
        s.rayGibs = set("raygib1 raygib2");
        s.invGibs = set("invgib1 invgib2");
        s.barrelGibs = set("barrel1 barrel2 barrel3");
        return g;
    });

    // Joins or opens an online room when a stage loads online; kept across scenes.
    public static GameObject NetworkManager() => Once("NetworkManager", () =>
    {
        GameObject g = Build.Prefab("NetworkManager");
        g.AddComponent<PhotonView>().viewID = 999;
        g.AddComponent<NetworkManager>();
        return g;
    });
}
