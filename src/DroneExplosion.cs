/*
 * When a collider tagged Missile enters this trigger, it shakes the main camera and destroys the
 * missile. It then enables the assigned death zone and bursts three large and five small dust
 * prefabs from this position.
 */
using UnityEngine;

public class DroneExplosion : MonoBehaviour {

	public GameObject Deathzone;
	public GameObject Dust;
	public GameObject LargeDust;

	private ScreenShake ss;

	// Use this for initialization
	void Start () 
	{
		ss = Camera.main.GetComponent<ScreenShake>();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Missile")
		{
			ss.Shake();
			Destroy(other.gameObject);

			Deathzone.SetActive(true);
			// Called after SetActive so the zone's timer counts from now; a stale timer would hide
			// the zone again on its next physics step.
			Deathzone.GetComponent<DeathzoneDeactivator>().OnActivation();

			Instantiate(LargeDust, transform.position, Quaternion.identity);
			Instantiate(LargeDust, transform.position, Quaternion.identity);
			Instantiate(LargeDust, transform.position, Quaternion.identity);
			Instantiate(Dust, transform.position, Quaternion.identity);
			Instantiate(Dust, transform.position, Quaternion.identity);
			Instantiate(Dust, transform.position, Quaternion.identity);
			Instantiate(Dust, transform.position, Quaternion.identity);
			Instantiate(Dust, transform.position, Quaternion.identity);
		}
	}
}
