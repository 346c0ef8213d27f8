/*
 * Grows its sprite by one unit per axis and lowers alpha by fadevalue every frame, until it is
 * destroyed after destroyTimer seconds.
 */
using UnityEngine;

public class scrScalesizeUp : MonoBehaviour {

    public float fadevalue;

    public float destroyTimer;

	// Use this for initialization
	void Start () {
        Destroy(gameObject, destroyTimer);
	}
	
	void Update () {
        transform.localScale += new Vector3(1, 1, 0);
        GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, fadevalue);
    }
}
