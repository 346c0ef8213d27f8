/*
 * Moves a projectile in a straight line at 8 units per second along the direction its z rotation
 * faces. Whether it travels with or against that facing is fixed at spawn from which side of x = 0
 * it appeared. The object destroys itself after 5 seconds.
 */
using UnityEngine;

public class Shuriken : MonoBehaviour
{

    private float speed;
    private bool left;
    private bool up;


    private void Start()
    {
        speed = 8.0f;
        // Side is sampled once, here; Update never re-checks it, so crossing x = 0 does not
        // reverse the shuriken.
        if (transform.position.x < 0)
        {
            left = true;
        }
        else
        {
            left = false;
        }

        if (transform.position.y > 0)
        {
            up = true;
        }
        else
        {
            up = false;
        }

        Invoke("destroyer", 5f);
    }

    // Update is called once per frame
    private void Update()
    {
        Vector2 pos = new Vector2(transform.position.x, transform.position.y);

        if (left && !up)
        {
            // Step is (cos z, sin z) × speed × frame time; e.g. z = 0 at 60 fps adds about 0.13 to
            // x per frame, so the 5 s lifetime covers about 40 units.
            pos += new Vector2(Mathf.Cos(transform.eulerAngles.z * Mathf.Deg2Rad) * speed * Time.deltaTime, Mathf.Sin(transform.eulerAngles.z * Mathf.Deg2Rad) * speed * Time.deltaTime);
        }
        if (!left && !up)
        {
            // Spawns at x >= 0 subtract the same step and so travel opposite to their facing.
            pos -= new Vector2(Mathf.Cos(transform.eulerAngles.z * Mathf.Deg2Rad) * speed * Time.deltaTime, Mathf.Sin(transform.eulerAngles.z * Mathf.Deg2Rad) * speed * Time.deltaTime);
        }
        if (!left && up)
        {
            pos -= new Vector2(Mathf.Cos(transform.eulerAngles.z * Mathf.Deg2Rad) * speed * Time.deltaTime, Mathf.Sin(transform.eulerAngles.z * Mathf.Deg2Rad) * speed * Time.deltaTime);
        }
        if (left && up)
        {
            pos += new Vector2(Mathf.Cos(transform.eulerAngles.z * Mathf.Deg2Rad) * speed * Time.deltaTime, Mathf.Sin(transform.eulerAngles.z * Mathf.Deg2Rad) * speed * Time.deltaTime);
        }

        transform.position = pos;
    }

    private void destroyer()
    {
        Destroy(gameObject);
    }
}
