/*
 * Sends trains across the stage once the match timer reads 89 seconds, choosing the direction at
 * random. SpawnReset raises canSpawn after spawnRate seconds, and Update consumes the flag,
 * schedules the next reset and rolls a direction. Offline it spawns directly; online only the
 * master rolls and broadcasts to all clients. Each spawn lights one signal yellow, turns it red
 * and enables a hazard zone after 2 seconds, and switches both off after 8.
 */
using UnityEngine;

public class TrainSpawner : Photon.MonoBehaviour {

	public GameObject train;
	//Spawner positions
	public GameObject rightSpawn;
	public GameObject leftSpawn;
	//Hazard zones
	public GameObject rightHazard;
	public GameObject leftHazard;

	//Signal lights
	public GameObject signalLightL;
	public GameObject signalLightR;
	private SpriteRenderer sLLrend;
	private SpriteRenderer sLRrend;

	public Sprite signalLightOFF;
	public Sprite signalLightYellow;
	public Sprite signalLightRed;

	//Timer
	public float spawnRate;
	bool canSpawn;

	private Vector3 spawn;
	bool hasStarted;
	scrTimer timer;

	void Start () {
		canSpawn = false;
		rightHazard.SetActive (false);
		leftHazard.SetActive (false);
		sLLrend = signalLightL.GetComponent<SpriteRenderer> ();
		sLRrend = signalLightR.GetComponent<SpriteRenderer> ();
		timer = GameObject.Find ("Canvas/Timer").GetComponent<scrTimer> ();
	}

	void Update () {
		// hasStarted limits this to once, even though the timer reads 89 for many frames.
		if (!hasStarted && timer.seconds == 89) {
			Invoke ("SpawnReset", spawnRate);
			hasStarted = true;
		}
		// Each consumption schedules the next, so trains come every spawnRate seconds. Online
		// non-master clients run the same timer but send nothing.
		if (canSpawn == true) {
			canSpawn = false;
			Invoke ("SpawnReset", spawnRate);
			// Integer range gives 1 or 2, an even choice of direction.
			int result = Random.Range(1, 3);
			switch (result) {
			case 1:				//Left->Right
				if (PhotonNetwork.offlineMode)
					LeftRPC ();
				else if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)
					photonView.RPC ("LeftRPC", PhotonTargets.AllViaServer);
				break;
			case 2:				//Right->Left
				if (PhotonNetwork.offlineMode)
					RightRPC ();
				else if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)
					photonView.RPC ("RightRPC", PhotonTargets.AllViaServer);
				break;
			default:
				break;
			}
		}
	}

	void SpawnReset() {
		canSpawn = true;
	}

	[RPC]
	void RightRPC(){
		// RightRPC starts the train at leftSpawn and uses the left signal with rightHazard;
		// LeftRPC mirrors this with the other side.
		spawn = new Vector3 (leftSpawn.transform.position.x, leftSpawn.transform.position.y, 0.0f);
		Instantiate (train, spawn, Quaternion.identity);

		// Looks up an object named trap_Train(Clone) and turns it 180 degrees about Y to mirror
		// its sprite.
		GameObject trainObj = GameObject.Find ("trap_Train(Clone)");
		//Flips the sprite
		trainObj.transform.rotation = trainObj.transform.rotation * Quaternion.Euler (0, 180.0f, 0);

		sLLrend.sprite = signalLightYellow;
		// The signal goes yellow now, red with the hazard at 2 seconds, and off at 8.
		Invoke ("ActivateRight", 2.0f);
		Invoke ("DeactivateRight", 8.0f);
	}

	void ActivateRight() {
		sLLrend.sprite = signalLightRed;
		rightHazard.SetActive (true);

	}
	void DeactivateRight() {
		sLLrend.sprite = signalLightOFF;
		rightHazard.SetActive (false);
	}

	[RPC]
	void LeftRPC(){
		spawn = new Vector3 (rightSpawn.transform.position.x, rightSpawn.transform.position.y, 0.0f);
		Instantiate (train, spawn, Quaternion.identity);
	
		sLRrend.sprite = signalLightYellow;
		Invoke ("ActivateLeft", 2.0f);
		Invoke ("DeactivateLeft", 8.0f);

	}
	void ActivateLeft() {
		sLRrend.sprite = signalLightRed;
		leftHazard.SetActive (true);

	}
	void DeactivateLeft() {
		sLRrend.sprite = signalLightOFF;
		leftHazard.SetActive (false);
	}
}
