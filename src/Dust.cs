/*
 * Flings a dust particle outward at 4 units per second along a random angle between 0.1 and 2.9
 * radians, which always has an upward part. The particle is destroyed after 0.4 s.
 */
using UnityEngine;

public class Dust : MonoBehaviour {

	private float speed;
	private float rotation;

	// Use this for initialization
	private void Start () 
	{ 
		speed = 4;
		rotation = Random.Range(0.1f, 2.9f);

		Invoke("Destroy", 0.4f);
	}
	
	// Update is called once per frame
	private void Update () 
	{
		Vector2 position = new Vector2(transform.position.x, transform.position.y);

		position += new Vector2(Mathf.Cos(rotation) * speed * Time.deltaTime, 
		                        Mathf.Sin(rotation) * speed * Time.deltaTime);

		transform.position = position;
	}

	private void Destroy()
	{
		Destroy(gameObject);
	}
}
