using UnityEngine;
using System.Collections.Generic;

public class CaltropBarrel : Photon.MonoBehaviour
{
	public GameObject caltrop;
	public GameObject gibSpawner;
	GameObject gib;
	private Rigidbody2D rb;

	// Use this for initialization
	void Start ()
	{
		rb = GetComponent<Rigidbody2D> ();
		SetForce ();
	}

	//set the force for throw
	void SetForce ()
	{
		float y = Random.Range (0, 300);
		float x = Random.Range (200, 500);
		if (transform.position.x > 0) {
			x *= -1;
		}

		if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient) {
			photonView.RPC ("SetForceRPC", PhotonTargets.AllViaServer, x, y);
		
		} else if (PhotonNetwork.offlineMode) {
			SetForceRPC (x, y);
		}
	}

	[RPC]
	void SetForceRPC (float x, float y)
	{
		rb.velocity = Vector2.zero;
		rb.AddForce (new Vector2 (x, y));
	}
	
	// Call the function to throw caltrops
	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Ground") {
			List<GameObject> list = new List<GameObject> ();

			//gib 
			gib = Instantiate (gibSpawner, transform.position, Quaternion.identity) as GameObject;
			gib.SendMessage ("Barrel", gameObject.name);

			int i;
			for (i = 0; i < 4; i++) {
				//throwing vector
				float xthrow = 0;
				float ythrow = 0;

				//set throwing vector
				switch (i) {
					case 0:	//far left
						xthrow = -100;
						ythrow = 200;
						break;
					case 1: //centred left
						xthrow = -50;
						ythrow = 300;
						break;
					case 2: //centred right
						xthrow = 50;
						ythrow = 300;
						break;
					case 3: //far right
						xthrow = 100;
						ythrow = 200;
						break;
					default:
						break;
				}
				//throw and instantiate caltrops
				ThrowCaltrop (i, xthrow, ythrow);
				
			}

			i = 0;
			Destroy (gameObject);
		}
	}

	//RPC for throwing caltrops
	void ThrowCaltrop (int i, float x, float y)
	{		
		if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient) {
			photonView.RPC ("ThrowCaltropRPC", PhotonTargets.AllViaServer, i, x, y);
		
		} else if (PhotonNetwork.offlineMode) {
			ThrowCaltropRPC (i, x, y);	
		}
	}

	[RPC]
	void ThrowCaltropRPC (int i, float x, float y)
	{		
		//create the four caltrops in a linear format
		GameObject thrownCaltrop = Instantiate (caltrop, new Vector2 (transform.position.x - 1.5f + (i), transform.position.y), Quaternion.identity) as GameObject;
		thrownCaltrop.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (x, y));
	}
}
