using UnityEngine;

public class BeamSpawner : Photon.MonoBehaviour
{
	public GameObject beam;
	public GameObject littleBeam;
	GameObject robot;
	GameObject beamPoint1;
	GameObject beamPoint2;
	GameObject beamPoint3;
	GameObject beamPoint4;

	private float timer;
	private int prevRange;

	// Use this for initialization
	void Start ()
	{
		robot = GameObject.Find ("Robot");
		beamPoint1 = GameObject.Find ("BeamPoint1");
		beamPoint2 = GameObject.Find ("BeamPoint2");
		beamPoint3 = GameObject.Find ("BeamPoint3");
		beamPoint4 = GameObject.Find ("BeamPoint4");

		prevRange = 0;

		timer = Time.time + 2;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//fire the beam every 7 seconds - FireSmallBeam(); calls FireBeam()
		if (timer < Time.time) {
			FireSmallBeam(); 

			timer = Time.time + 7; 
		}

	}

	void FireSmallBeam ()
	{
		Instantiate (littleBeam, new Vector2 (robot.transform.position.x, robot.transform.position.y + 11), Quaternion.identity); // Outside photon scope to ensure it always runs
		if ((PhotonNetwork.offlineMode) || (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)) {
			Invoke ("FireBeam", 2);
		}
	}

	void FireBeam ()
	{
		int range = Random.Range (1, 5); //select a random beampoint

		while (range == prevRange) {
			
			range = Random.Range (1, 5);
		} 

		prevRange = range; //set the current range to be previous range for next iteration
	

		Beam (range);
	}

	//RPC to spawn beam to destroy everything in their path
	void Beam (int beamPoint)
	{

		if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient) {
			photonView.RPC ("BeamRPC", PhotonTargets.AllViaServer, beamPoint);

		} else if (PhotonNetwork.offlineMode) {
			BeamRPC (beamPoint);
		}
	}

	[RPC]
	void BeamRPC (int beamPoint)
	{

		switch (beamPoint) {		
			case 1:
				Instantiate (beam, beamPoint1.transform.position, Quaternion.identity);		
				break;
			case 2:		
				Instantiate (beam, beamPoint2.transform.position, Quaternion.identity);
				break;
			case 3:
				Instantiate (beam, beamPoint3.transform.position, Quaternion.identity);
				break;
			case 4:
				Instantiate (beam, beamPoint4.transform.position, Quaternion.identity);
				break;
			default:
				break;

		}

	}

}
