/*
 * Moves an elevator back and forth between its start position and Target, and carries players by
 * parenting them to it while they stay in its trigger. A repeating check runs every 4 s, or every
 * 1 s while the trap is active, and reverses direction only when the elevator is at an end, so the
 * elevator waits there until the next check. TrapActivate spawns sparks, then after 1 s raises the
 * speed from 4 to 10 and enables the death zone; TrapDeactivate turns both back off.
 */
using UnityEngine;
using System.Collections;

public class Elevator : MonoBehaviour {

	private Vector3 TargetPosition;
	private Vector3 StartingPosition;

	public GameObject Target;
	public GameObject Deathzone;

	public bool goingBack;
	public bool trapActive;
	private bool checker;

	private float normalSpeed;
	private float angrySpeed;
	private float delay = 4;
	private float angryDelay = 1;

	public GameObject countdown;

	public GameObject gibSpawner;

	private GameObject g;


	// Use this for initialization
	private void Start ()
	{
		StartingPosition = transform.position;

		TargetPosition = Target.transform.position;

		checker = false;

		normalSpeed = 4;
		angrySpeed = 10;

		Invoke("StartChecker", delay);

		TrapDeactivate();
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if(checker)
		{
			checker = false;

			// The next check is scheduled before the position test, so once Start begins the chain
			// of Invokes it keeps going.
			if(trapActive)
				Invoke("StartChecker", angryDelay);
			else
				Invoke("StartChecker", delay);

			// Vector3 == compares approximately, and MoveTowards lands on the target once it is
			// within one step, so arrival at either end is detected.
			if(transform.position == TargetPosition)
			{
				goingBack = true;
			}
			else if(transform.position == StartingPosition)
			{
				goingBack = false;
			}
		}

		// Movement waits while the countdown object exists and starts once it has been destroyed.
		if(countdown == null)
		{
			if(!goingBack)
			{
				if(trapActive)
				{
					float speed = angrySpeed * Time.deltaTime;
					transform.position = Vector3.MoveTowards(transform.position, TargetPosition, speed);
				}
				else
				{
					float speed = normalSpeed * Time.deltaTime;
					transform.position = Vector3.MoveTowards(transform.position, TargetPosition, speed);
				}
			}
			else if(goingBack)
			{
				if(trapActive)
				{
					float speed = angrySpeed * Time.deltaTime;
					transform.position = Vector3.MoveTowards(transform.position, StartingPosition, speed);
				}
				else
				{
					float speed = normalSpeed * Time.deltaTime;
					transform.position = Vector3.MoveTowards(transform.position, StartingPosition, speed);
				}
			}
		}
	}

	public void TrapActivate()
	{
		StartCoroutine(Activate());
	}

	
	IEnumerator Activate()
	{
		g = Instantiate(gibSpawner, transform.position, Quaternion.identity) as GameObject;
		g.SendMessage("Sparks");

		yield return new WaitForSeconds(1.0f);

		trapActive = true;
		Deathzone.SetActive(true);
	}

	public void TrapDeactivate()
	{
		trapActive = false;
		Deathzone.SetActive(false);
	}

	private void StartChecker()
	{
		checker = true;
	}
	private void OnTriggerStay2D(Collider2D player)
	{
		if(player.name == "Player1")
		{
			player.transform.parent = null;
			player.transform.parent = gameObject.transform;
		}

		if(player.name == "Player2")
		{
			player.transform.parent = null;
			player.transform.parent = gameObject.transform;
		}
	}

	private void OnTriggerExit2D(Collider2D player)
	{
		if(player.name == "Player1")
		{
			player.transform.parent = null;
		}

		if(player.name == "Player2")
		{
			player.transform.parent = null;
		}
	}
}
