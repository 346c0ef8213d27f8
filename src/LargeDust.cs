/*
 * Drifts a dust sprite in a fixed direction at 4 units per second while it spins, and destroys it
 * after two seconds.
 */
using UnityEngine;

public class LargeDust : MonoBehaviour {

    private float speed;
    private float angle;
    private float rotation;
    private float fadeSpeed;
    private float fadeTime;
    private SpriteRenderer sprite;
    private Color col;

    void Start() {
        sprite = GetComponent<SpriteRenderer>();
        col = sprite.color;
        speed = 4f;
        fadeSpeed = 255f;
        fadeTime = 1f;
        // This value is used as an angle in radians, so the drift heads between about 57 and 115
        // degrees, always with an upward part.
        rotation = Random.Range(1f, 2f);
        Invoke("Destroy", 2f);
    }

    void Update() {
        Vector2 move = new Vector2(transform.position.x,transform.position.y);
        move += new Vector2(Mathf.Cos(rotation) * speed * Time.deltaTime, Mathf.Sin(rotation) * speed * Time.deltaTime);
        transform.position = move;
        angle -= 2f;
        transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
        // Alpha comes from SmoothDamp, which keeps its velocity in fadeSpeed between frames.
        float alphaValue = Mathf.SmoothDamp(0, 0, ref fadeSpeed, fadeTime);
        sprite.color = new Vector4(col.r, col.g, col.b, alphaValue);
        col = sprite.color;
    }

    void Destroy() {
        Destroy(gameObject);
    }

}
