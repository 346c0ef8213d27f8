/*
 * Removes its object destroyTimer seconds after it starts.
 */
using UnityEngine;

public class scrEfDestroy : MonoBehaviour {

    public float destroyTimer;

	// Use this for initialization
	void Start () {
        Destroy(gameObject, destroyTimer);
	}

}
