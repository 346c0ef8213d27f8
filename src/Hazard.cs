using UnityEngine;

public class Hazard : MonoBehaviour
{
    // A player touching a trap dies by the trap's name; a player's own deadly shot spares them.
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && name != other.name + "_DeadlyShot")
        {
            PlayerMovement mov = other.GetComponent<PlayerMovement>();

            if (mov && !mov.Immunity && !mov.dead)
            {
                mov.send = true;
                mov.die(name);
                mov.SetImmunityTimer();
            }
        }
    }

    // Called on every death: switches off the traps the switch has started, frees its trap spawns
    // and removes the spawned traps tagged Trap. Traps a stage doesn't have are skipped.
    public void destroyTraps()
    {
        foreach (SwitchScript s in FindObjectsOfType<SwitchScript>())
        {
            s.FreeSpawns();
        }
        foreach (SwitchScript2 s in FindObjectsOfType<SwitchScript2>())
        {
            s.FreeSpawns();
        }
        foreach (SwitchScript3 s in FindObjectsOfType<SwitchScript3>())
        {
            s.FreeSpawns();
        }
        foreach (SwitchScript4 s in FindObjectsOfType<SwitchScript4>())
        {
            s.FreeSpawns();
        }

        //Stage 1
        foreach (SahaAnsaScript saw in FindObjectsOfType<SahaAnsaScript>())
        {
            saw.Deactivate();
        }
        foreach (Acid acid in FindObjectsOfType<Acid>())
        {
            acid.Deactivate();
        }

        //Stage 2
        GameObject g = GameObject.Find("ElevatorR");
        if (g)
        {
            g.GetComponent<Elevator>().TrapDeactivate();
        }
        g = GameObject.Find("ElevatorL");
        if (g)
        {
            g.GetComponent<Elevator>().TrapDeactivate();
        }
        GameObject gc = GameObject.Find("GameController");
        if (gc.GetComponent<DroneTrap>())
        {
            gc.GetComponent<DroneTrap>().Deactivate();
        }
        if (gc.GetComponent<Redneck>())
        {
            gc.GetComponent<Redneck>().SetActive(false);
        }
        if (gc.GetComponent<LampTrap>())
        {
            gc.GetComponent<LampTrap>().Activate(false);
        }

        //Stage 3
        g = GameObject.Find("CraneBase");
        if (g)
        {
            g.GetComponent<Crane>().Activate(false);
        }
        g = GameObject.Find("Robot");
        if (g)
        {
            g.GetComponent<Stage3Robot>().ActivateBeam(false);
        }

        foreach (GameObject trap in GameObject.FindGameObjectsWithTag("Trap"))
        {
            Destroy(trap);
        }
    }
}
