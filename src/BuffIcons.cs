using UnityEngine;

public class BuffIcons : MonoBehaviour
{
	public Texture2D speedBuff;
	public Texture2D punchBuff;
	public Texture2D shotBuff;
	public Texture2D invBuff;
	public int buff;

	// Update is called once per frame
	void Update ()
	{
		// 0 - null, 1 - Speed, 2 - Punch, 3 - Shot, 4 - invincibility
		switch (buff) {
		
		case 0:
				GetComponent<GUITexture> ().texture = null;
				break;
		case 1:
				GetComponent<GUITexture> ().texture = speedBuff; //put the rigth sprite on the texture
				break;
		case 2:	
				GetComponent<GUITexture> ().texture = punchBuff;
				break;
		case 3:
				GetComponent<GUITexture> ().texture = shotBuff;
				break;
		case 4:			
				GetComponent<GUITexture> ().texture = invBuff;
				break;
		}
	}
}
