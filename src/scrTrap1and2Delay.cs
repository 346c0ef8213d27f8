/*
 * Disables the trap's collider at start and enables it after invoketimer seconds, so it hits only
 * after the delay.
 */
using UnityEngine;

public class scrTrap1and2Delay : MonoBehaviour {

    public float invoketimer;

	// Use this for initialization
	void Start () {
        Invoke("Istriggered", invoketimer);
        GetComponent<Collider2D>().enabled = false;
	}
	
	void Istriggered()
    {
        GetComponent<Collider2D>().enabled = true;
    }
}
