using UnityEngine;

public class Acid : MonoBehaviour
{
	public float speed;
	public float maxHeight; //max height the acid will rise to
	private float spriteWidth;
	private bool spawned;
	public GameObject acid;

	private float startingPosY;
	private bool isActive;
	 
	private GameObject acidPourSpawn;
	public GameObject acidPour;
	private GameObject acidChild;
	private Vector3 pos;

	// Use this for initialization
	void Start ()
	{
		if (this.name == "trap_happo(Clone)") {
			this.name = "Acid";
			isActive = true;
		
	
			SpriteRenderer mySpriteRenderer = GetComponent<SpriteRenderer> ();		
			spriteWidth = mySpriteRenderer.sprite.bounds.size.x; //get width of current sprite

			

			startingPosY = this.gameObject.transform.localPosition.y;

			//create child clones of itself for horizontal tiling

			pos = transform.position;

			for (int i = 1; i < 25; i++) {

				CreateChild ();
			}
		}


	 	//instantiate acid pouring
		if (acidPour) {
			acidPourSpawn = GameObject.Find ("AcidPouringSpawn");
			Instantiate (acidPour, acidPourSpawn.transform.position, Quaternion.identity);
		}

	}

	void CreateChild ()
	{
		pos = new Vector3 (pos.x + spriteWidth / 2, transform.position.y, 0);
		acidChild = Instantiate (acid, pos, Quaternion.identity) as GameObject;
	

		acidChild.transform.parent = transform;
		acidChild.name = "Acid_s";

	}

	// Update is called once per frame
	void Update ()
	{
		//move upwards until reaches maxHeight
		if (this.name == "Acid") {

			if (isActive) {
				if (gameObject.transform.localPosition.y < maxHeight) {
					transform.Translate (Vector3.up * Time.deltaTime * speed);	
				}




				//offset to create moving effect
				float offset = Time.time * speed;
				GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (offset, 0f);
			} else if (!isActive) {

				if(gameObject.transform.localPosition.y > startingPosY)
				{
					transform.Translate (Vector3.down * Time.deltaTime * speed);
				}

				else
				{
					Destroy (gameObject);
				}
			}

		}

	}


	//turn the acid down - de-activate
	public void Deactivate ()
	{		
		isActive = false;
		Destroy (GetComponent<ParticleSystem> ());


	}
		
}
