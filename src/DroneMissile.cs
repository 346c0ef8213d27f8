/*
 * Sends a missile toward the object given to SetGoal. SetGoal turns the missile once to face that
 * object, and Update then moves it there at speed units per second, following the target if it
 * moves.
 */
using UnityEngine;

public class DroneMissile : MonoBehaviour 
{
	private Vector2 goal;
	private GameObject target;
	private bool goalSet = false;
	public float speed;
	
	// Update is called once per frame
	private void Update () 
	{
		if(goalSet)
		{
			var travelSpeed = speed * Time.deltaTime;

			transform.position = Vector2.MoveTowards(transform.position, target.transform.position, travelSpeed);
		}
	}

	public void SetGoal(GameObject tarrget)
	{
		target = tarrget;
		goalSet = true;

		Vector3 vectorToTarget = target.transform.position - transform.position;
		vectorToTarget.Normalize();

		float zAngle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(0f, 0f, zAngle);
	}
}
