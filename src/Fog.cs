/*
 * Gives a cloud a random sprite, a height between -7 and -4, a uniform scale of 1 to 2 and 20%
 * opacity, and places it under Container. It then drifts left at a quarter of its scale per
 * second, so larger clouds move faster, and is destroyed past x = -20.
 */
using UnityEngine;

public class Fog : MonoBehaviour {

	private float size;
	private Vector3 newSize;
	private SpriteRenderer rend;
	public Sprite[] cloudSprite;

    private float maxY = -4f;
    private float minY = -7f;
    private float minSize = 1f;
    private float maxSize = 2f;

    void Start()
    {
		transform.parent = GameObject.Find("Container").transform;

        rend = GetComponent<SpriteRenderer>();
        rend.sprite = cloudSprite[Random.Range(0, cloudSprite.Length)];

        transform.position = new Vector3(transform.position.x, Random.Range(minY, maxY), 0);
		
        size = Random.Range(minSize, maxSize);

		newSize = new Vector3(size, size, size);
		transform.localScale = newSize;

		Color col = rend.color;
		col.a = 0.2f;
		rend.color = new Vector4(col.r, col.g, col.b, col.a);
	}
    
    void FixedUpdate()
    {
        transform.Translate(new Vector3(Time.deltaTime * -size / 4, 0, 0));

        if(transform.position.x < -20)
        {
            Destroy(gameObject);
        }
    }
}
