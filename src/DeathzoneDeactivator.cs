/*
 * Hides its object once deactivateTime seconds have passed since the last OnActivation call,
 * checked each physics step.
 */
using UnityEngine;

public class DeathzoneDeactivator : MonoBehaviour {

	public float deactivateTime;
	private float timer;

	public void OnActivation()
	{
		timer = Time.time + deactivateTime;
	}

	private void FixedUpdate()
	{
		if(Time.time > timer)
		{
			gameObject.SetActive(false);
		}
	}
}
