/*
 * Runs a punchable switch with the same hit logic as SwitchScript: each punch may start one
 * inactive trap and moves the switch to a different one of five positions. The authority picks
 * both, and the punching player gains one point. Here the traps are components found by name: two
 * elevators, a drone trap, a Redneck component and a lamp trap. Each is activated through an RPC
 * online or directly offline. Flags in spawns keep a trap from repeating until FreeSpawns.
 */
using UnityEngine;

public class SwitchScript2 : Photon.MonoBehaviour
{
    public GameObject SwitchEf;

    public Transform trap3Spawn;

    public GameObject[] trap4Spawnlocations;
    public Transform trap5Spawn;
    //These are positions for the move around switch.
    public Transform switchspawn1;
    public Transform switchspawn2;
    public Transform switchspawn3;
    public Transform switchspawn4;
    public Transform switchspawn5;

    public GameObject trap3;
    public GameObject trap4;
    public GameObject trap5;
    private int switchposluku; //Random nr for the positions of the switch, 1 to switchspawns.length
    private bool[] spawns = new bool[5]; //TrapSpawns, trapx = spawns[x]
    private bool[] switchspawns = new bool[6]; //Switchspawns
    public float trapspawntimer; //Timer for activating trap.
    public GameObject[] SwitchGibs; //Gibs for punch effect.
    private GameControllerScript gc;
    private ScreenShake ss;
    public GameObject Effects;
    private GameObject ef;
    public GameObject audioPlay;
    private GameObject a;

    // Use this for initialization
    void Start()
    {
        // Trap targets are not cached; each Spawn RPC looks its objects up by name when it runs.
        gc = GameObject.Find("GameController").GetComponent<GameControllerScript>();
        ss = Camera.main.GetComponent<ScreenShake>();
        for (int i = 0; i < spawns.Length; i++)
        {
            spawns[i] = false;
        }
        for (int i = 0; i < switchspawns.Length; i++)
        {
            switchspawns[i] = false;
        }
        // Starts at position 3 and marks it occupied so the first move goes elsewhere.
        transform.position = switchspawn3.position;
        switchspawns[3] = true;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player1Punch" || other.gameObject.tag == "Player2Punch")
        {
            Instantiate(SwitchEf, gameObject.transform.position, gameObject.transform.localRotation);
            // Only offline play or the master client rolls a trap; other clients wait for RPCs.
            if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
            {
                int i = 0;
                bool made = false;
                // At most six draws from 1..4, each skipping traps already flagged; if every draw
                // hits an active trap, none starts this punch.
                while (i <= spawns.Length)
                {

                    int result = UnityEngine.Random.Range(1, spawns.Length);
                    switch (result)
                    {


                        case 1:
                            if (spawns[result])
                            {
                                break;
                            }
                            Spawn1();
                            made = true;
                            break;
                        case 2:
                            if (spawns[result])
                            {
                                break;
                            }
                            Spawn2();
                            made = true;
                            break;
                        case 3:
                            if (spawns[result])
                            {
                                break;
                            }
                            made = true;
                            Spawn3();
                            break;
                        case 4:
                            if (spawns[result])
                            {
                                break;
                            }
                            made = true;
                            Spawn4();
                            break;

                        default:

                            Debug.Log("nyt jokin kusee spawneissa");

                            break;

                    }
                    if (made)
                    {
                        break;
                    }
                    i++;
                }
            }

            bool success = false;
            while (!success)
            {
                if (spawns[2]) // if bee timer has been reached, dont spawn switch just above it.
                {
                    // Range(1, 4) gives positions 1..3 while trap 2 is flagged; otherwise 1..5.
                    switchposluku = UnityEngine.Random.Range(1, switchspawns.Length - 2);
                }
                else
                {
                    switchposluku = UnityEngine.Random.Range(1, switchspawns.Length);
                }
                // Current position drawn, so the loop retries.
                if (switchspawns[switchposluku])
                {
                }
                else
                {
                    int player;
                    if (other.gameObject.tag == "Player1Punch") // Player 1 punch (blue)
                    {
                        player = 1;
                    }
                    else // Player2 punch(red)
                    {
                        player = 2;
                    }

                    // Every case sets success, so non-master clients leave the loop without moving
                    // the switch.
                    switch (switchposluku)
                    {

                        case 1:
                            if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
                            {
                                moveSwitch(switchposluku, player);
                            }
                            success = true;
                            break;

                        case 2:
                            if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
                            {
                                moveSwitch(switchposluku, player);
                            }
                            success = true;
                            break;

                        case 3:
                            if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
                            {
                                moveSwitch(switchposluku, player);
                            }
                            success = true;
                            break;

                        case 4:
                            if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
                            {
                                moveSwitch(switchposluku, player);
                            }
                            success = true;
                            break;

                        case 5:

                            if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
                            {
                                moveSwitch(switchposluku, player);
                            }
                            success = true;
                            break;

                        default:

                            Debug.Log("nyt jokin kusee switchin siirtymisessä");

                            break;
                    }

                    // Offline this marks the new spot; online the move arrives later by RPC, so it
                    // marks the old one.
                    Instantiate(SwitchEf, gameObject.transform.position, gameObject.transform.localRotation);

                }
            }

        }
    }



    private GameObject SpawnTrap(GameObject trap, Transform spawn)
    {
        return Instantiate(trap, spawn.position, spawn.rotation) as GameObject;
    }

    private void moveSwitch(int i, int player)
    {
        // Online master sends to all clients through the server; offline it applies the move
        // locally.
        if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)
        {
            photonView.RPC("moveSwitchRPC", PhotonTargets.AllViaServer, i, player);
        }
        else
        {
            moveSwitchRPC(i, player);
        }
    }

    [RPC]
    private void moveSwitchRPC(int i, int player)
    {
        // Effects play before the move, at the old position.
        Gibs();
        ss.Shake();
        for (int g = 0; g < switchspawns.Length; g++) // set all spawns to false
        {
            switchspawns[g] = false;
        }
        // Exactly one position flag stays true, so the next punch cannot redraw this spot.
        switchspawns[i] = true;
        switch (i)
        {

            case 1:
                transform.position = switchspawn1.position;
                break;
            case 2:
                transform.position = switchspawn2.position;
                break;
            case 3:
                transform.position = switchspawn3.position;
                break;
            case 4:
                transform.position = switchspawn4.position;
                break;
            case 5:
                transform.position = switchspawn5.position;
                break;
            default:
                Debug.Log("hurpdurp");
                break;
        }

        // Adds points to the player who punched the switch.
        if (player == 1)
        {
            // Fixed one point per punch, with no stored bonus.
            scrScore.AddPlayer1Score(1);
        }

        if (player == 2)
        {
            scrScore.AddPlayer2Score(1);
        }
    }

    public void FreeSpawns()
    {
        // Clears only the trap flags; no GameController state is touched here.
        for (int i = 0; i < spawns.Length; i++)
        {
            spawns[i] = false;
        }
    }
    void Gibs()
    {
        // One audio object per punch gets Play("switch"); gibs spawn one per SwitchGibs entry.
        a = Instantiate(audioPlay, transform.position, Quaternion.identity) as GameObject;
        a.SendMessage("Play", "switch");

        for (int i = 0; i < SwitchGibs.Length; i++)
        {
            Instantiate(SwitchGibs[i], transform.position, Quaternion.identity);
        }
    }

    private void Spawn1()
    {
        // The fallback runs only offline, so an online non-master call does nothing locally; the
        // flag is set either way.
        if (!PhotonNetwork.offlineMode && !spawns[1] && PhotonNetwork.isMasterClient)
        {
            photonView.RPC("Spawn1RPC", PhotonTargets.AllViaServer);
        }
        else if (PhotonNetwork.offlineMode)
        {
            Spawn1RPC();
        }

        spawns[1] = true;
    }

    [RPC]
    private void Spawn1RPC()
    {
        // Both ElevatorR and ElevatorL must exist by exact name on each client running this RPC.
        GameObject.Find("ElevatorR").GetComponent<Elevator>().TrapActivate();
        GameObject.Find("ElevatorL").GetComponent<Elevator>().TrapActivate();
    }

    private void Spawn2()
    {
        if (!PhotonNetwork.offlineMode && !spawns[2] && PhotonNetwork.isMasterClient)
        {
            photonView.RPC("Spawn2RPC", PhotonTargets.AllViaServer);
        }
        else if (PhotonNetwork.offlineMode)
        {
            Spawn2RPC();
        }

        spawns[2] = true;
    }

    [RPC]
    private void Spawn2RPC()
    {
        // The drone trap is a DroneTrap component on the GameController object.
        GameObject.Find("GameController").GetComponent<DroneTrap>().Activate();
    }

    private void Spawn3()
    {
        if (!PhotonNetwork.offlineMode && !spawns[3] && PhotonNetwork.isMasterClient)
        {
            photonView.RPC("Spawn3RPC", PhotonTargets.AllViaServer);
        }
        else if (PhotonNetwork.offlineMode)
        {
            Spawn3RPC();
        }

        spawns[3] = true;
    }

    [RPC]
    private void Spawn3RPC()
    {
        // SetActive here is the Redneck component's own method, not GameObject.SetActive.
        GameObject.Find("GameController").GetComponent<Redneck>().SetActive(true);
    }

    private void Spawn4()
    {
        if (!PhotonNetwork.offlineMode && !spawns[4] && PhotonNetwork.isMasterClient)
        {
            photonView.RPC("Spawn4RPC", PhotonTargets.AllViaServer);
        }
        else if (PhotonNetwork.offlineMode)
        {
            Spawn4RPC();
        }

        spawns[4] = true;
    }

    [RPC]
    private void Spawn4RPC()
    {
        // The lamp trap is switched on through the LampTrap component on the GameController.
        GameObject.Find("GameController").GetComponent<LampTrap>().Activate(true);
    }
}
