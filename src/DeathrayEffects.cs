/*
 * Detaches a spawned ray effect from its parent. Each physics step it stretches upward, rises and
 * gets its alpha rewritten, and it destroys itself after 0.5 s.
 */
using UnityEngine;

public class DeathrayEffects : MonoBehaviour {

	private float timer;
	private float fadeSpeed;
	private float fadeTime;
	private SpriteRenderer sprite;
	private Color col;
	
	// Use this for initialization
	void Start () 
	{
		sprite = GetComponent<SpriteRenderer>();
        col = sprite.color;

		gameObject.transform.parent = null;

		timer = 0.5f;
		fadeSpeed = 255f;
		fadeTime = 0.5f;

		Invoke("Destroyer", timer);
	}

	private void FixedUpdate()
	{
		float alpha = Mathf.SmoothDamp(0, 0, ref fadeSpeed, fadeTime);

		transform.localScale += new Vector3(0, 0.1f, 0);
		transform.position += new Vector3(0, 0.02f, 0);
		sprite.color = new Vector4(col.r, col.g, col.b, alpha);
		col = sprite.color;
	}

	private void Destroyer()
	{
		Destroy(gameObject);
	}
}
