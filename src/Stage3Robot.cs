/*
 * Walks a robot back and forth between two walk points at 1 unit per second, starting leftward. It
 * mirrors direction and firing state into Animator bools. While ActivateBeam(true) is in effect,
 * Update skips movement and the robot holds position.
 */
using UnityEngine;

public class Stage3Robot : MonoBehaviour
{
    private float speed;
    private bool goingLeft;
    private bool beamActive;
    public Transform robotWalkPointLeft;
    public Transform robotWalkPointRight;
    private Animator animator;

	// Use this for initialization
	private void Start () {

        animator = GetComponent<Animator>();
        animator.SetBool("goingLeft", true);
        animator.SetBool("isFiring", false);
        beamActive = false;
        goingLeft = true;
        speed = 1.0f;
	}
	
	// Update is called once per frame
	private void Update () {

        if (!beamActive)
        {
            if (goingLeft)
            {
                // MoveTowards never overshoots and lands exactly on the target once it is within
                // one step, which lets the equality check below fire and turn the robot.
                transform.position = Vector2.MoveTowards(transform.position, robotWalkPointLeft.position, speed * Time.deltaTime);
                if (transform.position == robotWalkPointLeft.position)
                {
                    goingLeft = false;
                    animator.SetBool("goingLeft", false);
                }
            }
            else
            {
                transform.position = Vector2.MoveTowards(transform.position, robotWalkPointRight.position, speed * Time.deltaTime);
                if (transform.position == robotWalkPointRight.position)
                {
                    goingLeft = true;
                    animator.SetBool("goingLeft", true);
                }
            }
        }
	}

    public void ActivateBeam(bool value)
    {
        // Calling with false resumes walking in the same direction as before.
        beamActive = value;
        animator.SetBool("isFiring", value);
    }
}
