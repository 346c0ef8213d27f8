/*
 * Jitters an effect sprite around its parent: every 0.2 seconds it re-anchors 0.24 units below the
 * parent, jumps by a random offset and turns by a random 10 to 49 degrees.
 */
using UnityEngine;

public class UppercutEffect : MonoBehaviour {

    Vector3 startPos;
    private float timer;
    private float angle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
		if(this.timer < Time.time) {
			this.timer = Time.time + 0.2f;
			startPos = new Vector3(this.transform.parent.transform.position.x, transform.parent.transform.position.y - 0.24f, 0);
			this.transform.position = startPos;
			this.transform.position = new Vector3(this.transform.position.x + Random.Range(-0.4f, 0.5f), this.transform.position.y + Random.Range(-0.5f, 0.3f), 0f);
			float randomRotationSpeed = Random.Range (10, 50);
			// Integer Random.Range excludes its upper bound, so this picks 1 or 2.
			switch (Random.Range(1,3))
			{
			case 1:
				angle += randomRotationSpeed;
				break;
			case 2:
				angle -= randomRotationSpeed;
				break;
			default:
				break;
			}
			this.transform.rotation = Quaternion.Euler (new Vector3(0, 0, angle));
		}
	
	}
}
