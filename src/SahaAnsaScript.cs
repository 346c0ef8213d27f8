/*
 * Spins a sawblade every physics step and grows a new big or small blade to its set size. After
 * Deactivate it shrinks and destroys itself. The kind is told apart only by clone name, so a blade
 * with any other name spins without resizing.
 */
using UnityEngine;

public class SahaAnsaScript : MonoBehaviour {

	private bool isActive;
	public int speed = 15;
	private float sSize = 0.35f;
	private float sSpeed = 0.004f;
	private float bSize = 0.9f;
	private float bSpeed = 0.008f;
	
	// Use this for initialization
	private void Start () {
		isActive = true;
	}

	// Update is called once per frame
	private void FixedUpdate () {
		transform.Rotate (Vector3.forward * speed);
		if(isActive){
			if(this.name == "trap_sawblade_big(Clone)"){
				// Growth stops once either axis reaches the size. At 0.008 per step, the big blade
				// needs about 113 steps to grow from zero to 0.9.
				if(transform.localScale.x < bSize){
					if(transform.localScale.y < bSize){
						Vector3 v = transform.localScale;
						v.x += bSpeed;
						v.y += bSpeed;
						transform.localScale = v;
					}
				}
			}
			if(this.name == "trap_sawblade_small(Clone)"){
				if(transform.localScale.x < sSize){
					if(transform.localScale.y < sSize){
						Vector3 v = transform.localScale;
						v.x += sSpeed;
						v.y += sSpeed;
						transform.localScale = v;
					}
				}	
			}
		}
		else if(!isActive){
			if(this.name == "trap_sawblade_big(Clone)"){
				Vector3 v = transform.localScale;
				v.x -= bSpeed;
				v.y -= bSpeed;
				transform.localScale = v;
				// Shrinking starts from the current scale, so a blade deactivated mid-growth still
				// ends once x reaches 0.1.
				if(v.x <= 0.1f){
					Destroy(gameObject);
				}
			}
			else if(this.name == "trap_sawblade_small(Clone)"){
				Vector3 v = transform.localScale;
				v.x -= sSpeed;
				v.y -= sSpeed;
				transform.localScale = v;
				if(v.x <= 0.1f){
					Destroy(gameObject);
				}
			}
		}
		
	}

	public void Deactivate(){
		isActive = false;
		// The Hazard component is removed at once, before the shrink finishes.
		Destroy (this.gameObject.GetComponent<Hazard> ());
	}
}
