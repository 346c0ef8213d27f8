using UnityEngine;

public class GibSpawner : MonoBehaviour
{
    //Debris prefabs, each with scrGibPhysics
    public GameObject[] rocks;
    public GameObject dust;
    public GameObject blood;
    public GameObject spark;
    public GameObject drop;
    public GameObject[] player1Gibs;
    public GameObject[] player2Gibs;
    public GameObject[] speedGibs;
    public GameObject[] punchGibs;
    public GameObject[] rayGibs;
    public GameObject[] invGibs;
    public GameObject[] barrelGibs;
    public int amount = 10; //How many dust, blood, spark or drop pieces one burst makes

    //Menu buttons and title buttons crumbling
    void Rocks()
    {
        Spawn(rocks);
        Spawn(dust, "dust", amount);
        Remove();
    }

    //Acid death
    void Blood()
    {
        Spawn(blood, "blood", amount * 2);
        Remove();
    }

    //Electric deaths, elevators and lamps
    void Sparks()
    {
        Spawn(spark, "spark", amount);
        Remove();
    }

    //A player bursting into pieces
    void InstantiateGib(string player)
    {
        if (player == "Player1")
        {
            Spawn(player1Gibs);
        }
        else
        {
            Spawn(player2Gibs);
        }
        Spawn(blood, "blood", amount);
        Remove();
    }

    //A buff picked up
    void BuffGibs(string buff)
    {
        switch (buff)
        {
            case "speed":
                Spawn(speedGibs);
                break;
            case "punch":
                Spawn(punchGibs);
                break;
            case "ray":
                Spawn(rayGibs);
                break;
            case "inv":
                Spawn(invGibs);
                break;
        }
        Remove();
    }

    //A punch landing
    void Drops()
    {
        Spawn(drop, "drop", amount / 2);
        Remove();
    }

    //A buffed punch landing
    void DropsBuff()
    {
        Spawn(drop, "drop", amount);
        Remove();
    }

    //A caltrop barrel breaking on the ground
    void Barrel()
    {
        Spawn(barrelGibs);
        Spawn(dust, "dust", amount);
        Remove();
    }

    private void Spawn(GameObject[] gibs)
    {
        for (int i = 0; i < gibs.Length; i++)
        {
            Instantiate(gibs[i], transform.position, Quaternion.identity);
        }
    }

    // scrGibPhysics tells blood, dust and sparks apart by these names.
    private void Spawn(GameObject gib, string gibName, int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject g = Instantiate(gib, transform.position, Quaternion.identity) as GameObject;
            g.name = gibName;
        }
    }

    // Only the spawned copies remove themselves; the one on Container stays.
    private void Remove()
    {
        if (name.EndsWith("(Clone)"))
        {
            Destroy(gameObject);
        }
    }
}
