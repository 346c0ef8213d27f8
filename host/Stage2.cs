// Stand-in for the scene file of the second stage, "stage2": a station floor with elevators at both ends, lamps, snipers,
// a missile drone and trains crossing the floor; punching the switch (SwitchScript2) sets them off.
using UnityEngine;
using B = Build;

public static class Stage2
{
    public static void Build()
    {
        StageCommon.Build("stage2", true, new[] { new Vector2(-5, -2.3f), new Vector2(5, -2.3f), new Vector2(0, 4.1f) });
        float[,] ground = { { -12, 12, -2.8f }, { -7, -3, 1 }, { 3, 7, 1 }, { -2, 2, 3.6f } };
        for (int i = 0; i < ground.GetLength(0); i++)
        {
            StageCommon.Ground("Ground", ground[i, 0], ground[i, 1], ground[i, 2]);
        }
        StageCommon.Wall("Left Wall", -14.5f, -2.8f, 10);
        StageCommon.Wall("Right Wall", 14.5f, -2.8f, 10);
        StageCommon.Area(-17, 17, -10, 12);
        GameObject gcObj = StageCommon.GameController;

        // Elevators beyond the floor's ends ride between the floor and the top; angry ones
        // (TrapActivate) move fast with their top live (ElevatorDeathzone).
        foreach (float side in new[] { -1f, 1f })
        {
            GameObject e = StageCommon.Ground(side < 0 ? "ElevatorL" : "ElevatorR", 13 * side - 1, 13 * side + 1, -2.8f, 0.4f);
            StageCommon.Box(e, 2, 0.6f, true).offset = new Vector2(0, 0.4f);
            Elevator el = e.AddComponent<Elevator>();
            el.Target = B.Obj(e.name + "Target", null, 13 * side, 5);
            el.Deathzone = StageCommon.Zone("ElevatorDeathzone", e, 0, 0.45f, 2, 0.5f);
            el.countdown = StageCommon.BeginCount;
            el.gibSpawner = StageCommon.GibSpawner;
        }

        // The drone flies over; two missiles hit two of five marks on the floor, each lighting its deathzone.
        DroneTrap drone = gcObj.AddComponent<DroneTrap>();
        string[] zones = { "DeathZone2", "DeathZone3", "DeathZone4", "DeathZone9", "DeathZone10" };
        GameObject[] dz = new GameObject[5];
        GameObject large = Dust<LargeDust>("largeDust"), dust = Dust<Dust>("dust");
        for (int i = 0; i < 5; i++)
        {
            GameObject target = B.Obj("MissileTarget" + (i + 1), null, -8 + 4 * i, -2.3f);
            StageCommon.Box(target, 0.6f, 0.6f, true);
            DroneExplosion x = target.AddComponent<DroneExplosion>();
            x.Dust = dust;
            x.LargeDust = large;
            x.Deathzone = dz[i] = StageCommon.Zone(zones[i], target, 0, 0.2f, 2.4f, 1.6f);
            dz[i].AddComponent<DeathzoneDeactivator>().deactivateTime = 0.5f;
        }
        drone.Deathzone2 = dz[0]; drone.Deathzone3 = dz[1]; drone.Deathzone4 = dz[2]; drone.Deathzone9 = dz[3]; drone.Deathzone10 = dz[4];
        drone.missileSpawn1 = B.Obj("MissileSpawn1", null, -14, 9);
        drone.missileSpawn2 = B.Obj("MissileSpawn2", null, 14, 9);
        drone.missile1 = Missile("missile1");
        drone.missile2 = Missile("missile2");
        drone.droneSpawn = B.Obj("DroneSpawn", null, 16, 9);
        drone.drone = B.Prefab("drone");
        StageCommon.Rend(drone.drone, 2, 0.8f);
        drone.drone.AddComponent<DroneFly>();

        // Snipers on the upper corners.
        Redneck r = gcObj.AddComponent<Redneck>();
        r.redneck1 = B.Obj("Redneck1", null, -14, 7);
        r.redneck2 = B.Obj("Redneck2", null, 14, 7);
        StageCommon.Rend(r.redneck1, 1, 1);
        StageCommon.Rend(r.redneck2, 1, 1);
        r.lengthOfLineRenderer = 2;
        r.raycastMask = 1 << StageCommon.GroundLayer;
        r.playerMask = 1 << StageCommon.PlayerLayer;
        r.linerendererMaterial = new Material();

        // Lamps: light cones standing on the floor, 1/6/8 and 5/7 in turn.
        LampTrap lamps = gcObj.AddComponent<LampTrap>();
        lamps.gibSpawner = StageCommon.GibSpawner;
        float[] lampX = { -9, -5.5f, 0, 5.5f, 9 };
        string[] lampNames = { "Deathzone1", "Deathzone5", "Deathzone6", "Deathzone7", "Deathzone8" };
        GameObject[] lz = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            lz[i] = StageCommon.Zone(lampNames[i], null, lampX[i], 0, 1.6f, 5.6f);
        }
        lamps.Deathzone1 = lz[0]; lamps.Deathzone5 = lz[1]; lamps.Deathzone6 = lz[2]; lamps.Deathzone7 = lz[3]; lamps.Deathzone8 = lz[4];

        // Trains come from far off on either side along the floor; the end zones are live while one passes.
        GameObject ts = B.Obj("TrainSpawner");
        ts.AddComponent<PhotonView>();
        TrainSpawner spawner = ts.AddComponent<TrainSpawner>();
        spawner.train = Train();
        spawner.leftSpawn = B.Obj("TrainSpawnL", ts, -45, -2.05f);
        spawner.rightSpawn = B.Obj("TrainSpawnR", ts, 45, -2.05f);
        spawner.leftHazard = StageCommon.Zone("TrainHazardL", ts, -11.5f, -1.8f, 1.6f, 2);
        spawner.rightHazard = StageCommon.Zone("TrainHazardR", ts, 11.5f, -1.8f, 1.6f, 2);
        spawner.signalLightL = B.Obj("SignalLightL", ts, -12, 1);
        spawner.signalLightR = B.Obj("SignalLightR", ts, 12, 1);
        StageCommon.Rend(spawner.signalLightL, 0.4f, 1);
        StageCommon.Rend(spawner.signalLightR, 0.4f, 1);
        spawner.signalLightOFF = StageCommon.Spr(0.4f, 1, "signalOff");
        spawner.signalLightYellow = StageCommon.Spr(0.4f, 1, "signalYellow");
        spawner.signalLightRed = StageCommon.Spr(0.4f, 1, "signalRed");
        spawner.spawnRate = 20;

        SwitchScript2 sw = StageCommon.Switch.AddComponent<SwitchScript2>();
        sw.SwitchEf = StageCommon.SwitchEf;
        sw.SwitchGibs = StageCommon.SwitchGibs;
        sw.Effects = StageCommon.Effects;
        sw.audioPlay = StageCommon.AudioPlay;
        sw.trapspawntimer = 1;
        Transform[] at = StageCommon.Spawns("switchspawn", null, -5, 1.5f, 5, 1.5f, 5, -2.3f, -5, -2.3f, 0, 4.1f);
        sw.switchspawn1 = at[0]; sw.switchspawn2 = at[1]; sw.switchspawn3 = at[2]; sw.switchspawn4 = at[3]; sw.switchspawn5 = at[4];
    }

    static GameObject Dust<T>(string name) where T : Component
    {
        GameObject d = B.Prefab(name);
        StageCommon.Rend(d, 0.5f, 0.5f);
        d.AddComponent<T>();
        return d;
    }

    static GameObject Missile(string name)
    {
        GameObject m = B.Prefab(name, "Missile");
        StageCommon.Rend(m, 0.8f, 0.3f);
        StageCommon.Box(m, 0.4f, 0.3f, true);
        m.AddComponent<Rigidbody2D>().gravityScale = 0;
        m.AddComponent<DroneMissile>().speed = 12;
        return m;
    }

    // trap_Train: the moving "Train" child (Train) carries its deathzones (front and back, both over
    // the whole body) and a roof to ride on (Train_interaction).
    static GameObject Train()
    {
        GameObject root = B.Prefab("trap_Train");
        GameObject t = B.Obj("Train", root);
        StageCommon.Rend(t, 6, 1.5f);
        Train train = t.AddComponent<Train>();
        train.trainSpeed = 15;
        train.frontZone = StageCommon.Zone("Train_Deathzone", t, 0, -0.1f, 6, 1.2f);
        train.backZone = StageCommon.Zone("Train_Deathzone", t, 0, -0.1f, 6, 1.2f);
        GameObject roof = B.Obj("Train_interaction", t, 0, 0.75f, "Ground", StageCommon.GroundLayer);
        StageCommon.Box(roof, 6, 0.1f, false).offset = new Vector2(0, -0.05f);
        StageCommon.Box(roof, 6, 0.4f, true).offset = new Vector2(0, 0.2f);
        roof.AddComponent<Train_interaction>();
        return root;
    }
}
