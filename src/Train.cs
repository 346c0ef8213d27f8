using UnityEngine;

public class Train : MonoBehaviour {

	public GameObject frontZone;
	public GameObject backZone;
	public float trainSpeed;
	bool right;
	ScreenShake ss;

	// Use this for initialization
	void Start () {
		ss = Camera.main.GetComponent<ScreenShake> ();
		//Liikkumissuunnan eristein
		if (transform.position.x > 0.0f) {
			right = true;
			backZone.SetActive (false);
		} else {
			right = false;
			frontZone.SetActive (false);
		}

		Destroy (gameObject.transform.parent.gameObject, 10.0f);
	}
	
	// Update is called once per frame
	void Update () {
		ss.Shake ();
		Vector3 temp = transform.position;
		//Travel direction
		if (right) {
			temp.x -= trainSpeed * Time.deltaTime;
		} else {
			temp.x += trainSpeed * Time.deltaTime;
		}
		//Transform itselp
		transform.position = temp;
	}
}
