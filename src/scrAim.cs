/*
 * Aims and fires one player's gun. Each frame, Update keeps the aimer on its parent player and
 * turns it from the right stick or the player's facing, while shootBullet counts down the cooldown
 * and reads the fire key. Both paths call Fire, which spawns the bullet directly when offline;
 * online, it is relayed as an RPC so every client spawns it. The owner streams its rotation in
 * OnPhotonSerializeView for the other clients. The parent is either set in the inspector or found
 * by name later; either way it picks the gamepad axes and the keyboard fire key.
 */
using UnityEngine;

public class scrAim : Photon.MonoBehaviour {

    public GameObject bulletPrefab;
    public GameObject DeathBulletPrefab;
    private GameObject pauseControl;
    public float coolDown;
    public float bulletSpeed;
    private float yValue;
    private float xValue;
    public GameObject parent;
    /// <summary>
    /// When true, the next Fire spawns a deadly shot and clears this flag.
    /// </summary>
    private bool deadlyshotBuff;
    private bool controller;
    public bool aimShoot;
    private BuffIcons bufficons;
    private float angle;
    private float offset = 0.5f;
    private string RXAxis = "R_XAxis_1";
    private string RYAxis = "R_YAxis_1";
    private KeyCode shootKC;
    private PlayerMovement pMov;
    public bool duelAim;
    private GameObject variableManager;
    private AnalyticsHandler ah;
    private ScreenShake ss;
    private GameObject countDown;
    private AudioSource audio;
    public AudioClip a_shoot;
    private bool returnBool;
    private PauseControl pControl;
    private bool transf = false;

    private Quaternion rot;
    private GameObject bullet;

    /// <summary>
    /// Latest rotation read from the network stream; applied each frame on clients that don't own
    /// this view.
    /// </summary>
    private Quaternion receivedRot;

    public bool DeadlyShotBuff
    {
        get
        {
            return deadlyshotBuff;
        }
        set
        {
            deadlyshotBuff = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        variableManager = GameObject.Find("VariableManager(Clone)");
        pauseControl = GameObject.Find("PauseControl");
        ss = Camera.main.GetComponent<ScreenShake>();
        ah = variableManager.GetComponent<AnalyticsHandler>();
        audio = GetComponent<AudioSource>();
        pControl = GameObject.Find("GameController/PauseControl").GetComponent<PauseControl>();

        // With a parent set in the inspector, the input mode, axes and fire key are read now;
        // otherwise Update binds them later by name.
        if (parent)
        {

            pMov = parent.GetComponent<PlayerMovement>();
            controller = pMov.Controller;
            int i = parent.name == "Player2" && PhotonNetwork.offlineMode ? 2 : 1;
            RYAxis = "R_YAxis_" + i;
            RXAxis = "R_XAxis_" + i;
            string styleKB = PlayerPrefs.GetString("P" + i + "_Style_KB");
            shootKC = styleKB == "A" ? KeyCode.R : styleKB == "B" ? KeyCode.P : styleKB == "C" ? KeyCode.Keypad2 : shootKC;
            if(parent.name == "Player2" && !PhotonNetwork.offlineMode)
            {
                // Reversing the speed flips the force applied in Fire, so online Player2's bullets
                // travel opposite to the aim rotation.
                bulletSpeed *= -1;
            }
            
        }

        countDown = GameObject.Find("Canvas/BeginCount");

    }

    // Update is called once per frame
    void Update()
    {

        if(!photonView.isMine && !PhotonNetwork.offlineMode)
        {
            transform.rotation = receivedRot;
        }

        if (parent != null)
        {
            transform.position = parent.transform.position;
            // Online, the aimer's view is handed once to the player's owner, so that client can
            // stream the rotation and send the Fire RPC.
            if(!transf && !PhotonNetwork.offlineMode)
            {
                photonView.TransferOwnership(parent.GetPhotonView().ownerId);
                transf = true;
             }
            // countDown stays null once the start countdown object is gone, so nothing fires
            // during the countdown; shootBullet checks pause itself.
            if (pMov.dead == false && countDown == null)
            {
                shootBullet();
            }

            if (!pControl.GameIsPaused && pMov.dead == false && countDown == null)
            {
                if (controller)          //CONTROLLER AIMING
                {
                    if (aimShoot)
                    {
                        if (Input.GetAxis(RXAxis) > offset || Input.GetAxis(RXAxis) < -offset || Input.GetAxis(RYAxis) > offset || Input.GetAxis(RYAxis) < -offset)
                        {
                            if (photonView.isMine || PhotonNetwork.offlineMode)
                            {
                                // Atan2 of y and negated x: a stick pushed fully right (x 1, y 0)
                                // gives atan2(0, -1) = 180 degrees, so -transform.right points
                                // right, the way Fire pushes bullets.
                                angle = Mathf.Atan2((Input.GetAxis(RYAxis)), -(Input.GetAxis(RXAxis))) * Mathf.Rad2Deg;
                                transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
                                // In aim-and-shoot mode, holding the stick fires again as soon as
                                // shootBullet has counted the cooldown to zero; negative values
                                // are clamped first.
                                if (coolDown < 0f)
                                {
                                    coolDown = 0f;
                                }
                                if (coolDown <= 0f)
                                {
                                    Fire(false, new Vector3(transform.position.x + xValue, transform.position.y + yValue, transform.position.z), Quaternion.identity, transform.rotation, deadlyshotBuff);
                                    gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
                                }
                            }
                        }
                    }
                    else
                    {

                        if (Input.GetAxis(RXAxis) > offset || Input.GetAxis(RXAxis) < -offset || Input.GetAxis(RYAxis) > offset || Input.GetAxis(RYAxis) < -offset)
                        {
                            if (photonView.isMine || PhotonNetwork.offlineMode)
                            {
                                angle = Mathf.Atan2((Input.GetAxis(RYAxis)), -(Input.GetAxis(RXAxis))) * Mathf.Rad2Deg;
                                transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
                            }
                        }
                    }
                }      //KEYBOARD AIMING
                else
                {
                    //RIGHT SIDE AIMING
                    if (parent.name == "Player2" && (photonView.isMine || PhotonNetwork.offlineMode))
                    {
                        // Keyboard players aim only horizontally, by the sign of the parent's x
                        // scale; a zero scale leaves the rotation unchanged.
                        if (parent.transform.localScale.x > 0)
                        {
                            transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));          //Right-facing
                        }
                        else if (parent.transform.localScale.x < 0)
                        {
                            transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));          //Left-facing
                        }
                    }

                    //LEFT-SIDE AIMING
                    if (parent.name == "Player1" && (photonView.isMine || PhotonNetwork.offlineMode))
                    {
                        if (parent.transform.localScale.x > 0)
                        {
                            transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));          //Right-facing
                        }
                        else if (parent.transform.localScale.x < 0)
                        {
                            transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));          //Left-facing
                        }
                    }
                }
            }
        }
        else if (GameObject.Find("Player1") && name == "player1Aim" || GameObject.Find("Player2") && name == "player2Aim")
        {
            if (name == "player1Aim")
            {
                parent = GameObject.Find("Player1");
            }
            else if (name == "player2Aim" && GameObject.Find("Player2"))
            {
                parent = GameObject.Find("Player2");
            }
            pMov = parent.GetComponent<PlayerMovement>();
            controller = pMov.Controller;
            // Offline both players share one machine, so aimers 1 and 2 read pads 1 and 2; online
            // each client reads its own pad 1.
            int i = 0;
            if (PhotonNetwork.offlineMode)
            {
                if (name == "player1Aim")
                {
                    i = 1;
                }
                else if (name == "player2Aim")
                {
                    i = 2;
                }
            }
            else
            {
                i = 1;
            }

            RYAxis = "R_YAxis_" + i;
            RXAxis = "R_XAxis_" + i;

            // The stored keyboard style for this player selects the fire key; an unknown style is
            // only logged, and shootKC keeps its default.
            string styleKB = PlayerPrefs.GetString("P" + i + "_Style_KB");
            switch (styleKB)
            {
                case "A":
                    shootKC = KeyCode.R;
                    break;
                case "B":
                    shootKC = KeyCode.P;
                    break;
                case "C":
                    shootKC = KeyCode.Keypad2;
                    break;
                default:
                    Debug.Log("StyleKB: " + styleKB);
                    break;
            }
        }
    }

    /// <summary>
    /// Called every frame while the player is alive and the countdown is over. It subtracts 0.5 per
    /// call, so the 20 set by Fire lasts 40 frames; after that, keyboard players fire on a key
    /// press.
    /// </summary>
    void shootBullet()
    {

        if (coolDown > 0f)
        {
            coolDown -= 0.5f;
        }

        if (coolDown < 0f)
        {
            coolDown = 0f;
        }
        if (coolDown <= 0f && !pControl.GameIsPaused)
        {
            if (controller)
            {
            }
            else
            {
                // && binds tighter than ||: offline any parented aimer may fire, online only the
                // owner's.
                if (parent && PhotonNetwork.offlineMode || (parent && photonView.isMine && !PhotonNetwork.offlineMode))
                {
                    if (Input.GetKeyDown(shootKC))
                    {
                        Fire(false, new Vector3(transform.position.x + xValue, transform.position.y + yValue, transform.position.z), Quaternion.identity, transform.rotation, deadlyshotBuff);
                    }

                }
            }

        }
    }

    /// <summary>
    /// Works in two phases: called with sent false, it is a local request that forwards itself with
    /// sent true, and sent true spawns the bullet.
    /// </summary>
    [RPC]
    void Fire(bool sent, Vector3 pos, Quaternion rot, Quaternion aimRot, bool buff)
    {
        audio.clip = a_shoot;
        audio.Play();
        // Applying the sender's aim rotation first makes -transform.right, and so the bullet
        // force, match the shooter's aim on every client.
        transform.rotation = aimRot;
        if (sent == true)
        {
            if (buff == false)
            {
                ah.addHitRate(2);
                bullet = Instantiate(bulletPrefab, pos, rot) as GameObject;
                // The name marks the bullet's owner; scrDestroyShot matches Player1_Shot and
                // Player2_Shot against the opposing player.
                bullet.name = parent.name + "_Shot";
                bullet.GetComponent<Rigidbody2D>().AddForce(-transform.right * bulletSpeed);
            }
            else if (buff == true)
            {
                ah.addHitRate(4);
                bullet = Instantiate(DeathBulletPrefab, pos, rot) as GameObject;
                bullet.name = parent.name + "_DeadlyShot";
                bullet.GetComponent<Rigidbody2D>().AddForce(-transform.right * bulletSpeed);
                deadlyshotBuff = false;
                pMov.DeActivateBuff("shot");
            }
        }

        if (sent == false)
        {
            if (!PhotonNetwork.offlineMode && photonView.isMine)
            {
                // AllViaServer also delivers the RPC back to this client, so the owner's bullet
                // comes from the relayed call.
                photonView.RPC("Fire", PhotonTargets.AllViaServer, true, pos, rot, transform.rotation, buff);
            }
            else
            {
                Fire(true, pos, rot, transform.rotation, buff);
            }
            // The cooldown is set only on the requesting side, once the shot is sent or spawned.
            coolDown = 20f;

        }
    }

    /// <summary>
    /// The owner writes its rotation each serialize tick and the others read it into receivedRot;
    /// the write and the read must stay one Quaternion each.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (!PhotonNetwork.offlineMode)
        {
            if (stream.isWriting)
            {
                stream.SendNext(transform.rotation);
            }
            else
            {
                receivedRot = (Quaternion)stream.ReceiveNext();
            }
        }
    }
}
