/*
 * Turns the object one degree each physics step. After a first wait of 0.2 s, it spawns one of
 * three effect prefabs every 0.15 s at a random offset around its position.
 */
using UnityEngine;

public class DeathrayEffectSpawner : MonoBehaviour {

	public GameObject effect1;
	public GameObject effect2;
	public GameObject effect3;

	private float timer;
	private float angle1;

	// Use this for initialization
	private void Start () 
	{
		timer = Time.time + 0.2f;
	}

	private void FixedUpdate () 
	{
		angle1 ++;

		transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle1));

		if(timer < Time.time)
		{
			timer = Time.time + 0.15f;

			Vector3 RandomPosition = new Vector3(transform.position.x + Random.Range(-0.4f, 0.5f), 
			                                     transform.position.y + Random.Range(-0.5f, 0.3f), 0);

			// With int arguments Random.Range excludes the upper bound, so this yields 1, 2 or 3
			// and the default branch is not reached.
			switch(Random.Range(1, 4))
			{
				case 1:
					Instantiate(effect1, RandomPosition, Quaternion.identity);
					break;

				case 2:
					Instantiate(effect2, RandomPosition, Quaternion.identity);
					break;

				case 3:
					Instantiate(effect3, RandomPosition, Quaternion.identity);
					break;

				default:
					Debug.Log("DeathrayEffectSpawner has a problem");
					break;
			}
		}
	}
}
