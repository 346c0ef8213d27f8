/*
 * While pressed is true, each frame spawns a gib spawner here and sends it the Rocks message.
 */
using UnityEngine;

public class TitleButtonGibs : MonoBehaviour {
	public GameObject gibSpawner;
	private GameObject c;
	private bool pressed;
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (pressed == true) {
			c = Instantiate (gibSpawner, transform.position, Quaternion.identity) as GameObject;
			c.SendMessage ("Rocks");
		}

	}
}
