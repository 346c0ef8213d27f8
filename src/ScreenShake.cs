/*
 * Shakes the camera and briefly freezes game time for hit feedback. Shake jumps to a new random
 * offset around the start position every speed seconds until its end time. HitStop slows time
 * almost to a stop, and Update restores full speed once enough real time has passed.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour {
	private Vector3 originalPos;
	private float speed;
	private float range;
	private float duration;
	private float speedT;
	private float hitStopT;
	private bool shaking;
	private bool frozen;

	public float defSpeed = 0.04f;
	public float defRange = 0.04f;
	public float defDuration = 0.2f;


	
	// Use this for initialization
	private void Start () {
		// Every shake offset is measured from this start position, and the camera snaps back to it
		// when a shake ends.
		originalPos = transform.position;
	}
	
	// Update is called once per frame
	private void Update () {
		if(shaking){
			if(Time.time < duration){
				if(Time.time > speedT){
					transform.position = originalPos;
					transform.Translate(new Vector3(Random.Range(-range,range),Random.Range(-range,range),0));
					speedT = speed + Time.time;
				}	
			}
			else {
				transform.position = originalPos;
				shaking = false;
			}
		}
			
		// Real time is checked here because Time.time barely moves at a timeScale of 0.00001, so a
		// 0.05 second stop measured in game time would last far longer.
		if (frozen == true && Time.realtimeSinceStartup > hitStopT) {
						Time.timeScale = 1;
						frozen = false;
				}	
		
	}
	public void Shake(float Speed, float Range, float Duration){
		speed = Speed;
		range = Range;
		duration = Duration + Time.time;
		shaking = true;
	}
	public void Shake(){
		speed = defSpeed;
		range = defRange;
		duration = defDuration + Time.time;
		shaking = true;
	}
	

	public void HitStop (float dur){
		hitStopT = Time.realtimeSinceStartup + dur;
		Time.timeScale = 0.00001f;
		frozen = true;
	}
}
