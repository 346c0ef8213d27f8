/*
 * Runs two snipers that, while active, fire lasers at the players every five seconds. Update
 * starts TakeAim when the timer runs out. TakeAim marks both players, waits, re-reads their
 * positions and draws one laser from each sniper. It hands each laser's ray to waitAndKill, which
 * two seconds later kills any non-immune player on that ray. SetActive arms or disarms the cycle,
 * and Flash and waitAndKill both check the flag again, so disarming mid-volley cancels the flash
 * and the kill while the drawn lasers still get removed.
 */
using UnityEngine;
using System.Collections;

public class Redneck : MonoBehaviour {
	private GameObject effects;
	private GameObject ef;
	private ScreenShake ss;
	

	public Material linerendererMaterial;
	
	public GameObject redneck1;
	public GameObject redneck2;
	
	private GameObject Laser1;
	private GameObject Laser2;

	private Hazard haz;
	
	private LineRenderer lineRenderer1;
	private LineRenderer lineRenderer2;
	private float timer;
	private bool active;
	
	public int lengthOfLineRenderer;
	public LayerMask raycastMask;
	public LayerMask playerMask;

	/// <summary>
	/// Describes one laser's ray. The same start, direction and distance serve both the visible
	/// line and the later kill check.
	/// </summary>
	public struct Parameters{
		public Vector2 start;
		public Vector2 end;
		public Vector2 direction;
		public float distance;
		
	}
	
	
	private void Start () {
		redneck1 = GameObject.Find ("Redneck1");
		redneck2 = GameObject.Find ("Redneck2");
		timer = Time.time;
		active = false;
		haz = GameObject.Find ("Container").GetComponent<Hazard>();
		ss = Camera.main.GetComponent<ScreenShake>();
		effects = GameObject.Find ("Container/Effects");
	}
	
	
	private void Update () {
		// The next volley is booked 5 seconds ahead when this one starts, and a volley lasts about
		// 4.25 seconds, so volleys do not overlap.
		if (active == true && timer <= Time.time) {
			timer = Time.time + 5;
			StartCoroutine (TakeAim ());
		}
	}
	
	private IEnumerator TakeAim(){
		GameObject player1 = GameObject.Find ("Player1");
		GameObject player2 = GameObject.Find ("Player2");

		
		Vector2 player1Location = player1.transform.position;
		Vector2 player2Location = player2.transform.position;
		// Crosshairs go on the positions read now, but the lasers aim at positions read one second
		// later, so a player who moves off the mark can still be hit.
		crossHair(player1Location,player2Location);
		
		yield return new WaitForSeconds(1);
		
		// Sniper one always aims at Player1 and sniper two at Player2.
		player1Location = player1.transform.position;
		player2Location = player2.transform.position;
		
		Parameters parameters = new Parameters();
		parameters.distance =  100;
		
		lineRenderer1 = new GameObject("Laser1").AddComponent<LineRenderer>();
		lineRenderer1.gameObject.layer = LayerMask.NameToLayer("Overlay");
		lineRenderer1.material = linerendererMaterial;
		lineRenderer1.transform.position = redneck1.transform.position;
		lineRenderer1.SetWidth(0.01f, 0.05f);
		lineRenderer1.SetColors(Color.red, Color.red);
		lineRenderer1.SetVertexCount(2);


		
		parameters.start = redneck1.transform.position;
		parameters.direction = player1Location - parameters.start;
		
		// The visible laser ends at the first raycastMask hit, or at direction times distance past
		// the start when nothing is hit.
		RaycastHit2D hit = Physics2D.Raycast(parameters.start, parameters.direction, parameters.distance, raycastMask);
		if(hit) {
			parameters.end = hit.point;
		} else {
			Debug.Log("ray didnt hit");
			parameters.end = parameters.start + (parameters.direction * parameters.distance);
		}
		
		// Laser one's ray is worked out a second before it is drawn, while laser two is aimed,
		// drawn and armed in the same frame.
		yield return new WaitForSeconds(1);
		
		lineRenderer1.SetPosition(0, parameters.start);
		lineRenderer1.SetPosition(1, parameters.end);
		// Parameters is a struct, so the coroutine gets its own copy, and reusing the local for
		// the second laser leaves the first kill ray unchanged.
		StartCoroutine (waitAndKill (parameters));
		
		lineRenderer2 = new GameObject("Laser2").AddComponent<LineRenderer>();
		lineRenderer2.gameObject.layer = LayerMask.NameToLayer("Overlay");
		lineRenderer2.material = linerendererMaterial;
		lineRenderer2.transform.position = redneck2.transform.position;
		lineRenderer2.SetWidth(0.01f, 0.05f);
		lineRenderer2.SetColors(Color.red, Color.red);
		lineRenderer2.SetVertexCount(2);

		
		parameters.start = redneck2.transform.position;
		parameters.direction = player2Location - parameters.start;
		
		
		hit = Physics2D.Raycast(parameters.start, parameters.direction, parameters.distance, raycastMask);
		if(hit) {
			parameters.end = hit.point;
		} else {
			Debug.Log("ray didnt hit");
			parameters.end = parameters.start + (parameters.direction * parameters.distance);
		}
		
		lineRenderer2.SetPosition(0, parameters.start);
		lineRenderer2.SetPosition(1, parameters.end);
		// Measured from the start of TakeAim, the lasers appear at 2 s, the flash comes at 2.5 s,
		// the kill checks run at 4 s and the lasers are removed at 4.25 s.
		Invoke ("Flash",0.5f);
		StartCoroutine (waitAndKill (parameters));
		// The line renderers are found again by object name so that RemoveLasers can destroy them.
		Laser1 = GameObject.Find ("Laser1");
		Laser2 = GameObject.Find ("Laser2");
		Invoke ("RemoveLasers",2.25f);
		
		
	}
	private IEnumerator waitAndKill(Parameters parameters){
		yield return new WaitForSeconds(2);
		if(active){
			// This ray uses playerMask over the full distance, so a player behind the obstacle
			// that ended the drawn line can still be hit.
			RaycastHit2D[] hits = Physics2D.RaycastAll(parameters.start, parameters.direction, parameters.distance, playerMask);
			Debug.Log(hits.Length);
			
			foreach(RaycastHit2D hit in hits){
				if(hit.collider.tag == "Player"){
					
					PlayerMovement mov = hit.transform.GetComponent<PlayerMovement>();
					
					// Players who are already immune are skipped, and the sniper's own object name
					// is passed to die.
					if (mov && !mov.Immunity) {
						mov.send = true;
						mov.die (this.name);
						mov.SetImmunityTimer();
					}
				}
				
				

				Debug.Log(hit.transform.name);
			}
		}
		
		
	}
	private void Flash(){
		if(active){
		ef = Instantiate(effects,redneck1.transform.position,Quaternion.identity) as GameObject;
		ef.SendMessage("theStart","flash");
		ef = Instantiate(effects,redneck2.transform.position,Quaternion.identity) as GameObject;
		ef.SendMessage("theStart","flash");
		
		ss.Shake();
		}
	}
	private void crossHair(Vector2 p1, Vector2 p2){
		ef = Instantiate(effects,p1,Quaternion.identity) as GameObject;
		ef.SendMessage("theStart","wave");
		ef.GetComponent<SpriteRenderer>().color = Color.red;
		
		ef = Instantiate(effects,p2,Quaternion.identity) as GameObject;
		ef.SendMessage("theStart","wave");
		ef.GetComponent<SpriteRenderer>().color = Color.red;
		
		ef = Instantiate(effects,p1,Quaternion.identity) as GameObject;
		ef.SendMessage("theStart","crossHairP1");
		
		ef = Instantiate(effects,p2,Quaternion.identity) as GameObject;
		ef.SendMessage("theStart","crossHairP2");
		
	}
	private void RemoveLasers(){
		Destroy (Laser1);
		Destroy (Laser2);
	}
	/// <summary>
	/// Arming resets the timer to now, so the first volley starts on the next frame rather than
	/// after five seconds.
	/// </summary>
	public void SetActive(bool value){
		timer = Time.time;
		active = value;
	}
}
