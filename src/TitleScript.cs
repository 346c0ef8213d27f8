/*
 * On titleGreenLight, pulses the AnyKey text by fading its alpha out and in while this object
 * shrinks and grows. On that scene or credits, a key press after half a second loads the next
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleScript : MonoBehaviour {
	private Text AnyKey;
	private Color col;
	private bool fade;
	/// <summary>
	/// Alpha is divided by this each fixed step while fading and multiplied while brightening; from
	/// 1 it takes about 41 steps to fall below 0.3.
	/// </summary>
	private float fadeTime = 1.03f;
	private float growSpeed = 1.0005f;

	void Start () {
		if (Application.loadedLevelName == "titleGreenLight") {
			AnyKey = GameObject.Find("Canvas/AnyKey").GetComponent<Text>();
			col = AnyKey.color;
			fade = true;
		}
	}

	void FixedUpdate () {
		if (Application.loadedLevelName == "titleGreenLight") {
			if (fade == true) {
				col = AnyKey.color;
				// The bound check reads the alpha from before this step, so the direction flips
				// one step after crossing 0.3 or 0.99.
				AnyKey.color = new Vector4(col.r, col.g, col.b, col.a / fadeTime);
				if (col.a < 0.3f) {
					fade = false;
				}
				transform.localScale = transform.localScale / growSpeed;
			} else if (fade == false) {
				col = AnyKey.color;
				AnyKey.color = new Vector4 (col.r, col.g, col.b, col.a * fadeTime);
				if (col.a > 0.99f) {
					fade = true;
				}
				transform.localScale = transform.localScale * growSpeed;
			}

		}
		if (Application.loadedLevelName == "titleGreenLight" && Input.anyKeyDown && Time.timeSinceLevelLoad > 0.5f) { //Me ei stondata ennen 0.5 painalluksia
			Application.LoadLevel ("optionsControlsGreenLight");
		}
		if (Application.loadedLevelName == "credits" && Input.anyKeyDown && Time.timeSinceLevelLoad > 0.5f) { //Me ei stondata ennen 0.5 painalluksia
			Application.LoadLevel ("options");
		}
	}
}
