/*
 * Drives one fighter in a two-player Photon match or local game: it reads keyboard or gamepad
 * input, moves and flips the Rigidbody2D, punches, jumps and probes for ground, and handles buff
 * pickups, shot stuns, death and respawn. Start resolves scene objects, picks a spawn point and
 * reads the control style and handicaps from PlayerPrefs. Update then runs the buff and immunity
 * timers, input, movement and ground checks every frame. Buffs, flips, punches, immunity and
 * deaths go through RPCs that the owner or the master client sends, so every copy replays the same
 * change. A death hides the player, awards points, moves it to startPosition and re-enables it one
 * second later.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class PlayerMovement : Photon.MonoBehaviour {



    
    //REMOTE PLAYER - IF NOT ONLINE MATCH THEN NO/FALSE
    private bool isRemotePlayer;    
    /// <summary>
    /// Only stores the flag; nothing in this class reads isRemotePlayer.
    /// </summary>
    public void SetIsRemotePlayer(bool val){
        isRemotePlayer = val;
    }


    public string pName;
    public GameObject Effects;
    private GameObject ef;
    public GameObject immun;
    public GameObject uppercut;
    public GameObject deathray;
    private PauseControl pCtrl;

    public float normalMovementSpeed;
    private float MovementSpeed;
    public float JumpForce;
    private float HorizontalInput;
    public float ShotForce;
    public float fireRate;
    public float punchRate;
    private float nextFire;
    private float nextPunch;
    public GameObject punch;
    public float punchDelay;




    /// <summary>
    /// Stick values within ±deadZone count as no input. Airborne horizontal input is scaled to
    /// slowDownWhileJumping. The stick jump needs Y below -jumpDeadZone.
    /// </summary>
    private float deadZone = 0.1f;
    private float stunDelay = 0.2f;
    private float slowDownWhileJumping = 0.8f;
    private float jumpDeadZone = 0.5f;

    private Vector2 left;
    private Vector2 right;
    private bool canMove = true;
    private bool jumpvariable;
    public float hopjumpvalue;
    public float dropDownForce;
    private float bounceForce;
    private Rigidbody2D rbody;
    private bool facingRight;
    /// <summary>
    /// Buff and immunity timers hold a mark on timer.seconds. An effect holds while timer.seconds
    /// is above its mark, so 99 disables it as long as the clock never shows more than 99.
    /// </summary>
    private int speedBuffTimer = 99;
    private int speedBuffDuration = 5;
    private float speedBuffSpeed;
    private PunchScript punchscr;
    private scrAim aimscr;
    public bool stickJump;

    private bool canRepunch;
    private int rand;
    public Vector3 startPosition;

    public Transform groundCheck;
    public LayerMask whatIsGround;

    [HideInInspector]
    public bool closeToGround = true;
    [HideInInspector]
    public bool grounded = true;

    public float groundRadius = 0.5f;
    private Animator anim;

    public GameObject pSprite;
    private GameObject variableManager;

    private bool resultBool;
    private int resultInt;

    private AnalyticsHandler ah;

    private string PunchButton;
    private string JumpButton;
    private string LXAxis;
    private string LYAxis;

    private KeyCode JumpKC;
    private KeyCode PunchKC;
    private KeyCode LeftKC;
    private KeyCode RightKC;
    private KeyCode DownKC;
    private bool Jump;
    private bool Punch;
    private bool Left;
    private bool Right;
    private bool Down;

    private bool immunity;
    private ImmunityScript immunityScr;
    private Color normalColor;
    private int immunityTimer = 99;
    public int ImmunityDuration;

    private GibSpawner gs;
    public GameObject gibSpawner;
    private GameObject c;
    private ScreenShake ss;

    private Hazard haz;

    private scrTimer timer;

    private bool walk;
    public bool Controller = true;

    private AudioSource audio;
    public AudioClip[] a_jump;
    public AudioClip a_punch;
    public AudioClip a_shoothit;
    /// <summary>
    /// Points the opponent earns per death. setHandicaps adds the local player's handicap bonus to
    /// both values.
    /// </summary>
    private int killPointsP1 = 3;
    private int killPointsP2 = 3;
    public GameObject Confusion;
    private bool confusion;

    /// <summary>
    /// Set while standing on another player, an InteractionZone or a Bridge. Cleared shortly after
    /// leaving the ground, and passed to the animator.
    /// </summary>
    bool movingPlat;

    /// <summary>
    /// When set before calling die, die forwards the death once instead of handling it directly,
    /// then clears the flag.
    /// </summary>
    [HideInInspector]
    public bool send;
    [HideInInspector]
    public bool dead;
    private bool gibs;
    public GameObject audioPlay;
    private GameObject a;

	// Use this for initialization
	void Start () {
        // Depends on a VariableManager clone already being in the scene; without it the next line
        // throws and the rest of Start does not run.
        variableManager = GameObject.Find("VariableManager(Clone)");
        ah = variableManager.GetComponent<AnalyticsHandler>();
        ss = Camera.main.GetComponent<ScreenShake>();
        audio = GetComponent<AudioSource>();

        immunityScr = immun.GetComponent<ImmunityScript>();
        punchscr = punch.GetComponent<PunchScript>();
        pCtrl = GameObject.Find("GameController/PauseControl").GetComponent<PauseControl>();
        gs = GameObject.Find("Container").GetComponent<GibSpawner>();
        haz = GameObject.Find("Container").GetComponent<Hazard>();
        timer = GameObject.Find("Canvas/Timer").GetComponent<scrTimer>();
        rbody = GetComponent<Rigidbody2D>();
        anim = pSprite.GetComponent<Animator>();

        normalColor = pSprite.GetComponent<SpriteRenderer>().color;
        // With normalMovementSpeed 6 the speed buff gives 9.
        speedBuffSpeed = normalMovementSpeed * 1.5f;
        // Wall rebounds while stunned push with bounceForce * 5, so a punch Force of 400 gives
        // 500.
        bounceForce = punchscr.Force / 4;

        if (PhotonNetwork.offlineMode)
        {
            gameObject.SetActive(false);
        }

        // Renames the GameObject. Later code compares name with "Player1" and "Player2", so pName
        // must be one of those.
        name = pName;
        uppercut.SetActive(false);
        deathray.SetActive(false);

        // stage3 and stage4 use fixed mirrored spawn points per player. Every other scene keeps
        // wherever the object was placed.
        if (Application.loadedLevelName == "stage3")
        {
            if (name == "Player1")
            {
                startPosition = new Vector2(10f, -6.5f);
            } else if(name == "Player2")
            {
                startPosition = new Vector2(-10f, -6.5f);
            }
            transform.position = startPosition;
        } else if(Application.loadedLevelName == "stage4")
        {
            if (name == "Player1")
            {
                startPosition = new Vector2(1.5f, 6.37f);
            } else if(name == "Player2")
            {
                startPosition = new Vector2(-1.5f, 6.37f);
            }
            transform.position = startPosition;
        }
        else
        {
            startPosition = transform.position;
        }

        // Online, every local player reads the P1 settings. Offline, the name picks the settings
        // slot, and Player2 starts flipped to face the other way.
        int playerNum = 0;
            if (PhotonNetwork.offlineMode)
            {
                if (name == "Player1")
                {
                    playerNum = 1;

                } else if (name == "Player2")
                {
                    playerNum = 2;
                    if (PhotonNetwork.offlineMode)
                    {
                        Flip();
                    }
                }
            }
            else
            {
                playerNum = 1;
            }



            // A stored 0 means keyboard and 1 means gamepad. Any other value, including a missing
            // key, keeps Controller as it was.
            switch (PlayerPrefs.GetInt("P" + playerNum + "_Controller"))
            {
                case 0:
                    Controller = false;
                    break;
                case 1:
                    Controller = true;
                    break;
                default:

                    break;
                }
        
        setControls(playerNum, PlayerPrefs.GetString("P" + playerNum + "_Style_KB"), PlayerPrefs.GetString("P" + playerNum + "_Style_Controller"));


        if (PhotonNetwork.offlineMode)
        {
            setHandicaps(playerNum);
        }

            // Each player gets its own aim object, and the buffs toggle its deadly shot.
            if (name == "Player2")
            {
                aimscr = GameObject.Find("GameController/player2Aim").GetComponent<scrAim>();
            } else if(name == "Player1")
            {
                aimscr = GameObject.Find("GameController/player1Aim").GetComponent<scrAim>();
            }
    }
	
	// Update is called once per frame
	void Update () {

        // Immunity lasts while the clock stays above immunityTimer. With seconds at 60 and
        // ImmunityDuration 5 the mark is 55, and the shield blinks once seconds reaches 56.
        if(immunityTimer < timer.seconds)
        {
            Immunity = true;
            if (!dead)
            {
                immunityScr.visible = true;
            }

            if(immunityTimer == timer.seconds - 1)
            {
                immunityScr.blink = true;
            }
        } else
        {
            immunityScr.blink = false;
            immunityScr.visible = false;
            Immunity = false;
        }

        // While the speed buff is on and the game is not paused, each frame sets the boosted speed
        // and spawns a new Effects instance with the player's speed effect.
        if (speedBuffTimer < timer.seconds)
        {
            if (!pCtrl.GameIsPaused)
            {
                MovementSpeed = speedBuffSpeed;

                ef = Instantiate(Effects, transform.position, Quaternion.identity) as GameObject;
                if (gameObject.name == "Player1")
                {
                    ef.SendMessage("theStart", "speed1");
                } else
                {
                    ef.SendMessage("theStart", "speed2");
                }
            }
            
        } else
        {
            MovementSpeed = normalMovementSpeed;
        }

            // Only the owning copy computes walk. Remote copies get it from OnPhotonSerializeView.
            if (photonView.isMine)
            {
                if (!Controller)
                {
                    if (Left || Right)
                    {
                        walk = true;
                    } else
                    {
                        walk = false;
                    }
                } else if (Input.GetAxis(LXAxis) > 0 + deadZone || Input.GetAxis(LXAxis) < 0 - deadZone)
                {
                    walk = true;
                } else
                {
                    walk = false;
                }
            }
            // Skips the animator while time is frozen, so the pause menu does not change the walk
            // state.
            if (Time.timeScale != 0)
            {
                anim.SetBool("Walking", walk);
            }
        

        // Keyboard state is polled every frame. Confusion swaps the left and right keys at read
        // time, so the movement code below needs no extra case for keyboard players.
        if (!Controller)
        {
            Jump = Input.GetKeyDown(JumpKC);
            Punch = Input.GetKeyDown(PunchKC);
            Down = Input.GetKey(DownKC);
            
            if (!confusion)
            {
                Left = Input.GetKey(LeftKC);
                Right = Input.GetKey(RightKC);
            } else
            {
                Left = Input.GetKey(RightKC);
                Right = Input.GetKey(LeftKC);
            }

            // When both directions are held, Left wins: Right is cleared first, and then the
            // second check no longer clears Left.
            if (Left)Right = false;
            if (Right)Left = false;
        }

        

        // The knockback animation mirrors the stun state; canMove is false from a shot hit until
        // the stun ends.
        if (canMove)
        {
            anim.SetBool("Knockback", false);
        } else
        {
            anim.SetBool("Knockback", true);
        }
        anim.SetFloat("YSpeed", rbody.velocity.y);
        // Punching follows the animator's base layer state, so it stays true for the whole Punch
        // or PunchAir clip, whatever started it.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Punch") || anim.GetCurrentAnimatorStateInfo(0).IsName("PunchAir"))
        {
            anim.SetBool("Punching", true);
        } else
        {
            anim.SetBool("Punching", false);
        }

        
        
        

        //Movement
        if (canMove)
        {
            // Input moves only the owned copy, or both players in an offline match. Remote copies
            // follow the network.
            if (photonView.isMine || PhotonNetwork.offlineMode)
            {
                //Punch
                if (!dead)
                {
                    if (!pCtrl.GameIsPaused)
                    {
                        // && binds tighter than ||, so this reads as gamepad button with
                        // Controller, or key press without it.
                        if (Input.GetButtonDown(PunchButton) && Controller || Punch && !Controller)
                        {
                            // nextPunch is set in PunchRPC, so punches are limited to one per
                            // fireRate seconds.
                            if (Time.time > nextPunch)
                            {

                                Punchh();
                            }
                        }
                        //Rapid Drop-Down

                        if (!grounded)
                        {
                            // A stick Y above 0.8 or the Down key adds -dropDownForce to the
                            // falling speed every airborne frame, so the drop speeds up for as
                            // long as the input is held.
                            if (Down && !Controller || Input.GetAxis(LYAxis) > 0.8 && Controller)
                            {
                                rbody.velocity = new Vector3(rbody.velocity.x, rbody.velocity.y + -dropDownForce);
                            }
                        }
                        //Walking
                        if ((Input.GetAxis(LXAxis) > deadZone || Input.GetAxis(LXAxis) < -deadZone) && Controller || (Left || Right) && !Controller)
                        {

                            if (Controller)
                            {
                                // The outer check already ensures |x| > deadZone, so "< deadZone"
                                // here means a clear left push. Confusion swaps the two cases, so
                                // a push to the right moves left.
                                if (Input.GetAxis(LXAxis) > deadZone && !confusion || Input.GetAxis(LXAxis) < deadZone && confusion)
                                {

                                    if (!grounded)
                                    {
                                        HorizontalInput = slowDownWhileJumping;
                                    }
                                    else
                                    {
                                        HorizontalInput = 1f;
                                    }
                                }
                                if (Input.GetAxis(LXAxis) < deadZone && !confusion || Input.GetAxis(LXAxis) > deadZone && confusion)
                                {

                                    if (!grounded)
                                    {
                                        HorizontalInput = -slowDownWhileJumping;
                                    }
                                    else
                                    {
                                        HorizontalInput = -1f;
                                    }
                                }
                            } else if(!Controller)
                            {
                                if (Left)
                                {
                                    if (!grounded)
                                    {
                                        HorizontalInput = -slowDownWhileJumping;
                                    }
                                    else
                                    {
                                        HorizontalInput = -1f;
                                    }
                                }
                                if (Right)
                                {
                                    if (!grounded)
                                    {
                                        HorizontalInput = slowDownWhileJumping;
                                    }
                                    else
                                    {
                                        HorizontalInput = 1f;
                                    }
                                }
                            }

                            
                            // Horizontal velocity is replaced rather than added to, so input fully
                            // controls x speed. Airborne speed is 0.8 × MovementSpeed.
                            rbody.velocity = new Vector3(HorizontalInput * MovementSpeed, rbody.velocity.y);

                            // With confusion on a gamepad, the facing follows the inverted
                            // movement: a push to the right turns the player left. Keyboard
                            // confusion needs nothing here because the keys were already swapped.
                            if (confusion && Controller)
                            {
                                
                                    //Controller left
                                    if (Input.GetAxis(LXAxis) > deadZone && facingRight && Controller)
                                    {
                                        Flip();                                    
                                    }
                                    //Controller right
                                    else if (Input.GetAxis(LXAxis) < deadZone && !facingRight && Controller)
                                    {
                                        Flip();
                                    }
                                
                            }
                            else if (Input.GetAxis(LXAxis) > deadZone && !facingRight && Controller || Right && !Controller && !facingRight)
                            {
                                Flip();
                            }
                            else if (Input.GetAxis(LXAxis) < deadZone && facingRight && Controller || Left && !Controller && facingRight)
                            { 
                                Flip();
                            }
                        }
                        else
                        {
                            // Without input the player stops at once on the x axis while gravity
                            // keeps acting on y.
                            HorizontalInput = 0f;
                            rbody.velocity = new Vector3(0f, rbody.velocity.y);
                        }

                        //Jumping
                        if (!stickJump)
                        {
                            // A button jump only works on the ground. It plays a random clip from
                            // a_jump and opens a 0.4 s window in which releasing the button cuts
                            // the jump short.
                            if (Input.GetButtonDown(JumpButton) && Controller || Jump && !Controller)
                            {
                                if (grounded)
                                {
                                    audio.clip = a_jump[Random.Range(0, a_jump.Length)];
                                    audio.Play();

                                    jumpvariable = true;
                                    rbody.AddForce(Vector3.up * JumpForce);
                                    Invoke("releaseJump", 0.4f);
                                }
                            }
                        }
                        // The stick jump checks held input, not a press, so it fires on any
                        // grounded frame while the stick is held up. It uses a force 490 lower
                        // than a button jump and plays no sound.
                        if (stickJump && Input.GetAxis(LYAxis) < -jumpDeadZone && grounded)
                        {
                            jumpvariable = true;
                            rbody.AddForce(Vector3.up * (JumpForce - 490));
                            Invoke("releaseJump", 0.4f);
                        }
                        // Releasing jump while still rising inside the window replaces the
                        // velocity with (0, hopjumpvalue). This also zeroes horizontal speed for
                        // that frame.
                        if (Input.GetButtonUp(JumpButton) && Controller || Input.GetKeyUp(JumpKC) && !Controller)
                        {
                            if (jumpvariable && !grounded)
                            {
                                if (rbody.velocity.y >= 0)
                                {
                                    rbody.velocity = new Vector3(0f, hopjumpvalue);
                                    jumpvariable = false;
                                }
                            }
                        }
                    }
                }
                
            }
            
        }
        //Detect Ground
        left = new Vector2(groundCheck.position.x + groundRadius, groundCheck.position.y);
        // The two probes sit groundRadius to either side of groundCheck, so standing on an edge
        // with one foot still counts as grounded.
        right = new Vector2(groundCheck.position.x - groundRadius, groundCheck.position.y);

        // The short rays (0.25) decide grounded. The long rays (2.5) decide closeToGround, which
        // PunchRPC uses to choose between the ground and air punch.
        RaycastHit2D hitl = Physics2D.Raycast(left, -Vector2.up, 0.25f, whatIsGround);
        RaycastHit2D hitr = Physics2D.Raycast(right, -Vector2.up, 0.25f, whatIsGround);

        RaycastHit2D hitl2 = Physics2D.Raycast(left, -Vector2.up, 2.5f, whatIsGround);
        RaycastHit2D hitr2 = Physics2D.Raycast(right, -Vector2.up, 2.5f, whatIsGround);

        
        // When grounded, closeToGround keeps whatever value it had before; only the airborne
        // branches update it.
        if (hitl || hitr)
        {
            grounded = true;
        }
        else if (hitl2 || hitr2)
        {
            closeToGround = true;
            grounded = false;
        }
        else {
            closeToGround = false;
            grounded = false;
        }
       




        
        //Detect Moving Platform
        if (grounded)
        {
            // The right probe is checked only when the left one missed. Once set, movingPlat is
            // not cleared while grounded, even on ordinary ground, until the player leaves the
            // ground.
            if (hitl)
            {
                if (hitl.collider.tag == "Player" || hitl.collider.name == "InteractionZone" || hitl.collider.name == "Bridge")
                {
                    movingPlat = true;
                }
            }else if (hitr)
            {
                if (hitr.collider.tag == "Player" || hitr.collider.name == "InteractionZone" || hitr.collider.name == "Bridge")
                {
                    movingPlat = true;
                }
            }
        } else
        {
            if (movingPlat)
            {
                // The short delay keeps movingPlat true for brief gaps in contact; the flag drops
                // on the next Invoke tick after going airborne.
                Invoke("setMovingPlatFalse", 0.01f);
            }

        }
        anim.SetBool("movingPlat", movingPlat);
        anim.SetBool("Ground", grounded);





    }
    private void setMovingPlatFalse()
    {
        movingPlat = false;
    }

    /// <summary>
    /// A turn is refused only mid-air during the punch cooldown, which keeps an air punch facing
    /// one way. Remote copies always apply it. The owner rebroadcasts as OthersBuffered so late
    /// joiners replay every flip; remote copies run it with isMine false and do not send it again.
    /// </summary>
    [RPC]
    private void Flip()
    {
        if (grounded || Time.time > nextPunch || !photonView.isMine)
        {
            facingRight = !facingRight;
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            transform.localScale = scale;
            if (photonView.isMine && !PhotonNetwork.offlineMode)
            {
                photonView.RPC("Flip", PhotonTargets.OthersBuffered);
            }
        }


        
    }

    /// <summary>
    /// While stunned, hitting a named side wall bounces the player back toward the arena. Touching
    /// ground or the other player ends the stun.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        //Bouncing stuff
        if (!canMove)
        {
            if(other.gameObject.tag == "Wall")
            {
                if (other.name == "Left Wall")
                {
                    Debug.Log("left wall");
                    rbody.AddForce(Vector3.right * bounceForce * 5);
                } else if(other.name == "Right Wall")
                {
                    Debug.Log("right wall");
                    rbody.AddForce(Vector3.left * bounceForce * 5);
                }
                
            } else if (other.gameObject.tag == "Ground" || other.gameObject.name == "Player1" || other.gameObject.name == "Player2")
            {
                canMove = true;
            }
        }

        //Buffs
        if (other.tag == "Buff")
        {
            // Only the master client, or an offline game, resolves a pickup, so both clients
            // cannot grant the same buff.
            if (PhotonNetwork.isMasterClient || PhotonNetwork.offlineMode)
            {
                GrabBuff(other.name);
            }
        }

        //Shot stuff
        if (!Immunity)
        {
            // A shot from the other player stuns, unless immunity is active. If the hit lands on
            // the ground the stun ends after stunDelay; in the air it lasts until the trigger
            // above sees ground or a player.
            if (gameObject.name == "Player1" && other.gameObject.name == "Player2_Shot" || gameObject.name == "Player2" && other.gameObject.name == "Player1_Shot")
            {
                audio.clip = a_shoothit;
                audio.Play();

                ah.addHitRate(3);
                canMove = false;
                rbody.velocity = new Vector3(0f, -5f);
                rbody.AddForce(Vector3.down * ShotForce * 2);

                if (grounded)
                {
                    Invoke("canMoveAgain", stunDelay);
                }

            }

        }
    }

    /// <summary>
    /// The master runs this first and forwards it OthersBuffered, so every client applies the same
    /// buff. Picking one buff clears speed, punch and shot; confusion and immunity are not touched.
    /// </summary>
    [RPC]
    private void GrabBuff(string buff)
    {
        if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)
        {
            photonView.RPC("GrabBuff", PhotonTargets.OthersBuffered, buff);
        }
        DeActivateBuff("all");

        GameObject c = Instantiate(gibSpawner, transform.position, Quaternion.identity) as GameObject;

        // The pickup object's clone name selects the buff. An unknown name still spawns the gib
        // spawner but grants nothing.
        switch (buff)
        {
            case "BuffSpeed(Clone)":
                c.SendMessage("BuffGibs", "speed");
                ActivateBuff("speed");
                break;

            case "BuffPunch(Clone)":
                c.SendMessage("BuffGibs", "punch");
                ActivateBuff("punch");
                break;

            case "BuffShot(Clone)":
                c.SendMessage("BuffGibs", "ray");
                ActivateBuff("shot");
                break;

            case "BuffImmunity(Clone)":
                c.SendMessage("BuffGibs", "inv");
                SetImmunityTimer();
                break;

            default:
                break;
        }


        //Destroy buffs

        GameObject[] buffs;
        // Every object tagged Buff in the scene is destroyed, not just the one picked up, so a
        // single grab clears all pickups on the field.
        buffs = GameObject.FindGameObjectsWithTag("Buff");
        for (var i = 0; i < buffs.Length; i++)
            Destroy(buffs[i]);
    }

    /// <summary>
    /// Returns the stored mark, not the time left; the seconds of immunity left are timer.seconds
    /// minus this value.
    /// </summary>
    public float GetImmunityTimer()
    {
        return immunityTimer;
    }
    public void SetImmunityTimer()
    {
        {
            // The mark is computed from the caller's clock. Online, only the master sends it, via
            // AllViaServer, so every copy including the master stores the same value. On other
            // online clients this method does nothing.
            int t = timer.seconds - ImmunityDuration;
            if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)
            {
                photonView.RPC("SetImmunityTimerRPC", PhotonTargets.AllViaServer, t);
            }
            else if (PhotonNetwork.offlineMode)
            {
                SetImmunityTimerRPC(t);
            }
        }
        
    }

    [RPC]
    private void SetImmunityTimerRPC(int t)
    {
        immunityTimer = t;
    }
    /// <summary>
    /// Applies a buff on this copy only. Network sync comes from callers such as GrabBuff, which
    /// already run on every client.
    /// </summary>
    private void ActivateBuff(string buff)
    {
        switch (buff)
        {
            case "shot":
                aimscr.DeadlyShotBuff = true;
                deathray.SetActive(true);
                break;

            case "speed":
                speedBuffTimer = timer.seconds - speedBuffDuration;
                break;

            case "punch":
                punchscr.BuffPunch = true;
                uppercut.SetActive(true);
                break;
            // The overlay first shows at 10% alpha as a warning. ActConfusion turns it fully
            // opaque half a second later, and only then are controls inverted.
            case "confusion":
                Invoke("ActConfusion", 0.5f);
                Confusion.SetActive(true);
                Confusion.GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, 0.1f);
                break;

            default:
                Debug.Log(buff);
                break;
        }
    }

    private void ActConfusion()
    {
        Confusion.GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, 1);
        confusion = true;
    }


    /// <summary>
    /// "all" clears shot, speed and punch but leaves confusion, which only its own case ends.
    /// Unknown names are logged and ignored.
    /// </summary>
    [RPC]
    public void DeActivateBuff(string buff)
    {
        if (buff == "all")
        {
            aimscr.DeadlyShotBuff = false;
            deathray.SetActive(false);

            speedBuffTimer = 99;

            punchscr.BuffPunch = false;
            uppercut.SetActive(false);
        } else
        {
            switch (buff)
            {
                case "shot":
                    aimscr.DeadlyShotBuff = false;
                    deathray.SetActive(false);
                    break;

                case "speed":
                    speedBuffTimer = 99;
                    break;

                case "punch":
                    punchscr.BuffPunch = false;
                    uppercut.SetActive(false);
                    break;
                case "confusion":
                    confusion = false;
                    Confusion.SetActive(false);
                    break;
                default:
                    Debug.Log(buff);
                    break;
            }
        }
        
    }
    /// <summary>
    /// Invoked by PunchRPC after punchDelay, so the actual hit lines up with the punch animation
    /// rather than with the button press.
    /// </summary>
    private void pawnch()
    {
        punchscr.Punch();
    }
    private void canMoveAgain()
    {
        canMove = true;
    }
    private void releaseJump()
    {
        jumpvariable = false;
    }

    /// <summary>
    /// Write and read order must match: facingRight first, then walk. Only the bool is synced, not
    /// the flipped scale, which comes from the Flip RPC.
    /// </summary>
    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (!PhotonNetwork.offlineMode)
        {
            if (stream.isWriting)
            {
                stream.SendNext(facingRight);
                stream.SendNext(walk);
            }
            else
            {
                facingRight = (bool)stream.ReceiveNext();
                walk = (bool)stream.ReceiveNext();
            }
        }
        
    }

    /// <summary>
    /// An online owner sends the punch through the server to everyone including itself, so all
    /// copies animate it and set the cooldown at about the same time. Offline, or on a non-owner,
    /// it runs directly.
    /// </summary>
    private void Punchh()
    {
        if(photonView.isMine && !PhotonNetwork.offlineMode)
        {
            photonView.RPC("PunchRPC", PhotonTargets.AllViaServer, new object[0]);
        } else
        {
            PunchRPC();
        }
    }
    /// <summary>
    /// The ground or air animation depends on closeToGround, not grounded, so a punch just above
    /// the floor still uses the ground clip. The cooldown length is fireRate.
    /// </summary>
    [RPC]
    private void PunchRPC()
    {
        if (closeToGround)
        {
            anim.Play("Punch");
        } else
        {
            anim.Play("PunchAir");
        }
        
        audio.clip = a_punch;
        audio.Play();

        nextPunch = Time.time + fireRate;
        Invoke("pawnch", punchDelay);
    }

    public bool Immunity
    {
        get { return immunity; }
        set { immunity = value; }
    }

    public bool CanMove
    {
        get { return canMove; }
        set { canMove = value; }
    }
    private bool Grounded
    {
        get { return grounded; }
        set { grounded = value; }
    }

    /// <summary>
    /// The shield is hidden even on a repeat call for a player who is already dead. A death is
    /// handled only once per life, because dead stays true until reActivate.
    /// </summary>
    [RPC]
    public void die(string trap)
    {
        immunityScr.visible = false;
        if (!dead)
        {
            if (!send)
            {
                anim.SetBool("dead", true);
                dead = true;
                DeActivateBuff("all");
                GetComponent<BoxCollider2D>().enabled = false;
                // Disabling the collider and making the body kinematic stops further triggers and
                // physics while the death animation plays.
                rbody.isKinematic = true;
                
                // Trap object names are folded into a few death types. Analytics receives a
                // category index for some of them. Names that match no group keep their value and
                // fall to the default case below.
                if(trap == "Lightning_s" || trap == "Lightning" || trap == "ElevatorDeathzone" || trap == "Deathzone1" || trap == "Deathzone5" || trap == "Deathzone6" || trap == "Deathzone7" || trap == "Deathzone8")
                {
                    if(trap == "ElevatorDeathzone")
                    {
                        ah.addDeathS2(1);
                    }
                    if(trap == "Deathzone1" || trap == "Deathzone5" || trap == "Deathzone6" || trap == "Deathzone7" || trap == "Deathzone8")
                    {
                        ah.addDeathS2(2);
                    }
                    trap = "Electric";
                } else if(trap == "trap_sawblade_small(Clone)" || trap == "trap_sawblade_big(Clone)")
                {
                    trap = "Sawblade";
                } else if (trap == "Player1_DeadlyShot" || trap == "Player2_DeadlyShot")
                {
                    trap = "Deathray";
                } else if(trap == "Beam")
                {
                    trap = "Acid";
                } else if(trap == "GameController")
                {
                    ah.addDeathS2(3);
                } else if(trap == "TrainHazardL" || trap == "TrainHazardR" || trap == "Train_Deathzone")
                {
                    ah.addDeathS2(0);
                }
                else if(trap == "DeathZone2" || trap == "DeathZone3" || trap == "DeathZone4" || trap == "DeathZone9" || trap == "DeathZone10")
                {
                    ah.addDeathS2(4);
                }

                // Every death asks the Hazard component to clear its traps, and on stage3 the
                // crane drops this player from its platform tracking.
                haz.destroyTraps();

                if(Application.loadedLevelName == "stage3")
                {
                    GameObject.Find("Crane").GetComponentInChildren<CraneInteraction>().ResetOnPlatforms(gameObject.name);
                } 
                // Acid and Electric wait 0.5 s so their animation and effects can play before
                // Spawn. Acid also skips the gib burst. Every other case spawns gibs and respawns
                // at once.
                switch (trap)
                {
                    case "Acid":
                        anim.SetTrigger("Acid");
                        gibs = false;
                        if (Application.loadedLevelName == "main")
                        {
                            ah.addDeathS1(3);
                        }
                        c = Instantiate(gibSpawner, transform.position, Quaternion.identity) as GameObject;
                        c.SendMessage("Blood", gameObject.name);
                        Invoke("Spawn", 0.5f);
                        break;
                    case "Electric":
                        anim.SetTrigger("Electrocuted");
                        ef = Instantiate(Effects, transform.position, Quaternion.identity) as GameObject;
                        ef.SendMessage("theStart", "white");
                        if (Application.loadedLevelName == "main")
                        {
                            ah.addDeathS1(0);
                        }
                        c = Instantiate(gibSpawner, transform.position, Quaternion.identity) as GameObject;
                        c.SendMessage("Sparks", gameObject.name);
                        ef = Instantiate(Effects, transform.position, Quaternion.identity) as GameObject;
                        ef.SendMessage("theStart", "elec");

                        gibs = true;
                        Invoke("Spawn", 0.5f);
                        break;
                    case "trap_dart":
                        ah.addDeathS1(2);
                        gibs = true;

                        Spawn();
                        break;

                    case "Sawblade":
                        ah.addDeathS1(1);
                        gibs = true;
                        Spawn();
                        break;

                    case "Deathray":
                        ah.addDeathDeathray();
                        gibs = true;
                        Spawn();
                        break;


                    default:
                        gibs = true;
                        Spawn();
                        break;
                }
            }
            

            //sending death over network

            if (send)
            {
                if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)
                {
                    send = false;
                    photonView.RPC("die", PhotonTargets.AllViaServer, trap);
                } else
                {
                    send = false;
                    die(trap);
                }
                
                
            }
        }
        



    }
    /// <summary>
    /// Detaching from the parent first makes the player stop following whatever it was attached to.
    /// The opponent scores: a Player2 death gives Player1 killPointsP2, and any other death gives
    /// Player2 killPointsP1.
    /// </summary>
    private void Spawn()
    {
        pSprite.GetComponent<SpriteRenderer>().enabled = false;
        transform.parent = null;
        if (gibs)
        {
            c = Instantiate(gibSpawner, transform.position, Quaternion.identity) as GameObject;
            c.SendMessage("InstantiateGib", gameObject.name);

            a = Instantiate(audioPlay, transform.position, Quaternion.identity) as GameObject;
            a.SendMessage("Play", "gib");


            ss.HitStop(0.1f);
            ss.Shake();
        }
        if (name == "Player2")
        {
            scrScore.AddPlayer1Score(killPointsP2);
        } else
        {
            scrScore.AddPlayer2Score(killPointsP1);
        }

        transform.position = startPosition;

        Invoke("reActivate", 1f);


    }
    /// <summary>
    /// Undoes the death state one second after Spawn. The shield shown here stays only if the
    /// immunity timer is still running, because Update resets its visibility every frame.
    /// </summary>
    private void reActivate()
    {
        dead = false;
        anim.SetBool("dead", false);
        GetComponent<BoxCollider2D>().enabled = true;
        rbody.isKinematic = false;
        pSprite.GetComponent<SpriteRenderer>().enabled = true;
        immunityScr.visible = true;
        rbody.velocity = new Vector3(0f, 0f);
        canMove = true;
    }
    /// <summary>
    /// Unlike the "confusion" case of ActivateBuff, this inverts controls at once, without the
    /// half-second warning or the alpha change.
    /// </summary>
    public void ActivateConfusion()
    {
        confusion = true;
        Confusion.SetActive(true);
    }

    /// <summary>
    /// Input names get the player number appended, so player 2 reads "L_XAxis_2". Gamepad style A
    /// jumps and punches with the bumpers, and style B with the face buttons.
    /// </summary>
    private void setControls(int playerNum, string styleKB, string styleC)
    {

        LYAxis = "L_YAxis_" + playerNum;
        LXAxis = "L_XAxis_" + playerNum;

        switch (styleC)
        {
            case "A":
                //A
                JumpButton = "LB_" + playerNum;
                PunchButton = "RB_" + playerNum;
                break;
            case "B":
                //B
                JumpButton = "A_" + playerNum;
                PunchButton = "B_" + playerNum;
                break;
            // An unknown gamepad style is logged and treated as B, so the buttons always get
            // names.
            default:
                Debug.Log("StyleController: " + styleC);
                goto case "B";
        }
        
        switch (styleKB)
        {
            case "A":
                JumpKC = KeyCode.W;
                LeftKC = KeyCode.A;
                DownKC = KeyCode.S;
                RightKC = KeyCode.D;
                PunchKC = KeyCode.E;
                break;
            case "B":
                JumpKC = KeyCode.I;
                LeftKC = KeyCode.J;
                DownKC = KeyCode.K;
                RightKC = KeyCode.L;
                PunchKC = KeyCode.O;
                break;
            case "C":
                JumpKC = KeyCode.UpArrow;
                LeftKC = KeyCode.LeftArrow;
                DownKC = KeyCode.DownArrow;
                RightKC = KeyCode.RightArrow;
                PunchKC = KeyCode.KeypadEnter;
                break;
            // An unknown keyboard style is only logged. The KeyCodes keep their defaults
            // (KeyCode.None), so that player has no working keys.
            default:
                Debug.Log("StyleKB: " + styleKB);
                break;
        }
    }

    /// <summary>
    /// Both kill-point values get the same bonus from this player's setting, so a bonus of 2 turns
    /// 3 into 5 for each. A missing key reads as 0.
    /// </summary>
    private void setHandicaps(int playerNum)
    {
        killPointsP1 = killPointsP1 + PlayerPrefs.GetInt("P" + playerNum + "_HC_Points");
        killPointsP2 = killPointsP2 + PlayerPrefs.GetInt("P" + playerNum + "_HC_Points");
        // Stun length steps are 0 → 0.2 s, 1 → 0.4 s and 2 → 0.6 s. A missing key reads as 0, and
        // any other value falls back to 0.2 s with a log message.
        switch (PlayerPrefs.GetInt("P" + playerNum + "_HC_Stunlength"))
        {
            case 0:
                stunDelay = 0.2f;
                break;
            case 1:
                stunDelay = 0.4f;
                break;
            case 2:
                stunDelay = 0.6f;
                break;
            default:
                stunDelay = 0.2f;
                Debug.Log("Invalid stundelay in savefile.");
                break;
        }


    }


}
