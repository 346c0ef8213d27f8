/*
 * Carries players along with a moving crane: entering or leaving this trigger sets or clears a
 * flag for each player, and each LateUpdate adds the velocity of the parent Rigidbody2D to the
 * body of each flagged player. The player lookups are repeated on a trigger whenever one is
 * missing, so the rigidbodies are set before any flag turns true. ResetOnPlatforms lets other code
 * clear a flag without an exit event.
 */
using UnityEngine;

public class CraneInteraction : MonoBehaviour {

	private GameObject Player1;
	private GameObject Player2;
	private Rigidbody2D p1RB;
	private Rigidbody2D p2RB;
	private Rigidbody2D RB;

	private bool OnPlatformPL1;
	private bool OnPlatformPL2;

	// Use this for initialization
	private void Start () 
	{
		Player1 = GameObject.Find("Player1");
		Player2 = GameObject.Find("Player2");
		RB = GetComponentInParent<Rigidbody2D>();
	}

	private void OnTriggerEnter2D(Collider2D player)
	{
		if(!Player1|| !Player2 || !p1RB || !p2RB)
		{	
			Player1 = GameObject.Find("Player1");
			Player2 = GameObject.Find("Player2");
			p1RB = Player1.GetComponent<Rigidbody2D>();
			p2RB = Player2.GetComponent<Rigidbody2D>();
		}

		if(player.name == "Player1")
		{
			OnPlatformPL1 = true;
		}

		if(player.name == "Player2")
		{
			OnPlatformPL2 = true;
		}
	}

	private void OnTriggerExit2D(Collider2D player)
	{
		if(player.name == "Player1")
		{
			OnPlatformPL1 = false;
		}

		if(player.name == "Player2")
		{
			OnPlatformPL2 = false;
		}
	}

	private void LateUpdate()
	{
		if(OnPlatformPL1)
		{
			// Added to, not assigned, so the player's own velocity is kept and the crane's
			// velocity is stacked on top each frame.
			p1RB.velocity += RB.velocity;
		}
		if(OnPlatformPL2)
		{
			p2RB.velocity += RB.velocity;
		}
	}

	public void ResetOnPlatforms(string player)
	{
		if(player == "Player1")
		{
			OnPlatformPL1 = false;
		}
		else if(player == "Player2")
		{
			OnPlatformPL2 = false;
		}
	}
}
