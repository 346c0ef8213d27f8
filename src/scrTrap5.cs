/*
 * A rotating trap turret. Every 0.2 seconds for its whole life, it spawns a pair of effects 0.7
 * units to either side. After 2 × timer it fires bullets along its right axis, one every timer
 * seconds, turning a little after each until ammo runs out. After stoptime it refills to ten and
 * resets its angle.
 */
using UnityEngine;

public class scrTrap5 : MonoBehaviour {

    public float rotatespeed;
    public float timer;
    public float stoptime;
    public Rigidbody2D bulletPrefab;
    public float bulletSpeed;
    public float ammo;
    public GameObject efekti;
	// Use this for initialization
	void Start () {

        Invoke("CreateEffect", 0.2f);
        Invoke("ShootBullet", timer * 2);
        transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -120));
    }
	
	void Update () {

        
	}

    void ShootBullet()
    {
        if (ammo > 0)
        {
            Rigidbody2D Bullet = Instantiate(bulletPrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z), gameObject.transform.rotation) as Rigidbody2D;
            Bullet.GetComponent<Rigidbody2D>().velocity = transform.right * bulletSpeed;
            // The turn is rotatespeed × Time.deltaTime of the frame in which the Invoke ran, so
            // the step size depends on frame time.
            transform.rotation = transform.rotation * Quaternion.Euler(new Vector3(0, 0, rotatespeed * Time.deltaTime));
            ammo--;
            Invoke("ShootBullet", timer);
        }
        else
        {
            Invoke("Getmoreammo", stoptime);
        }
    }

    void Getmoreammo()
    {
        ammo = 10;
        Invoke("ShootBullet", timer);
        transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 210));
    }

    void CreateEffect()
    {
        Instantiate(efekti, new Vector3(transform.position.x - 0.7f, transform.position.y, transform.position.z), transform.localRotation);
        Instantiate(efekti, new Vector3(transform.position.x + 0.7f, transform.position.y, transform.position.z), transform.localRotation);
        Invoke("CreateEffect", 0.2f);
    }
}
