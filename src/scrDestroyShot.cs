/*
 * Limits a bullet's life to four seconds and resolves its trigger contacts. Meeting another shot
 * or a trap projectile removes both and reports an analytics code. A shot touching the opposing
 * player, matched by name, removes only itself.
 */
using UnityEngine;

public class scrDestroyShot : MonoBehaviour {

    private AnalyticsHandler ah;

	// Use this for initialization
	void Start () {
        ah = GameObject.Find("VariableManager(Clone)").GetComponent<AnalyticsHandler>();
        Invoke("DestroyObject", 4f);
	}
	
    void DestroyObject()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        
        if(other.tag == "shot")
        {
            // Both shots of a pair get this call; one of them counts the hit.
            if(gameObject.name != "Player2_Shot")
                ah.addHitRate(5);
            Destroy(other.gameObject);
            Destroy(gameObject);
        }

        if(other.tag == "Projectile")
        {
            ah.addHitRate(6);
            Destroy(other.gameObject);
            Destroy(gameObject);
        }

        // These names are set in scrAim.Fire.
        if(gameObject.name == "Player1_Shot" && other.name == "Player2")
        {
            Destroy(gameObject);
        }
        if (gameObject.name == "Player2_Shot" && other.name == "Player1")
        {
            Destroy(gameObject);
        }

    }
}
