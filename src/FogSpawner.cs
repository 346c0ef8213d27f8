using UnityEngine;

public class FogSpawner : MonoBehaviour {

	public GameObject fog;

	float fogTimer;
	float fogSpawnRate;

	// Use this for initialization
	void Start () 
	{
		fogTimer = 0f;
		fogSpawnRate = 20.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.time > fogTimer)
		{
			Instantiate (fog, new Vector3(20.0f, 0f, 0f), Quaternion.identity);
			fogTimer = Time.time + fogSpawnRate;
		}
	}
}
