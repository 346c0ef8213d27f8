/*
 * A trap bullet that stays harmless for invoketimer seconds, then plays its sound, turns on its
 * collider and flies horizontally toward x = 0. It is destroyed six delays after it spawns.
 */
using UnityEngine;

public class scrTrap4Bullet : MonoBehaviour {
    public float invoketimer;
    public float bulletSpeed;
    private float speed;
    public GameObject efekti;

    // Use this for initialization
    void Start() {
        // When spawned at x ≥ 0, the sprite is mirrored to face left.
        if (gameObject.transform.position.x >= 0)
        {
            Vector3 Scaler = transform.localScale;
            Scaler.x *= -1;
            transform.localScale = Scaler;
        }
        Invoke("Istriggered", invoketimer);
        Destroy(gameObject, invoketimer * 6);
        GetComponent<Collider2D>().enabled = false;
        
    }

    void Istriggered()
    {
        GetComponent<AudioSource>().Play();
        GetComponent<Collider2D>().enabled = true;
        if (gameObject.transform.position.x <= 0)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(bulletSpeed, 0);
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(-bulletSpeed, 0);
        }
    }
}
