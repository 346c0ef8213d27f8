using UnityEngine;

public class BeamSmall : MonoBehaviour
{

	private float timer;
	// Use this for initialization
	void Start ()
	{
		timer = Time.time;
		Invoke ("Destroyer", 3);
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
		if (timer + 0.5f < Time.time) {
			
			if (transform.localScale.x < 0.05f) {
				
				transform.localScale += new Vector3 (0.0015f, 0, 0);
				
			}
			
		}
	}

	void Destroyer ()
	{
		Destroy (gameObject);
	}
}
