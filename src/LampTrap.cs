/*
 * Runs a two-group lamp trap. While Activate has switched it on, every five seconds it sparks one
 * group of lamps and, one second later, turns on that group's death zones for four seconds. The
 * groups alternate between zones 1, 6, 8 and zones 5, 7. Update starts the Active coroutine on a
 * timer, and Invoke calls the Deactivate methods by name to switch zones off.
 */
using UnityEngine;
using System.Collections;

public class LampTrap : MonoBehaviour {

    public GameObject Deathzone1;
    public GameObject Deathzone5;
    public GameObject Deathzone6;
    public GameObject Deathzone7;
    public GameObject Deathzone8;
    private bool active;
    private float timer;
    private bool switcher;
    public GameObject gibSpawner;
    private GameObject g;
    /// <summary>
    /// Spark positions are read once in Start, so moving a death zone afterwards does not move its
    /// sparks.
    /// </summary>
    private Vector2[] lamps1;
    private Vector2[] lamps2;

    void Start() {
        Deathzone1.SetActive(false);
        Deathzone5.SetActive(false);
        Deathzone6.SetActive(false);
        Deathzone7.SetActive(false);
        Deathzone8.SetActive(false);
        lamps1 = new Vector2[2];
        lamps1[0] = Deathzone5.transform.position;
        lamps1[1] = Deathzone7.transform.position;
        lamps2 = new Vector2[3];
        lamps2[0] = Deathzone1.transform.position;
        lamps2[1] = Deathzone6.transform.position;
        lamps2[2] = Deathzone8.transform.position;
        active = false;
        // Starting the timer at the current time lets the first cycle begin on the first frame the
        // trap is active.
        timer = Time.time;
        switcher = true;
    }

    void Update() {
        if (active && timer <= Time.time) {
            timer = Time.time + 5f;
            StartCoroutine(Active());
        }
    }

    IEnumerator Active() {
        if (switcher) {
            Sparks(lamps2);
            // Zones go live at t+1 and off at t+5, and the next cycle at t+5 sparks the other
            // group, so the two groups never overlap.
            yield return new WaitForSeconds(1);
            Deathzone1.SetActive(true);
            Deathzone6.SetActive(true);
            Deathzone8.SetActive(true);
            Invoke("Deactivate1", 4);
            Invoke("Deactivate6", 4);
            Invoke("Deactivate8", 4);
            switcher = false;
        } else if (!switcher) {
            Sparks(lamps1);
            yield return new WaitForSeconds(1);
            Deathzone5.SetActive(true);
            Deathzone7.SetActive(true);
            Invoke("Deactivate5", 4);
            Invoke("Deactivate7", 4);
            switcher = true;
        }
    }

    void Sparks(Vector2[] lamps) {
        for (int i = 0; i < lamps.Length; i++) {
            g = Instantiate(gibSpawner, lamps[i], Quaternion.identity) as GameObject;
            g.SendMessage("Sparks");
        }
    }

    public void Deactivate1() {
        Deathzone1.SetActive(false);
    }

    public void Deactivate5() {
        Deathzone5.SetActive(false);
    }

    public void Deactivate6() {
        Deathzone6.SetActive(false);
    }

    public void Deactivate7() {
        Deathzone7.SetActive(false);
    }

    public void Deactivate8() {
        Deathzone8.SetActive(false);
    }

    public void Activate(bool value) {
        active = value;
        // Resetting switcher makes each activation start with zones 1, 6 and 8.
        switcher = true;
    }
}
