using UnityEngine;

public class Crane : MonoBehaviour
{
	public GameObject cranePoint1;
	public GameObject cranePoint2;
	public GameObject cranePoint3;
	public GameObject cranePoint4;
	public GameObject cranePoint5;
	public GameObject craneInteractionzone;

	private Vector2 destination;
	private int prevRand;


	private float speed;
	

	private float timer;
	private bool checker;
	private bool isAngry;
	private float angrySpeed;

	private bool started;

	private BeginCount beginCount;
	private Rigidbody2D rb;

	void Start ()
	{
		beginCount = GameObject.Find ("Canvas/BeginCount").GetComponent<BeginCount> ();


		rb = GetComponent<Rigidbody2D> ();		

		if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient) {
			
			Debug.Log ("Crane Start");
			isAngry = false;
			timer = Time.time + 10;
			speed = 1;
			angrySpeed = 4;
			destination = this.transform.position;
			checker = true;
			Invoke ("SetDestination", 7);
		}

	}

	void Update ()
	{

		//start when begin count, ensure no network issue on directional start time offset
		if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient && !started && beginCount.Started ()) {
			Start ();
			started = true;
		}


		if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient) {
			
			Debug.Log ("Crane Update");

			//deactivation function - control when to move
			if ((Vector2)this.transform.position == destination && checker == false) {
				checker = true;

				//pick a new destination after 1 or 7 seconds
				if (isAngry) {
					Invoke ("SetDestination", 1);
				
				} else {		
					Invoke ("SetDestination", 7);
				}

			}


			float step;
			//check what speed it should use
			if (isAngry) {
				step = angrySpeed * Time.deltaTime;
			} else {
				step = speed * Time.deltaTime;
			}


			// Move crane towards destination using step
			transform.position = Vector2.MoveTowards (this.transform.position, destination, step);

		}

	}

	//pick a new location 
	void SetDestination ()
	{
		if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient) {

			Debug.Log ("Crane SetDestination");
			int rand = Random.Range (1, 6);

			while (rand == prevRand) {
		
				rand = Random.Range (1, 6);
			}

			prevRand = rand;
		
		
			switch (rand) {
				case 1:
					destination = cranePoint1.transform.position;
					break;
				case 2:
					destination = cranePoint2.transform.position;
					break;
				case 3:
					destination = cranePoint3.transform.position;
					break;
				case 4:
					destination = cranePoint4.transform.position;
					break;
				case 5:
					destination = cranePoint5.transform.position;
					break;
				default:
					break;
			}


			checker = false;
		}
	}
	
	
	//makes it so that crane starts heading to attack instead of doing checkpoint sweeps (drones not getting noticed)
	public void Activate (bool value)
	{
		if (PhotonNetwork.offlineMode || PhotonNetwork.isMasterClient) {

			Debug.Log ("Crane Activate");
			
			if (value == true) {
				isAngry = true;
				craneInteractionzone.SetActive (false); //targetting zone deactivate - cannot get noticed
				timer = 0;
			}
			
			if (value == false) {
				isAngry = false;
				craneInteractionzone.SetActive (true); //targetting zone activate - get the attention of crane again
			}
		}

	}



}
