/*
 * Runs a punchable switch with four trap slots. A punch rolls an unused slot and fires its trap,
 * then moves the switch to one of five entries in switchSpawnPoints and credits the puncher.
 * Decisions happen only offline or on the Photon master client, which relays traps and moves to
 * all clients by RPC. The traps are player confusion, the first object in traps switched on,
 * pendulum animators and spike animators. FreeSpawns undoes all of them and clears the slot flags.
 * The PlayerMovement references the confusion trap needs are filled in Update once both players
 * exist.
 */
using UnityEngine;

public class SwitchScript4 : Photon.MonoBehaviour {
	public GameObject SwitchEf;

	public Transform[] switchSpawnPoints;

	//traps
	public GameObject[] traps;
	public GameObject[] pendulums;
	public GameObject[] spikes;

	/// <summary>
	/// Trap slots 1 to 4; index 0 is never set.
	/// </summary>
	private bool[] spawns = new bool[5];
	/// <summary>
	/// Indexed 0 to 4 to match switchSpawnPoints; index 5 is never set.
	/// </summary>
	private bool[] switchspawns = new bool[6];
	private int switchposluku;

	//gibs etc.
	public GameObject[] SwitchGibs;
	private GameControllerScript gc;
	private ScreenShake ss;
	public GameObject Effects;
	private GameObject ef;
	private GameObject othr;

	//sounds
	public GameObject audioPlay;
	private GameObject a;

//buff references
	private PlayerMovement p1Mov;
	private PlayerMovement p2Mov;

	void Start(){
		gc = GameObject.Find ("GameController").GetComponent<GameControllerScript> ();
		ss = Camera.main.GetComponent<ScreenShake> ();

		for (int i = 0; i < spawns.Length; i++) {
			spawns [i] = false;
		}
		for (int i = 0; i < switchspawns.Length; i++) {
			switchspawns [i] = false;
		}
		// Starts at the fifth point, index 4.
		transform.position = switchSpawnPoints [4].position;
		switchspawns [4] = true;
	}

	void Update(){
		// Retries each frame until both Player1 and Player2 exist, then caches their movement
		// scripts and stops looking.
		if (p1Mov == null) {
			if(!GameObject.Find("Player1") || !GameObject.Find("Player2"))
				return;
			p1Mov = GameObject.Find ("Player1").GetComponent<PlayerMovement> ();
			p2Mov = GameObject.Find ("Player2").GetComponent<PlayerMovement> ();
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "Player1Punch" || other.gameObject.tag == "Player2Punch") {
			Instantiate (SwitchEf, gameObject.transform.position, gameObject.transform.localRotation);
			if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient) {
				int counter = 0;
				bool breaker = false;
				// spawns has length 5, so result is 1 to 4. The loop allows up to six rolls and
				// fires nothing if all of them hit taken slots.
				while (counter <= spawns.Length) {
					int result = Random.Range (1, spawns.Length);
					switch (result) {	    
					case 1:
						if (spawns [result])
							break;
						Spawn1 ();
						breaker = true;
						break;
					case 2:
						if (spawns [result])
							break;
						Spawn2 ();
						breaker = true;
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
					default:
						Debug.Log ("nyt jokin kusee spawneissa " + result);
						break;
					}

					counter++;
					if (breaker)
						break;
				}
			}
			bool switchBreaker = false;
			while (!switchBreaker) {
				// switchposluku is 1 to 5 and is shifted down by one to index switchspawns and
				// switchSpawnPoints; a roll of 5 moves to switchSpawnPoints[4]. A roll matching
				// the current point repeats the loop and skips the effect.
				switchposluku = Random.Range(1,switchspawns.Length);
				if (switchspawns[switchposluku-1])
					continue;
				
				int playernum;
				if (other.gameObject.tag == "Player1Punch") {
					playernum = 1 ;
				} else {
					playernum = 2;
				}
				
				switch (switchposluku) {
				case 1:
					if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
						moveSwitch (switchposluku-1, playernum);
					switchBreaker = true;
					break;
				case 2:
					if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
						moveSwitch (switchposluku-1, playernum);
					switchBreaker = true;
					break;
				case 3:
					if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
						moveSwitch (switchposluku-1, playernum);
					switchBreaker = true;
					break;
				case 4:
					if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
						moveSwitch (switchposluku-1, playernum);
					switchBreaker = true;
					break;
				case 5:
					if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
						moveSwitch (switchposluku-1, playernum);
					switchBreaker = true;
					break;
				default:
					Debug.Log ("nyt jokin kusee switchin siirtymisessä " + switchposluku);
					break;
				}
				Instantiate (SwitchEf, gameObject.transform.position, gameObject.transform.localRotation);
			}
		}
	}

	GameObject SpawnTrap(GameObject trap, Transform spawn) {
		return Instantiate (trap, spawn.position, spawn.rotation) as GameObject;	
	}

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

		// i comes straight from the shifted roll, so switchSpawnPoints needs at least five
		// entries.
		transform.position = switchSpawnPoints[i].position;

		if (player == 1)
			scrScore.AddPlayer1Score (1);

		if (player == 2)
			scrScore.AddPlayer2Score (1);
	}

	/// <summary>
	/// Undoes every trap. It clears the slot flags and removes confusion from both players, which
	/// needs p1Mov and p2Mov already cached by Update. It also switches off each non-null entry of
	/// traps and clears the animator flags. Pendulums use the parameter Active and spikes use
	/// active, so each name must match its own controller.
	/// </summary>
	public void FreeSpawns() {
		for (int i = 0; i < spawns.Length; i++) {
			spawns [i] = false;
		}
		p1Mov.DeActivateBuff ("confusion");
		p2Mov.DeActivateBuff ("confusion");

		//Trap 1 reset
		for(int i = 0; i < traps.Length; i++)
			if(traps[i])
				traps [i].SetActive (false);

		//Trap 2 reset
		for(int i = 0; i < pendulums.Length; i++)
			pendulums[i].GetComponent<Animator>().SetBool("Active", false);

		for (int i = 0; i< spikes.Length; i++)
		{
			spikes[i].GetComponent<Animator>().SetBool("active", false);
		}
	}
		
	void Gibs(){
		a = Instantiate (audioPlay, transform.position, Quaternion.identity) as GameObject;
		a.SendMessage ("Play", "switch");


		for (int i = 0; i < SwitchGibs.Length; i++) {
			Instantiate (SwitchGibs [i], transform.position, Quaternion.identity);
		}
	}

	//PELIKENTÄN CONFUSION SPAWN
	void Spawn1() {	
		// The online master broadcasts through the server; in every other case the RPC body runs
		// locally. The flag is set either way.
		if (!PhotonNetwork.offlineMode && !spawns [1] && PhotonNetwork.isMasterClient)
			photonView.RPC ("Spawn1RPC", PhotonTargets.AllViaServer);
		else
			Spawn1RPC ();

		spawns [1] = true;
	}

	[RPC]
	void Spawn1RPC() {
		// Relies on p1Mov and p2Mov, which stay null until Update has found both players.
		p1Mov.ActivateConfusion ();
		p2Mov.ActivateConfusion ();
	}

//ALAKENTÄN FOGSPAWN
	void Spawn2() {
		if (!PhotonNetwork.offlineMode && !spawns [2] && PhotonNetwork.isMasterClient)
			photonView.RPC ("Spawn2RPC", PhotonTargets.AllViaServer);
		else
			Spawn2RPC ();

		spawns [2] = true;
	}

	[RPC]
	void Spawn2RPC() {	   	
		// Only the first entry of traps is switched on here, while FreeSpawns switches off every
		// entry.
		traps[0].SetActive(true);
	}


//PENDULUM SPAWN
	void Spawn3() {
		if (!PhotonNetwork.offlineMode && !spawns [3] && PhotonNetwork.isMasterClient)
			photonView.RPC ("Spawn3RPC", PhotonTargets.AllViaServer);
		else
			Spawn3RPC ();

		spawns [3] = true;
	}

	[RPC]
	void Spawn3RPC() {	   	
		for (int i = 0; i < pendulums.Length; i++)
			pendulums[i].GetComponent<Animator>().SetBool("Active", true);
	}

//SPIKE TRAP SPAWN
	void Spawn4() {
		if (!PhotonNetwork.offlineMode && !spawns [4] && PhotonNetwork.isMasterClient)
			photonView.RPC ("Spawn4RPC", PhotonTargets.AllViaServer);
		else
			Spawn4RPC ();
		spawns [4] = true;
	}

	[RPC]
	void Spawn4RPC() {
		for (int i = 0; i < spikes.Length; i++)
		{
			Animator thisAnimator = spikes[i].GetComponent<Animator>();
			// Integer Random.Range(1, 4) gives 1 to 3, so each spike independently gets one of
			// three triggers before its active flag is set.
			switch(Random.Range(1, 4))
			{
				case 1:
				thisAnimator.SetTrigger("activate_u");
				break;
				case 2:
				thisAnimator.SetTrigger("activate_m");
				break;
				case 3:
				thisAnimator.SetTrigger("activate_d");
				break;
				default:
				break;
			}
			thisAnimator.SetBool("active", true);
		}

	}
}
