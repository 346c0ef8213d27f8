/*
 * Tilts a small lightning segment randomly within plus or minus range and may extend it with
 * another segment at its tip. After 0.8 seconds it lights up and enables its collider, and 0.4
 * seconds later it is destroyed.
 */
using UnityEngine;

public class Lightning_s : MonoBehaviour {

    public GameObject Effects;
    public Transform tip;
    public GameObject salama_s;
    public float range;
    public Sprite[] midSprite;
    public Sprite[] endSprite;
    public Sprite[] startSprite;
    private int rand;
    private GameObject l;
    private GameObject ef;
    private SpriteRenderer rend;
    private Color col;
    public Color normalCol;
    public Color fadeCol;
    private float speed = 0.015f;
    private float duration = 0.4f;
    private float delay = 0.8f;
    private float spawnChance = 0.5f;

    void Activate() {
        rend.color = normalCol;
        GetComponent<Collider2D>().enabled = true;

        Destroy(this.gameObject, duration);
    }

    void Start() {
        name = "Lightning";
        transform.Rotate(0, 0, Random.Range(range * -1, range));
        rend = this.GetComponent<SpriteRenderer>();
        rend.color = fadeCol;
        rand = Random.Range(0, 2);
        // The end sprite stays unless a next segment is spawned, in which case a mid sprite
        // replaces it.
        rend.sprite = endSprite[rand];
        if(Random.Range(0f,1f) < spawnChance) {
            rand = Random.Range(0, 2);
            rend.sprite = midSprite[rand];
            // Offline the prefab is spawned locally. Online only the master spawns it over the
            // network, so on other clients l stays null and the sorting step is skipped.
            if(PhotonNetwork.offlineMode)
                l = Instantiate(salama_s, tip.position, this.transform.rotation) as GameObject;
            else
                if(PhotonNetwork.isMasterClient)
                    l = PhotonNetwork.Instantiate("trap_lightning_small", tip.position, this.transform.rotation, 0);
            if (l != null)
                l.GetComponent<SpriteRenderer>().sortingOrder = rend.sortingOrder + 1;
        }
        Invoke("Activate", delay);
    }
    void delayedEffect() {
        Effect("sparkle");
    }

    void Effect(string eff) {
        ef = Instantiate(Effects, tip.transform.position, Quaternion.identity) as GameObject;
        // The effect does not use the tip position. It is placed at this segment's position,
        // clamped to x ±15 and y ±8.
        ef.transform.position = new Vector3(Mathf.Clamp(transform.position.x, -15, 15), Mathf.Clamp(transform.position.y, -8, 8), 0);
        ef.SendMessage("theStart", eff);
    }

    #region PUN

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if (!PhotonNetwork.offlineMode)
            if (stream.isWriting) {
            }
    }

    #endregion
}
