using UnityEngine;
using UnityEngine.UI;

public class BeginCount : Photon.MonoBehaviour
{
		private int visibleSeconds = 3;
		public GameObject player1;
		public GameObject player2;
		[HideInInspector]
		public GameObject p1;
		[HideInInspector]
		public GameObject p2;
		private Text textUI;
	
		public GameObject matchTimer; //the timer that will start after the countdown
		private bool started;
	
		private GameObject pauseFade;
		private GameObject player;
	
	//return started - used in FireZone
		public bool Started ()
		{
				return started;
		}

		void Start ()
		{
				Time.timeScale = 1;
				textUI = GetComponent<Text> ();
				pauseFade = GameObject.Find ("Canvas/PauseFade");

		if (PhotonNetwork.offlineMode) {
						pauseFade.SetActive (false);
						Invoke ("ReduceSeconds", 1);
						p1 = Instantiate (player1, new Vector3 (8.5f, -2.3f, 0), Quaternion.identity)as GameObject;				
						p2 = Instantiate (player2, new Vector3 (-8.5f, -2.3f, 0), Quaternion.identity)as GameObject;

			
				} else {
						visibleSeconds = 4;
						textUI.fontSize = 70;
						textUI.text = "Please wait...";
			
				}

		}

		void Update ()
		{
			//handleText before start and when 2 players enter
				if (PhotonNetwork.offlineMode || (started)) {
						HandleText ();
				}
		//print "waiting for player" before ready in multiplayermode
				if (!PhotonNetwork.offlineMode && PhotonNetwork.inRoom && !started) {
						textUI.text = "Waiting for opponent...";
		
				}
		}
	
	
		public void ReduceSeconds ()
		{	
				pauseFade.SetActive (false);
				if (!PhotonNetwork.offlineMode) { //make room unavailable if not offline
						PhotonNetwork.room.open = false;
						PhotonNetwork.room.visible = false;
				}
				started = true;
		//reduce the countdown starting from 3
				visibleSeconds--; 
				Invoke ("ReduceSeconds", 1);

				if (visibleSeconds == 0 && PhotonNetwork.offlineMode) {
						activate ();	//set the players active
				} else if (visibleSeconds == 0 && !PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient) {
						p1 = PhotonNetwork.Instantiate ("Player1", new Vector3 (8.5f, -2.3f, 0), Quaternion.identity, 0);
						p2 = PhotonNetwork.Instantiate ("Player2", new Vector3 (-8.5f, -2.3f, 0), Quaternion.identity, 0);
						p2.GetPhotonView ().TransferOwnership (2);
				}
				if (visibleSeconds < 0) {
						matchTimer.GetComponent<scrTimer> ().StartCounter ();	//start the match timer - count down
						CancelInvoke ("ReduceSeconds");	//stop the recursive Invoke
						Destroy (gameObject);	//destroy the start counter
				}


		}
	
	//RPC to enable players in multiplayer
		[RPC]
		void activate ()
		{
				p1.SetActive (true);
				p2.SetActive (true);


				if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient) { //send the RPC to others
						photonView.RPC ("activate", PhotonTargets.OthersBuffered);
				}
		}

		void HandleText ()
		{	//print the countdown
				textUI.fontSize = 200;
				if (visibleSeconds > 0) {
						textUI.text = visibleSeconds.ToString ();
				} else {
						textUI.text = "FIGHT!";
				}
		}
}
