/*
 * Builds a lightning bolt from chained sprite segments. Inside the play area, each segment turns
 * by a shared precomputed angle, spawns the next segment at its tip and may start a side branch,
 * then lights up, enables its collider and disappears. The angles live in static arrays that
 * theStart fills on the master client or offline, and the sendLightning RPC copies them to the
 * other clients. The static count tracks which main segment comes next, and resetCount rewinds it
 * for the next bolt.
 */
using UnityEngine;

public class Lightning : Photon.MonoBehaviour {

    public GameObject Effects;
    public Transform tip;
    public GameObject salama;
    public float range;
    public Sprite[] midSprite;
    public Sprite[] endSprite;
    public Sprite[] startSprite;
    private int rand;
    private GameObject l;
    private GameObject s;
    private GameObject a;
    private GameObject ef;
    private SpriteRenderer rend;
    private Color col;
    public Color normalCol;
    public Color fadeCol;
    /// <summary>
    /// This flag is shared by all segments, so the thunder sound plays once per bolt until
    /// resetCount clears it.
    /// </summary>
    private static bool activated = false;
    private float speed = 0.015f;
    private float duration = 0.4f;
    private float delay = 0.8f;
    private float spawnChance = 0.9f;
    private ScreenShake ss;
    /// <summary>
    /// Random.Range excludes this upper bound, so a branch gets 1 to 7 segments.
    /// </summary>
    private int branchLength = 8;
    private int s_count;
    [HideInInspector]
    public Lightning s_scr;
    public GameObject audioPlay;
    private GameObject c;

    void spawnNext() {
        // The first main segment spawns a copy at its own position as the bolt's origin, and later
        // ones continue from their tip.
        if (count == 0 && this.name != "Lightning_s") {
            l = Instantiate(salama, this.transform.position, this.transform.rotation) as GameObject;
            count++;
        } else {
            if (this.name != "Lightning_s") {
                rand = Random.Range(0, 2);
                rend.sprite = midSprite[rand];
                l = Instantiate(salama, tip.position, this.transform.rotation) as GameObject;
                count++;
            }
            // Every path through this loop either sets success or breaks, so it spawns at most one
            // branch segment per call. For a main segment it reads the branch data of the index
            // just incremented.
            bool success = false;
            while (!success) {
                if(count < smallLightningRots.Length) {
                    if (s_count < smallLightningRots[count].Length) {
                        rand = Random.Range(0, 2);
                        rend.sprite = midSprite[rand];
                        s = Instantiate(salama, tip.position, this.transform.rotation) as GameObject;
                        // Spawned segments drop their PhotonView, so each client builds its own
                        // copy of the bolt from the shared angles.
                        Destroy(s.GetComponent<PhotonView>());
                        s_scr = s.GetComponent<Lightning>();
                        // s_count and the name are set before the new object's Start runs, and
                        // Start reads both to choose its turn.
                        s_scr.s_count = s_count + 1;
                        s_scr.spawnChance = spawnChance / 2;
                        s.name = "Lightning_s";
                        s.GetComponent<SpriteRenderer>().sortingOrder = rend.sortingOrder + 1;
                        success = true;
                    } else {
                        break;
                    }
                } else {
                    break;
                }
            }
        }
        if (this.name != "Lightning_s") {
            Destroy(l.GetComponent<PhotonView>());
            l.name = "Lightning";
            l.GetComponent<SpriteRenderer>().sortingOrder = rend.sortingOrder + 1;
        }
    }

    void Activate() {
        if (!activated) {
            c = Instantiate(audioPlay, this.transform.position, Quaternion.identity) as GameObject;
            c.SendMessage("Play", "lightning");
            activated = true;
        }
            
        rend.color = normalCol;
        GetComponent<Collider2D>().enabled = true;

        // The segment is visible and harmful only for these 0.4 seconds, which start 0.8 seconds
        // after it spawned.
        Destroy(this.gameObject, duration);
        ss.Shake(0.02f, 0.2f, 0.2f);
    }
    [RPC]
    void resetCount() {
        count = 0;
        activated = false;
        // Only the master forwards the reset, and it is buffered so clients that join later also
        // start from zero.
        if (!PhotonNetwork.offlineMode)
            if (PhotonNetwork.isMasterClient)
                photonView.RPC("resetCount", PhotonTargets.OthersBuffered);
    }
    void theStart() {
        ss = Camera.main.GetComponent<ScreenShake>();
        rend = this.GetComponent<SpriteRenderer>();
        rend.color = fadeCol;
        if (PhotonNetwork.isMasterClient || PhotonNetwork.offlineMode) {
            // Twenty entries cap the main chain. Entry 0 is a random heading from 0 to 360
            // degrees, and the rest are bends within plus or minus range.
            lightningRots = new float[20];
            smallLightningRots = new float[20][];
            for (int i = 0; i < lightningRots.Length; i++) {
                if (i == 0) {
                    lightningRots[i] = Random.Range(0f, 360f);
                    smallLightningRots[i] = new float[0];
                } else {
                    lightningRots[i] = Random.Range(-range, range);
                    // Each bend gets a branch with probability spawnChance, and otherwise an empty
                    // array, which stops branching at that index.
                    if (Random.Range(0f, 1f) < spawnChance) {
                        smallLightningRots[i] = new float[Random.Range(1, branchLength)];
                        for (int j = 0; j < smallLightningRots[i].Length; j++) {
                            smallLightningRots[i][j] = Random.Range(-range, range);
                        }
                    } else {
                        smallLightningRots[i] = new float[0];
                    }
                }
            }
        }
        // Online clients that are not the master pass back their current arrays, so they keep what
        // the buffered RPC delivered.
        if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)
            photonView.RPC("sendLightning", PhotonTargets.AllBuffered, lightningRots, smallLightningRots);
        else
            sendLightning(lightningRots, smallLightningRots);
    }

    void Start() {
        ss = Camera.main.GetComponent<ScreenShake>();
        rend = this.GetComponent<SpriteRenderer>();
        rend.color = fadeCol;
        if (count == 0) {
            rend.sprite = startSprite[0];
        } else {
            rand = Random.Range(0, 2);
            rend.sprite = endSprite[rand];
        }
        // Inside this area a segment keeps growing every 0.015 seconds, and outside it the bolt
        // ends with an effect.
        if (this.transform.position.x < 13f && this.transform.position.x > -13.5f && this.transform.position.y < 10f && this.transform.position.y > -6.5f) {
            if(this.name == "Lightning" && count < lightningRots.Length) {
                if ((!PhotonNetwork.offlineMode && count > 0) || PhotonNetwork.offlineMode) {
                    transform.Rotate(0, 0, lightningRots[count]);
                }
            }
            if(this.name == "Lightning_s" && count < smallLightningRots.Length) {
                rand = Random.Range(0, 2);
                if(s_count == 0) {
                    // The first branch segment leaves the main line at 75 degrees to a random
                    // side, and deeper ones follow the precomputed angles while any remain.
                    if (rand == 0) {
                        this.transform.Rotate(0, 0, -75);
                    } else {
                        this.transform.Rotate(0, 0, 75);
                    }
                } else {
                    if(smallLightningRots[count].Length > s_count)
                        transform.Rotate(0, 0, smallLightningRots[count][s_count]);
                }
            }
            Invoke("spawnNext", speed);
        } else {
            Invoke("delayedEffect", delay);
        }
        Invoke("Activate", delay);
    }
    void delayedEffect() {
        Effect("lightning");
    }

    void Effect(string eff) {
        ef = Instantiate(Effects, tip.transform.position, Quaternion.identity) as GameObject;
        // The effect is moved onto the floor below y -7, and past x ±14 it is moved onto the side
        // wall and rotated 90 degrees.
        if (ef.transform.position.y < -7) {
            ef.transform.position = new Vector3(ef.transform.position.x, -8, 0);
        }
        if (ef.transform.position.x > 14) {
            ef.transform.position = new Vector3(14.5f, ef.transform.position.y, 0);
            ef.transform.Rotate(new Vector3(0,0,90));
        } else if (ef.transform.position.x < -14) {
            ef.transform.position = new Vector3(-14.7f, ef.transform.position.y, 0);
            ef.transform.Rotate(new Vector3(0, 0, -90));
        }
        ef.name = "Lightning";
        ef.tag = "Trap";
        ef.SendMessage("theStart", eff);
    }

    #region Static random array

    static float[][] smallLightningRots;
    static float[] lightningRots;
    static int count;

    #endregion

    #region PUN

    [RPC]
    void sendLightning(float[] lRots, float[][] sLRots) {
        lightningRots = lRots;
        smallLightningRots = sLRots;
    }
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if (!PhotonNetwork.offlineMode)
            if (stream.isWriting) {
            }
    }

    #endregion
}
