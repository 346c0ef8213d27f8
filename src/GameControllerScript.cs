/*
 * Runs the arena's hazards and pickups from the physics step: clouds every 1.5 s, lightning every
 * delay seconds while lightningActive, random buffs timed by the scene countdown, and statue darts
 * every statueShootingRate seconds while statuesActive. Random choices are made only by the master
 * client or in offline mode. Buffs and statue shots then reach other clients through buffered
 * RPCs, so players who join later also receive them.
 */
using UnityEngine;

public class GameControllerScript : Photon.MonoBehaviour {
	
	//Buff system
	
	public GameObject BuffSpeed;
	public GameObject BuffPunch;
	public GameObject BuffShot;
	public GameObject BuffImmunity;
	
	public Transform[] BuffSpawns;
	
	public float BuffDuration;
	public float BuffSpawnDelay;
	
	private float buffTimer;
	
	
	public GameObject lightning;
	public Transform lspawn;
	public bool lightningActive;
    
    public GameObject Effects;
    private GameObject ef;
    private GameObject l;
    public float delay = 7.0f;
    private float t;
    public GameObject cloud;
    private float cloudTimer;
    private float cloudSpawnRate = 1.5f;

	//STATUES AND DARTS
	
	public GameObject[] Statues;
	public GameObject Dart;
	public bool statuesActive;
	private float statueTimer;
	private float statueAnimTimer = 1f; //The dart leaves after the shooting animation and its 0.85 s audio cue
	public float statueShootingRate = 15f; //How often a statue randomly shoots
	private int shootingStatue;
	
	private Animator statueAnim;

    private scrTimer timer;

	// Use this for initialization
	private void Start () 
	{
        timer = GameObject.Find("Canvas/Timer").GetComponent<scrTimer>();
		// scrTimer.seconds counts down, so buff deadlines are smaller seconds values; the first
		// buff comes 5 s after start.
		buffTimer = timer.seconds - 5;
        t = Time.time + delay;
    }
    
    private void RemoveBuff()
	{
		Destroy(GameObject.FindGameObjectWithTag("Buff"));
		// This matches the deadline set at spawn, which already counted BuffDuration, so the next
		// buff comes BuffSpawnDelay after this one is removed.
		buffTimer = timer.seconds - BuffSpawnDelay;
	}

    [RPC]
    private void SpawnBuff(int buffSpawn, int buffRand)
    {
        switch(buffRand)
        {
                case 0:
                    Instantiate(BuffSpeed, BuffSpawns[buffSpawn].position, BuffSpawns[buffSpawn].rotation);
                break;
                case 1:
                    Instantiate(BuffPunch, BuffSpawns[buffSpawn].position, BuffSpawns[buffSpawn].rotation);
                break;
                case 2:
                    Instantiate(BuffShot, BuffSpawns[buffSpawn].position, BuffSpawns[buffSpawn].rotation);
                break;
                case 3:
                    Instantiate(BuffImmunity, BuffSpawns[buffSpawn].position, BuffSpawns[buffSpawn].rotation);
                break;
                default:
                break;
        }
        
        Invoke("RemoveBuff", BuffDuration);

        // Only the master forwards the spawn; clients that receive it place the buff and schedule
        // its removal without sending it on.
        if(!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)
        {
            photonView.RPC("SpawnBuff", PhotonTargets.OthersBuffered, buffSpawn, buffRand);
        }
    }
	
	private void FixedUpdate () 
	{
        if (Time.time > cloudTimer)
        {
            Instantiate(cloud, new Vector3(20f, 0f, 0f), Quaternion.identity);
            cloudTimer = Time.time + cloudSpawnRate;
        }

		if(Time.time > t && lightningActive)
        {
            if(PhotonNetwork.isMasterClient || PhotonNetwork.offlineMode)
            {
                float zRot = Random.Range(0f, 360f);
                // Offline uses the local prefab with no rotation; online creates the named
                // resource over the network with a random z rotation.
                if(PhotonNetwork.offlineMode)
                    l = Instantiate(lightning, lspawn.position, Quaternion.identity) as GameObject;
                else
                    l = PhotonNetwork.Instantiate("trap_lightning", lspawn.position, Quaternion.Euler(0, 0, zRot), 0);
                l.SendMessage("resetCount");
                // This name lets the cleanup below find and destroy it once lightningActive is
                // off.
                l.name = "Lightning";
                l.SendMessage("theStart");
                t = Time.time + delay;
            }
        }

		if(!lightningActive)
        {
			if(GameObject.Find("Lightning") || GameObject.Find("Lightning_s"))
			{
				Destroy(GameObject.Find("Lightning"));
				Destroy(GameObject.Find("Lightning_s"));
			}
        }

		if(timer.seconds < buffTimer)
		{
			if(PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
            {
                int buffSpawn = Random.Range(0, BuffSpawns.Length);
                int buffRand = Random.Range(0,4);
                
                SpawnBuff(buffSpawn, buffRand);

                // Lifetime and gap are both added: with 100 s left, BuffDuration 10 and
                // BuffSpawnDelay 20, the next buff comes at 70 s.
                buffTimer = timer.seconds - (BuffSpawnDelay + BuffDuration);
			}
		}
		
		//Statues

		if(Time.time > statueTimer && statuesActive)
		{
            if(PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient)
            {
                statueTimer = Time.time + statueShootingRate;

                // Int Random.Range excludes Statues.Length, so every pick is a valid index.
                int shootingStat = Random.Range(0, Statues.Length);

                statueStartShoot(shootingStat);
            }
		}
	}

    [RPC]
    private void statueStartShoot(int shootingStat)
    {
        // Kept in a field so the delayed statueAudio and statueShoot calls, which take no
        // arguments, know which statue fires.
        shootingStatue = shootingStat;
        statueAnim = Statues[shootingStatue].GetComponent<Animator>();
        statueAnim.SetTrigger("Shoots");
        Invoke("statueAudio", 0.85f);
        Invoke("statueShoot", statueAnimTimer);

        if(!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)
        {
            photonView.RPC("statueStartShoot", PhotonTargets.OthersBuffered, shootingStat);
        }
    }

    private void statueAudio()
    {
        Statues[shootingStatue].GetComponent<AudioSource>().Play();
    }
    
    private void statueShoot()
    {
        Vector3 start = new Vector3(Statues[shootingStatue].transform.position.x, Statues[shootingStatue].transform.position.y, 0);

        // Moves the dart's start half a unit further from x = 0, so statues at positive x fire
        // from their right side.
        if(start.x > 0)
            start.x += 0.5f;
        else
            start.x -= 0.5f;

        GameObject dart = Instantiate(Dart, start, Quaternion.identity) as GameObject;

        dart.name = "trap_dart";
    }

    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (!PhotonNetwork.offlineMode && stream.isWriting)
        {
        }
    }
}
