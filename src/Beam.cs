/*
 * Runs one large beam: a deadly zone switched on after one second and the object destroyed after
 * four. Meanwhile FixedUpdate widens it and spawns dust.
 */
using UnityEngine;

public class Beam : MonoBehaviour
{
	public GameObject deathzone;
	public GameObject dust;
	public GameObject largeDust;
	public GameObject duster;

	private float timer;
	private float dustTimer;
	
	// Use this for initialization
	void Start ()
	{
		deathzone.SetActive (false);
		timer = Time.time;
		dustTimer = Time.time;
		Invoke ("ActivateDoom", 1);
		Invoke ("Destroyer", 4);
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		//scaling effect
		if (timer + 1 < Time.time) {

			// From a scale of zero, width reaches the 0.1 cap after about 67 steps of 0.0015.
			if (transform.localScale.x < 0.1f) {

				transform.localScale += new Vector3 (0.0015f, 0, 0);
		
			}

		}
		if (dustTimer < Time.time) {
			Instantiate (largeDust, duster.transform.position, Quaternion.identity);
			Instantiate (dust, duster.transform.position, Quaternion.identity);
			dustTimer = Time.time + 0.25f;
		}
	}

	void ActivateDoom ()
	{
		deathzone.SetActive (true);
	}

	void Destroyer ()
	{
		Destroy (gameObject);
	}
}
