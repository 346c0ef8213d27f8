/*
 * Drives one debris particle. On start it gets its lifetime, spin and launch force; each fixed
 * step it spins and, for blood or dust, fades.
 */
using UnityEngine;

public class scrGibPhysics : MonoBehaviour {

    private Rigidbody2D rbody;

    /// <summary>
    /// Velocity of the boom gibs vertically
    /// </summary>
    public float VSpeed;
    /// <summary>
    /// Velocity of the boom gibs horizontally
    /// </summary>
    public float HSpeed;
    private float rotation = 350f;
    /// <summary>
    /// Timer to destroy this gameobject
    /// </summary>
    private float destroyTime = 3f;
    /// <summary>
    /// Time it takes for the gib to lose alpha(fade)
    /// </summary>
    private float fadeTime = 1.025f;
    private Color col;
    SpriteRenderer gSprite;

	// Use this for initialization
	void Start () {
        gSprite = GetComponent<SpriteRenderer>();

        // The spin rate becomes a random 0 to 350 degrees per second.
        rotation = Random.Range(0, rotation);

        //gibs
        if (name == "blood" || name == "dust")
        {
            // Kinematic bodies ignore AddForce, so blood and dust only get a random 0 to 3 unit
            // offset and stay put.
            gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
            transform.Translate(new Vector3(Random.Range(0f, 3f), Random.Range(0f, 3f), 0));
        }
        else if (name == "spark")
        {
            destroyTime = 0.2f;
        }
        Destroy(gameObject, destroyTime);

        transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, Random.Range(0, 360)));

        rbody = GetComponent<Rigidbody2D>();
        // Vertical force is biased upward, from -VSpeed to 1.5 × VSpeed.
        rbody.AddForce(Vector2.up * (Random.Range(-VSpeed, VSpeed * 1.5f)));
        rbody.AddForce(Vector2.right * (Random.Range(-HSpeed, HSpeed)));
    }

    void FixedUpdate()
    {
        if (name == "blood" || name == "dust")
        {
            col = gSprite.color;
            // Alpha is divided by 1.025 each fixed step, leaving about 37% after 40 steps.
            gSprite.color = new Vector4(col.r, col.g, col.b, col.a / fadeTime);
        }
        transform.Rotate(Vector3.forward * Time.deltaTime * rotation);
    }
}
