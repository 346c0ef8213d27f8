using UnityEngine;

public class Caltrop : MonoBehaviour
{

	public GameObject deathZone;

	// Use this for initialization
	void Start ()
	{
		deathZone.SetActive (false);
	}

	void OnTriggerEnter2D (Collider2D asd)
	{
		if (asd.tag == "Ground") {
			deathZone.SetActive (true);
		}
	}
}
