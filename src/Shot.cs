/*
 * Animates a shot as three layers spinning about z at different rates and directions. While the
 * shot exists, it drops a trace prefab at its position every 0.05 seconds.
 */
using UnityEngine;

public class Shot : MonoBehaviour
{

    public GameObject layer1;
    public GameObject layer2;
    public GameObject layer3;
    public GameObject shotTrace;

    private float angle1;
    private float angle2;
    private float angle3;
    private float timer;

    private void FixedUpdate()
    {
        // Angles grow per physics step, not per second: layer1 turns 1°, layer2 turns -0.75° and
        // layer3 turns 0.5° each FixedUpdate.
        angle1 += 1;
        layer1.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle1));

        angle2 -= 0.75f;
        layer2.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle2));

        angle3 += 0.5f;
        layer3.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle3));

        // fire effect
        if (timer < Time.time)
        {
            // timer starts at 0, so the first trace spawns on the first step; after that at most
            // one spawns per 0.05 s.
            timer = Time.time + 0.05f;
            Instantator();
        }


    }

    // instance of a slowly fading shot
	private void Instantator()
    {
        // The trace copies only x and y, with z pinned at 1 and an identity rotation, so traces do
        // not inherit the layers' spin.
        Instantiate(shotTrace, new Vector3(transform.position.x, transform.position.y, 1), Quaternion.identity);
    }


}
