/*
 * Keeps a caltrop harmless until it touches an object tagged Ground, then enables its death zone.
 */
using UnityEngine;

public class Caltrop : MonoBehaviour
{

	public GameObject deathZone;

	// Use this for initialization
	void Start ()
	{
		deathZone.SetActive (false);
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Ground") {
			deathZone.SetActive (true);
		}
	}
}
