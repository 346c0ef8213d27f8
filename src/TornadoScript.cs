/*
 * Moves a tornado toward randomly chosen points and pulls non-immune players toward it
 * horizontally each physics step. Any non-immune player that touches it is flung and has CanMove
 * cleared. Players are found by name in Start, so both must exist then.
 */
using UnityEngine;

public class TornadoScript : MonoBehaviour {
	public Transform[] points;
	public float moveSpeed;
	public float vacuumForce;	
	public float flingForce;	
	private Transform from;
	private Transform to;
	private GameObject p1;
	private GameObject p2;
	private Rigidbody2D rb1;
	private Rigidbody2D rb2;
	private PlayerMovement pMov1;
	private PlayerMovement pMov2;
	public AnimationCurve vacoomCurve;

	void Start () {
		p1 = GameObject.Find ("Player1");
		rb1 = p1.GetComponent<Rigidbody2D> ();
		pMov1 = p1.GetComponent<PlayerMovement> ();
		p2 = GameObject.Find ("Player2");
		rb2 = p2.GetComponent<Rigidbody2D> ();
		pMov2 = p2.GetComponent<PlayerMovement> ();

		from = transform;
		to = points [Random.Range (0, points.Length)];
	}

	void FixedUpdate () {
		if (Vector3.Distance (transform.position, to.position) < 1.0f) {	
			from = transform;
			to = points[Random.Range(0, points.Length)];
		}

		// from is this transform itself, so each step covers the moveSpeed fraction of the
		// remaining distance: with 0.1 and 10 units left, 9 remain. Within 1 unit a new point is
		// picked, possibly the same one.
		transform.position = Vector3.Lerp (from.position, to.position, moveSpeed);
		if(!pMov1.Immunity)
			Vacuum (rb1);
		if(!pMov2.Immunity)
			Vacuum (rb2);
	}

	void Vacuum(Rigidbody2D rb) {
		// Force is horizontal only and scales with the x offset, the curve value at the current
		// distance, and vacuumForce.
		float multiplier = vacoomCurve.Evaluate(Vector3.Distance(transform.position, rb.gameObject.transform.position));
		Vector3 direction = transform.position - rb.gameObject.transform.position;
		rb.AddForce (new Vector3(direction.x * multiplier * vacuumForce, 0, 0), ForceMode2D.Force);
	}

	void Fling(Rigidbody2D rb) {
		rb.velocity = new Vector2(0f, 0f);
		// dice lies between -1 and 2, so the sideways part leans right. Velocity is zeroed first
		// so the impulse alone sets the launch.
		float dice = Random.Range (-1f, 2f);
		rb.AddForce (new Vector2(dice, 1f) * flingForce, ForceMode2D.Impulse);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		//Jos pelaaja ei ole immuuni toiminnolle
		if(other.name == "Player1" && !pMov1.Immunity) {
			Fling(rb1);
			pMov1.CanMove = false;
		}
		else if(other.name == "Player2" && !pMov2.Immunity) {
			Fling(rb2);
			pMov2.CanMove = false;
		}
	}
}
