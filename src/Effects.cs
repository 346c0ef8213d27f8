using UnityEngine;

public class Effects : MonoBehaviour
{
    public GameObject[] effects; //One prefab per effect, named as the effect theStart is sent.
    public float duration;
    private GameObject ef;

    // Use this for initialization
    void Start()
    {
        // A colour given to this object after theStart, like the snipers' red wave, goes to the effect.
        if (ef)
        {
            ef.GetComponent<SpriteRenderer>().color = GetComponent<SpriteRenderer>().color;
        }
    }

    // Plays the named effect here, then removes this object and the effect with it.
    void theStart(string effect)
    {
        for (int i = 0; i < effects.Length; i++)
        {
            if (effects[i].name == effect)
            {
                ef = Instantiate(effects[i], transform.position, transform.rotation) as GameObject;
                ef.transform.parent = transform;
            }
        }
        Destroy(gameObject, duration);
    }
}
