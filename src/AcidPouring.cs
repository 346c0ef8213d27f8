using UnityEngine;

public class AcidPouring : MonoBehaviour {

	public GameObject bubbles;

	// Use this for initialization
	void Start () {
		bubbles.SetActive (false);
		Invoke ("Activate", 0.75f); //enable particles
	
	}

	//set bubbles to active and disable them again after
	void Activate()
	{
		bubbles.SetActive (true);
		Invoke ("DeActivate", 3);
	}

	//disable bubbles
	void DeActivate()
	{
		bubbles.SetActive (false);
	}
}
