/*
 * Runs a punchable switch. When a player's punch touches it, it tries to fire one of five trap
 * slots not yet used, then moves the switch to a different one of five spawn points and credits
 * the puncher through scrScore. Rolls and moves are decided only offline or on the Photon master
 * client. Online, the master sends RPCs through the server so every client runs the same trap and
 * move code. The spawns array records fired trap slots and switchspawns records where the switch
 * stands. Both use indices 1 to 5 and never touch index 0. FreeSpawns clears the trap slots so
 * they can be rolled again.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchScript3 : Photon.MonoBehaviour {

	public GameObject SwitchEf;

	public Transform switchspawn1;
	public Transform switchspawn2;
	public Transform switchspawn3;
	public Transform switchspawn4;
	public Transform switchspawn5;

	//traps
	public GameObject trap1;
	public GameObject trap3;
	public GameObject trap4;
	public GameObject trap5;
	public GameObject robot;
	public GameObject caltropPoint1;
	public GameObject caltropPoint2;

	/// <summary>
	/// Trap slots already fired, indexed 1 to 5; set by the SpawnN methods and cleared only by
	/// FreeSpawns.
	/// </summary>
	private bool[] spawns = new bool[6];
	/// <summary>
	/// Marks the point the switch currently stands on, indexed 1 to 5, so a move re-rolls instead
	/// of picking the same point.
	/// </summary>
	private bool[] switchspawns = new bool[6];
	private int switchposluku;

	//gibs
	public float trapspawntimer;
	public GameObject[] SwitchGibs;
	private ScreenShake ss;
	public GameObject Effects;
	private GameObject ef;

	//voises
	public GameObject audioPlay;
	private GameObject a;
	private GameObject othr;

	void Start(){
		ss = Camera.main.GetComponent<ScreenShake> ();

		for (int i = 0; i < spawns.Length; i++) {
			spawns [i] = false;
		}
		for (int i = 0; i < switchspawns.Length; i++) {
			switchspawns [i] = false;
		}
		// The switch starts at point 3 and is parented to it, so it follows that transform until a
		// move takes it elsewhere.
		transform.position = switchspawn3.position;
		switchspawns [3] = true;


		this.transform.parent = switchspawn3.transform;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "Player1Punch" || other.gameObject.tag == "Player2Punch") {
			Instantiate(SwitchEf, gameObject.transform.position, gameObject.transform.localRotation);

			// Only the offline game or the master rolls, so one random result is shared with other
			// clients through the RPCs.
			if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient) {
				int counter = 0;
				bool breaker = false;
				// Integer Random.Range excludes its maximum, so result is 1 to 5. A taken slot
				// leaves breaker false and rolls again. After seven rolls the loop gives up, so if
				// every slot is taken (or seven rolls all hit taken slots) no trap fires on this
				// punch.
				while (counter <= spawns.Length) {
					int result = Random.Range (1, spawns.Length);
					switch (result) {
					case 1:
						if (spawns [result])
							break;
						breaker = true;
						Spawn1 ();
						break;
					case 2:
						if (spawns [result])
							break;
						breaker = true;
						Spawn2 ();
						break;
					case 3:
						if (spawns [result])
							break;
						breaker = true;
						Spawn3 ();
						break;
					case 4:
						if (spawns [result])
							break;
						breaker = true;
						Spawn4 ();
						break;
					case 5:
						if (spawns [result])
							break;
						breaker = true;
						Spawn5 ();
						break;
					default:
						Debug.Log ("nyt jokin kusee spawneissa");
						break;
					}

					counter++;
					if (breaker)
						break;
				}
			}
			// Re-rolls through continue, which also skips the effect at the end, until it lands on
			// a point other than the current one.
			bool switchBreaker = false;
			while (!switchBreaker) {
				if (!spawns [2]) {
					switchposluku = Random.Range (1, switchspawns.Length);
				} else {
					switchposluku = Random.Range (1, switchspawns.Length - 2);
				}
				if (switchspawns [switchposluku])
					continue;

				int playernum;
				if (other.gameObject.tag == "Player1Punch") {
					playernum = 1;
				} else {
					playernum = 2;
				}

				// Online non-master clients still leave the loop here but do not move; they wait
				// for moveSwitchRPC from the master.
				switch (switchposluku) {
				case 1:
					if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
						moveSwitch (switchposluku, playernum);
					switchBreaker = true;
					break;
				case 2:
					if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
						moveSwitch (switchposluku, playernum);
					switchBreaker = true;
					break;
				case 3:
					if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
						moveSwitch (switchposluku, playernum);
					switchBreaker = true;
					break;
				case 4:
					if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
						moveSwitch (switchposluku, playernum);
					switchBreaker = true;
					break;
				case 5:
					if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
						moveSwitch (switchposluku, playernum);
					switchBreaker = true;
					break;
				default:
					Debug.Log ("nyt jokin kusee switchin siirtymisessä");
					break;
				}
				// Offline the switch has already moved, so this effect shows at the new point,
				// while the one at the top marked the old point.
				Instantiate (SwitchEf, gameObject.transform.position, gameObject.transform.localRotation);
			}
		}
	}

	GameObject SpawnTrap(GameObject trap, Transform spawn) {
		return Instantiate (trap, spawn.position, spawn.rotation) as GameObject;	
	}

	/// <summary>
	/// The online master broadcasts through the server so every client, itself included, applies
	/// the same move; otherwise it runs locally.
	/// </summary>
	void moveSwitch(int i, int player) {
		if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)
			photonView.RPC ("moveSwitchRPC", PhotonTargets.AllViaServer, i, player);
		else {
			moveSwitchRPC (i, player);
		}
	}

	[RPC]
	void moveSwitchRPC(int i, int player) {
		Gibs ();
		ss.Shake ();

		for (int j = 0; j < switchspawns.Length; j++) {
			switchspawns [j] = false;
		}

		switchspawns [i] = true;

		switch (i) {	    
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
			Debug.Log ("hurpdurp");
			break;
		}

		// Only point 3 re-parents the switch to its spawn transform; every other point leaves it
		// at a fixed world position.
		if(i == 3)
			transform.parent = switchspawn3.transform;
		else
			transform.parent = null;

		transform.rotation = Quaternion.identity;

		// The player number travels inside the RPC, so every client credits the same puncher.
		if (player == 1)
			scrScore.AddPlayer1Score (1);

		if (player == 2)
			scrScore.AddPlayer2Score (1);
	}

	/// <summary>
	/// Resets every trap slot so later punches can roll traps again; the switch position is left
	/// alone.
	/// </summary>
	public void FreeSpawns() {
		for (int i = 0; i < spawns.Length; i++) {
			spawns [i] = false;
		}
	}

	void Gibs(){
		a = Instantiate (audioPlay, transform.position, Quaternion.identity) as GameObject;
		a.SendMessage ("Play", "switch");


		for (int i = 0; i < SwitchGibs.Length; i++) {
			Instantiate (SwitchGibs [i], transform.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// The flag is set whether or not an RPC went out, so the roll loop skips this slot until
	/// FreeSpawns.
	/// </summary>
	void Spawn1() {	
		if (!PhotonNetwork.offlineMode && !spawns [1] && PhotonNetwork.isMasterClient)
			photonView.RPC ("Spawn1RPC", PhotonTargets.AllViaServer);
		else if (PhotonNetwork.offlineMode)
			Spawn1RPC ();

		spawns [1] = true;
	}

	[RPC]
	void Spawn1RPC() {
		// Puts one trap1 on each Ground-tagged object named exactly Platform. Each trap is
		// parented to its platform and placed at the platform's waypoint3 child, so it moves with
		// the platform.
		GameObject[] platforms = GameObject.FindGameObjectsWithTag("Ground");
		List<GameObject> platformsList = new List<GameObject>();

		foreach (GameObject platform in platforms)
		{
			if (platform.name == "Platform")
				platformsList.Add (platform);
		}

		foreach (GameObject platform in platformsList) 
		{
			GameObject thisTrap = (GameObject) Instantiate(trap1);
			thisTrap.transform.parent = platform.transform;
			thisTrap.transform.position = thisTrap.transform.parent.Find("waypoint3").transform.position;
		}
	}

	void Spawn2() {
		if (!PhotonNetwork.offlineMode && !spawns [2] && PhotonNetwork.isMasterClient)
			photonView.RPC ("Spawn2RPC", PhotonTargets.AllViaServer);
		else if (PhotonNetwork.offlineMode)
			Spawn2RPC ();

		spawns [2] = true;
	}

	[RPC]
	void Spawn2RPC() {	   	//Crane
		GameObject.Find ("CraneBase").GetComponent<Crane> ().Activate (true);
	}

	void Spawn3() {
		if (!PhotonNetwork.offlineMode && !spawns [3] && PhotonNetwork.isMasterClient)
			photonView.RPC ("Spawn3RPC", PhotonTargets.AllViaServer);
		else if (PhotonNetwork.offlineMode)
			Spawn3RPC ();

		spawns [3] = true;
	}

	[RPC]
	void Spawn3RPC() {	   	//Laser
		Instantiate (trap3, new Vector2(0, 0), Quaternion.identity);
	}

	void Spawn4() {
		if (!PhotonNetwork.offlineMode && !spawns [4] && PhotonNetwork.isMasterClient)
			photonView.RPC ("Spawn4RPC", PhotonTargets.AllViaServer);
		else if (PhotonNetwork.offlineMode)
			Spawn4RPC ();

		spawns [4] = true;
	}

	[RPC]
	void Spawn4RPC() {	   	//Robot
		Instantiate (trap4, new Vector2(0, 0), Quaternion.identity);
		robot.GetComponent<Stage3Robot> ().ActivateBeam (true);
	}

	void Spawn5() {
		if (!PhotonNetwork.offlineMode && !spawns [5] && PhotonNetwork.isMasterClient)
			photonView.RPC ("Spawn5RPC", PhotonTargets.AllViaServer);
		else if (PhotonNetwork.offlineMode)
			Spawn5RPC ();

		spawns [5] = true;
	}

	[RPC]
	void Spawn5RPC() {					//Caltrops
		Instantiate (trap5, caltropPoint1.transform.position, Quaternion.identity);
		Instantiate (trap5, caltropPoint2.transform.position, Quaternion.identity);
	}
}
