/*
 * While activated, runs a cycle every 5 s: it flies a drone across, then picks two different
 * targets out of five death zones. Two seconds later it fires one missile from each spawn point at
 * those zones. The master client makes the picks and sends them to all clients through the server,
 * so every client aims at the same zones; in offline mode the call is made directly.
 */
using UnityEngine;

public class DroneTrap : Photon.MonoBehaviour {

	public GameObject Deathzone2;
	public GameObject Deathzone3;
	public GameObject Deathzone4;
	public GameObject Deathzone9;
	public GameObject Deathzone10;

	public GameObject missileSpawn1;
	public GameObject missileSpawn2;

	public GameObject missile1;
	public GameObject missile2;

	public GameObject droneSpawn;
	public GameObject drone;

	private bool active;

	private float timer;

	private int random1;
	private int random2;
	private int chosen;

	// Use this for initialization
	void Start () 
	{
		timer = Time.time;
		active = false;

		Deathzone2.SetActive(false);
		Deathzone3.SetActive(false);
		Deathzone4.SetActive(false);
		Deathzone9.SetActive(false);
		Deathzone10.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(active)
		{
			//If cooldown timer is up. Start a cycle
			if(timer < Time.time)
			{
				//fly drone over and come up with random stuff
				Instantiate(drone, droneSpawn.transform.position, Quaternion.identity);

				// Int Random.Range excludes 6, so each pick is 1 to 5, matching the five cases in
				// Missile; the loop rerolls until the second pick differs from the first.
				random1 = Random.Range(1, 6);
				random2 = Random.Range(1, 6);

				while(random2 == random1)
				{
					random2 = Random.Range(1, 6);
				}
			
				if(!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)
				{
					// AllViaServer also delivers the call back to the master, so it fires through
					// the RPC like every other client.
					photonView.RPC("FireMissilesRPC", PhotonTargets.AllViaServer, random1, random2);
				}

				else if(PhotonNetwork.offlineMode)
				{
					FireMissilesRPC(random1, random2);
				}

				// Every client restarts its cooldown, but only the master or an offline game sends
				// missile picks.
				timer = Time.time + 5;
			}
		}
	}

	[RPC]
	private void FireMissilesRPC(int rand1, int rand2)
	{
		random1 = rand1;
		random2 = rand2;

		// The picks are kept in fields because Invoke passes no arguments to FireMissiles.
		Invoke("FireMissiles", 2f);
	}

	private void FireMissiles()
	{
		//Spawn missiles at 2 locations and go towards their position 
		GameObject missileInstance1 = Instantiate(missile1, new Vector2(missileSpawn1.transform.position.x, missileSpawn1.transform.position.y), Quaternion.identity) as GameObject;
		GameObject missileInstance2 = Instantiate(missile2, new Vector2(missileSpawn2.transform.position.x, missileSpawn2.transform.position.y), Quaternion.identity) as GameObject;

		Missile(random1, missileInstance1);
		Missile(random2, missileInstance2);
	}

	private void Missile(int num, GameObject missileInstance)
	{
		//Spawn missiles at 2 locations and go towards their position 

		switch(num)
		{
			case 1:
				missileInstance.GetComponent<DroneMissile>().SetGoal(Deathzone2);
				break;
			case 2:
				missileInstance.GetComponent<DroneMissile>().SetGoal(Deathzone3);
				break;	
			case 3:
				missileInstance.GetComponent<DroneMissile>().SetGoal(Deathzone4);
				break;
			case 4:
				missileInstance.GetComponent<DroneMissile>().SetGoal(Deathzone9);
				break;
			case 5:
				missileInstance.GetComponent<DroneMissile>().SetGoal(Deathzone10);
				break;
			default:
				Debug.Log("something something drone problem");
				break;
		}
	}

	public void Activate()
	{
		active = true;
	}
	public void Deactivate()
	{
		active = false;
	}
}
