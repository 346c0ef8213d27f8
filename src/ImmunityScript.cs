using UnityEngine;

public class ImmunityScript : MonoBehaviour
{
    [HideInInspector]
    public bool visible;
    [HideInInspector]
    public bool blink;
    public float blinkRate = 0.1f;
    private SpriteRenderer rend;

    // Use this for initialization
    void Start()
    {
        rend = GetComponent<SpriteRenderer>();
    }

    // While blinking, the sprite shows for one blinkRate and hides for the next.
    void Update()
    {
        rend.enabled = visible && (!blink || (int)(Time.time / blinkRate) % 2 == 0);
    }
}
