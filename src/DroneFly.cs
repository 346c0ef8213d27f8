/*
 * Moves a drone in a straight line at 9 units per second along a random angle of 3.5 to 4.25
 * radians, which points down and to the left. The drone is destroyed after 4 s.
 */
using UnityEngine;

public class DroneFly : MonoBehaviour {

	private float speed;
	private float rotation;

	// Use this for initialization
	private void Start () 
	{ 
		speed = 9;
		rotation = Random.Range(3.5f, 4.25f);

		Invoke("Destroy", 4);
	}
	
	// Update is called once per frame
	private void Update () 
	{
		Vector2 position = new Vector2(transform.position.x, transform.position.y);

		position += new Vector2(Mathf.Cos(rotation) * speed * Time.deltaTime, Mathf.Sin(rotation) * speed * Time.deltaTime);

		transform.position = position;
	}

	private void Destroy()
	{
		Destroy(gameObject);
	}
}
