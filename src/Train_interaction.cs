/*
 * Carries a player by making it a child of this object while it stays in the trigger, and releases
 * it on exit or whenever it has Immunity. Players are matched by collider name and looked up by
 * name in Start.
 */
using UnityEngine;

public class Train_interaction : MonoBehaviour {

	public GameObject Player1;
	public GameObject Player2;

	// Use this for initialization
	void Start () {
		Player1 = GameObject.Find ("Player1");
		Player2 = GameObject.Find ("Player2");
	}

	void OnTriggerStay2D(Collider2D player)
	{
		if (player.name == "Player1") {
			if (Player1.GetComponent<PlayerMovement> ().Immunity) {
				Player1.transform.parent = null;
				return;
			}
			Player1.transform.parent = gameObject.transform;
		}

		if (player.name == "Player2") {
			if(Player2.GetComponent<PlayerMovement>().Immunity) {
				Player2.transform.parent = null;
				return;
			}
			Player2.transform.parent = gameObject.transform;
		}
	}

	void OnTriggerExit2D(Collider2D player)
	{
		if (player.name == "Player1") {
			Player1.transform.parent = null;
		}
		
		if (player.name == "Player2") {
			Player2.transform.parent = null;
		}
	}
}
