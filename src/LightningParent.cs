/*
 * Grows a branching bolt one block every 0.015 seconds. The main chain extends from the last
 * block's tip, branches sometimes split off sideways, and every branch grows by one block on each
 * tick.
 */
using UnityEngine;

public class LightningParent : MonoBehaviour {
    public GameObject Lightning;
    private int count;
    private GameObject l;
    private GameObject b;
    private float rot;
    private float t;
    private float rand;
    private float spawnChance = 0.5f;
    private float rotationRange = 25;
    private int branchCount;
    private GameObject[] branches;
    private float speed = 0.015f;
    private int[] countB;

    void Start() {
        l = this.gameObject;
        // The returned block is not kept, so the first Update extends from this object's own tip.
        SpawnBlock(this.transform.position, l);
    }

    void Update() {
        if (Time.time > t) {
            l = SpawnBlock(l.transform.Find("tip").position, l);

            // The threshold rises with count, which also counts branch blocks, so branches get
            // rarer as the bolt grows: 0.5, then 0.75 above 5, 0.8 above 10 and 0.9 above 20.
            if (Random.Range(0f, 1f) > spawnChance) {
                System.Array.Resize(ref branches, branchCount + 1);
                // GetComponentInChildren also returns the object's own Transform, so the branch
                // starts at the new block's position.
                branches[branchCount] = SpawnBlock(l.GetComponentInChildren<Transform>().position, l);
                branches[branchCount].name = "Branch_" + branchCount;
                System.Array.Resize(ref countB, branchCount + 1);
                // For example, a branch with a random turn of 10 gets -80 more and ends at -70,
                // while one with -10 gets 100 more and ends at 90.
                if (rot > 0)
                    branches[branchCount].transform.Rotate(0,0, -90 + rot);
                else
                    branches[branchCount].transform.Rotate(0,0, 90 - rot);
                branchCount++;
            }

            for (int i = 0; i < branchCount; i++) {
                if (countB[i] > 0) {
                    // Later blocks are found under the branch by their numbered name, and each
                    // takes the rotation of the block spawned last in this loop.
                    b = SpawnBlock(branches[i].transform.Find("Lightning_" + countB[i]).Find("tip").position, b);
                } else {
                    b = SpawnBlock(branches[i].transform.Find("tip").position, branches[i]);
                }
                b.transform.parent = branches[i].transform;
                countB[i]++;
                b.name = "Lightning_" + countB[i];
            }
        }

        if (count > 20)
            spawnChance = 0.9f;
        else if (count > 10)
            spawnChance = 0.8f;
        else if (count > 5)
            spawnChance = 0.75f;
    }

    GameObject SpawnBlock(Vector3 pos, GameObject a) {
        a = Instantiate(Lightning, pos, a.transform.rotation) as GameObject;
        a.transform.parent = transform;
        a.name = "Lightning_" + count;
        rot = Random.Range(-rotationRange, rotationRange);
        a.transform.Rotate(0, 0, rot);
        t = Time.time + speed;
        count++;
        return a;
    }
}
