/*
 * Drives a fist hitbox that follows its player and knocks the opposing player back on contact.
 * Punch opens the hitbox for Duration seconds, and Update keeps it on the player and finds the
 * opponent by the names Player1 and Player2. A trigger contact with that opponent runs
 * PunchConnect, which plays effects, sound, hit-stop and camera shake, then pushes the opponent's
 * Rigidbody2D away and up. A pending buff punch strengthens the upward push and the effects, and
 * one hit uses it up.
 */
using UnityEngine;

public class PunchScript : Photon.MonoBehaviour {
	public float Force = 0;
	public float Duration;
	private float punchActive = 0;
	public GameObject parent;
	private bool buffPunch;
	public GameObject PunchEf;
	private BuffIcons bufficons;
	private GameObject variableManager;
	
	private float forceHandicap;
	
	private Rigidbody2D rbody;
	private PlayerMovement pscr;
	private PlayerMovement ownPscr;
	private ScreenShake ss;
	private Vector3 PunchAirPos;
	private AudioSource audio;
	public AudioClip a_punchhit;
	private int resultInt;
	private GameObject g;
	public GameObject gibSpawner;
	private Collider2D hitbox;
	private AnalyticsHandler ah;

	public bool BuffPunch {
		get {
			return buffPunch;
		}
		set {
			buffPunch = value;
		}
	}

	/// <summary>
	/// Every swing reports 0 to addHitRate, and a swing that connects reports 1 as well.
	/// </summary>
	public void Punch(){
		ah.addHitRate (0);
		hitbox.enabled = true;
		// The hitbox stays enabled until Update sees Time.time pass this deadline.
		punchActive = Time.time + Duration;
	}
	// Use this for initialization
	private void Start () {
		variableManager = GameObject.Find ("VariableManager(Clone)");
		ah = variableManager.GetComponent<AnalyticsHandler> ();

		ss = Camera.main.GetComponent<ScreenShake>();
		audio = GetComponent<AudioSource>();
		hitbox = GetComponent<Collider2D>();

		// Offline, the handicap slot follows the owning player's name. Online it is always slot 1,
		// so P1_HC_Knockback applies to every player.
		int player = 0;
		if(PhotonNetwork.offlineMode){
			if(transform.parent.name == "Player1"){
				player = 1;
			}
			else if(transform.parent.name == "Player2"){
				player = 2;
			}
		}
		else{
			player = 1;
		}

		// Levels 0 to 4 add 0, 30, 100, 200 or 400 to Force. Any other value leaves Force
		// unchanged and is only logged.
		switch(PlayerPrefs.GetInt("P"+player+"_HC_Knockback")){
		case 0:
			break;
		case 1:
			Force = Force + 30;
			break;
		case 2:
			Force = Force + 100;
			break;
		case 3:
			Force = Force + 200;
			break;
		case 4:
			Force = Force + 400;
			break;
		default:
			Debug.Log("P1_HC_Knockback: "+PlayerPrefs.GetInt("P"+player+"_HC_Knockback"));
			break;
		}
	}
	private void Update () {

		if (!bufficons && !ownPscr) {
			if(transform.parent.name == "Player1"){
				ownPscr = GameObject.Find("Player1").GetComponent<PlayerMovement>();
			}
			if(transform.parent.name == "Player2"){
				ownPscr = GameObject.Find("Player2").GetComponent<PlayerMovement>();
			}
		}
		// The opponent's PlayerMovement and Rigidbody2D are fetched again every frame while an
		// object named Player2 exists. Until then pscr stays null and OnTriggerEnter2D ignores
		// every contact.
		if (GameObject.Find ("Player2")) {
			if(transform.parent.name == "Player1"){
				pscr = GameObject.Find ("Player2").GetComponent<PlayerMovement>();
				rbody = GameObject.Find ("Player2").GetComponent<Rigidbody2D>();
			}
			if(transform.parent.name == "Player2"){
				pscr = GameObject.Find ("Player1").GetComponent<PlayerMovement>();
				rbody = GameObject.Find ("Player1").GetComponent<Rigidbody2D>();
			}
		}
		gameObject.transform.position = parent.transform.position;
		
		// While the owner is off the ground, the hitbox sits 0.8 units above the parent instead of
		// on it.
		if (ownPscr.closeToGround == false) {
			PunchAirPos = parent.transform.position;
			PunchAirPos.y += 0.8f;
			gameObject.transform.position = PunchAirPos;
		}
		
		if (Time.time > punchActive) {
			hitbox.enabled = false;		
		}
	}
	
	private void OnTriggerEnter2D(Collider2D other){
		if(pscr && !pscr.Immunity){
			// Only a collider named as the opposite player counts, so the puncher's own body and
			// other objects never register a hit.
			if(transform.parent.name == "Player1" && other.gameObject.name == "Player2"){
				PunchConnect(other.gameObject);	
			}
			if(transform.parent.name == "Player2" && other.gameObject.name == "Player1"){
				PunchConnect(other.gameObject);	
			}
		}
	}
	
	private void PunchConnect(GameObject other){
        g = Instantiate(gibSpawner, transform.position, Quaternion.identity) as GameObject;
        g.SendMessage("Drops");
		ah.addHitRate (1);
		pscr.CanMove = false;
		Instantiate (PunchEf,other.gameObject.transform.position, this.gameObject.transform.localRotation);
        // Horizontal velocity is zeroed first so the knockback is not added to motion the target
        // already has.
        rbody.velocity = new Vector3(0, rbody.velocity.y);
        audio.clip = a_punchhit;
        audio.Play();
		ss.HitStop (0.05f);
		ss.Shake ();

        // A positive parent x scale pushes the target left, and a negative one pushes it right.
        if (transform.parent.transform.localScale.x > 0)
        {
            rbody.AddForce(Vector3.left * (Force + forceHandicap * 100));
        }
        else
        {
            rbody.AddForce(Vector3.right * (Force + forceHandicap * 100));
        }
		if (buffPunch) {
            g = Instantiate(gibSpawner, transform.position, Quaternion.identity) as GameObject;
            g.SendMessage("DropsBuff");
			ss.HitStop (0.1f);
			ss.Shake (0.02f, 0.2f, 0.2f);
			// With a push of 100, a buffed hit adds 150 upward and a normal hit adds 25, each on
			// top of 100 sideways.
			rbody.AddForce (Vector3.up * (Force + forceHandicap * 100) * 1.5f);
			buffPunch = false;
			// The buff lasts for one connected punch: the flag is cleared here and the owner is
			// told to drop it.
			ownPscr.DeActivateBuff("punch");
		}
		else {
			rbody.AddForce (Vector3.up * (Force + forceHandicap * 100)/4);
		}
	}
}
