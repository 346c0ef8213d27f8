/*
 * Pulses a sprite's alpha between roughly 0.7 and 0.8 on every physics step. Once per activation,
 * it switches its own object off after a random 2 to 10 seconds.
 */
using UnityEngine;

public class Stage3Light : MonoBehaviour
{

    private float offTimer;
    private bool light;
    private Color col;
    private SpriteRenderer sprite;
    private bool fading;

    // Use this for initialization
    private void Start()
    {
        light = true;
        sprite = gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    private void FixedUpdate()
    {
        FadingLight();

        // light is true only on the first step after start or after ShutOff, so only one ShutOff
        // is pending at a time; FixedUpdate does not run while the object is inactive.
        if (light)
        {
            Invoke("ShutOff", Random.Range(2.0f, 10.0f));
            light = false;
        }
    }


    // Fade light in and out
    private void FadingLight()
    {
        col = sprite.color;
        float value;
        if (fading)
        {
            // Trace: alpha 0.79 rises to 0.82, which flips fading on; it then falls 0.79, 0.76,
            // 0.73, 0.70, 0.67 and flips back, so it swings about 0.67 to 0.83.
            value = col.a - 0.03f;
            
            if (value < 0.7f)
            {
                fading = false;
            }
        }
        else
        {
            value = col.a + 0.03f;
            if (value > 0.8f)
            {
                fading = true;
            }
        }

        sprite.color = new Vector4(col.r, col.g, col.b, value);

    }

    // Turn of light
    private void ShutOff()
    {
        light = true;
        gameObject.SetActive(false);
    }
}
