/*
 * Slides a storm background piece left or right each physics step and keeps the strip endless by
 * cloning it. Past x 17 (or -17 when moving left), a piece spawns one successor behind itself. It
 * destroys itself once x passes -17 plus its sprite width (17 minus it when moving left), so with
 * a width of 40 it spawns at 17 and goes at 23.
 */
using UnityEngine;

public class Scrolling : MonoBehaviour {
	public bool right;
	public float speed;
	
	private GameObject storm;
	
	private float spriteWidth;
	
	private bool spawned;

	GameObject c;
	
	float tornadoSpeed;
	float normalSpeed;
	
	// Use this for initialization
	private void Start () {
		storm = gameObject;
		spriteWidth = GetComponent<SpriteRenderer>().sprite.bounds.size.x;

		// Speed is in units per physics step, not per second. While any object named Tornado
		// exists, pieces move ten times faster.
		tornadoSpeed = speed * 10;
		normalSpeed = speed;
	}
	
	private void FixedUpdate(){
		if(right){
			if(GameObject.Find ("Tornado")){
				transform.Translate (Vector3.right * tornadoSpeed);
			}
			else{
				transform.Translate (Vector3.right * normalSpeed);
			}
			
			if (transform.localPosition.x > 17 && !spawned) {
				// The copy is offset by 0.8 of the sprite width, so neighbouring pieces overlap.
				// It is made before spawned is set, so it can spawn its own successor.
				c = Instantiate (storm, new Vector3 (transform.localPosition.x + spriteWidth / 1.25f * -1, 0, 0), Quaternion.identity) as GameObject;
				// Copying the name stops a Clone suffix from piling up with each generation.
				c.name = this.name;
				c.transform.parent = GameObject.Find("Enviroment").transform;
				spawned = true;
			}
			if(transform.localPosition.x > -17 + spriteWidth){
				Destroy (gameObject);
			}
		}
		else if(!right){
			if(GameObject.Find ("Tornado")){
				transform.Translate (Vector3.left * tornadoSpeed);
			}
			else{
				transform.Translate (Vector3.left * normalSpeed);
			}
			if (transform.localPosition.x < -17 && !spawned) {
				c = Instantiate (storm, new Vector3 (transform.localPosition.x + spriteWidth / 1.25f, 0, 0), Quaternion.identity) as GameObject;
				c.name = this.name;
				c.transform.parent = GameObject.Find("Enviroment").transform;
				spawned = true;
			}
			if(transform.localPosition.x < 17 + -spriteWidth){
				Destroy (gameObject);
			}
		}
	}
}
