using UnityEngine;

public class Cloud : MonoBehaviour
{	
	public Sprite[] cloudSprite;
	float maxY = 7.5f;
	float minY;
	
	float minSize = 0.2f;
	
	float size;
	Vector3 newSize;

	SpriteRenderer rend;

	void Start ()
	{
		if (Application.loadedLevelName == "stage3") { //spawn all the way on the ground in stage 3
			minY = -1.5f;
		} else  {
			minY = 1.5f;
		}
	

		transform.parent = GameObject.Find ("Container").transform;
		rend = GetComponent<SpriteRenderer> ();		
		rend.sprite = cloudSprite [Random.Range (0, cloudSprite.Length)]; //randomly select the cloud
		transform.position = new Vector3 (transform.position.x, Random.Range (minY, maxY), 0); //new vector3 hight
		size = Random.Range (minSize, 1);
		newSize = new Vector3 (size, size, size);
		transform.localScale = newSize; //new vector3 scale
		rend.sortingOrder = Mathf.RoundToInt (size * 100) * -1; //make the clouds furthest in the background renderer.
	}

	void FixedUpdate ()
	{
		transform.Translate (new Vector3 (Time.deltaTime * -size, 0, 0)); //cloud movement
		if (transform.position.x < -20) { //destroy clouds when they are out of camera view
			Destroy (gameObject);
		}
		
	}
}
