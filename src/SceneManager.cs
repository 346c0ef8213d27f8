/*
 * Sets up each menu scene from saved PlayerPrefs when it loads, choosing the work by the loaded
 * level's name. The title scene writes defaults for any missing control, handicap and volume key
 * and applies the saved volume. The options scenes copy saved values into toggles and sliders
 * found by hierarchy path, and the screen scene shows or hides the resolution choices.
 * player1Controller and player2Controller are static, so values the controls scene reads stay
 * visible to other code afterwards.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {
	public static bool player1Controller;
	public static bool player2Controller;
	public GameObject variableManager;
	private bool resultBool;
	private int resultInt;
	private float resultFloat;
	
	private void Start(){
		// Each default is written only when its key is absent, so saved choices survive every
		// visit to the title scene. The players start on different keyboard styles, C and A.
		if (Application.loadedLevelName == "titleGreenLight") {
			if (!GameObject.Find ("VariableManager(Clone)")) {
				Instantiate (variableManager);
			}
			if (PlayerPrefs.HasKey ("P1_Controller") != true) {
				PlayerPrefs.SetInt ("P1_Controller", 0);
			}
			if (PlayerPrefs.HasKey ("P1_Style_Controller") != true) {
				PlayerPrefs.SetString ("P1_Style_Controller", "B");
			}
			if (PlayerPrefs.HasKey ("P1_Style_KB") != true) {
				PlayerPrefs.SetString ("P1_Style_KB", "C");
			}
			if (PlayerPrefs.HasKey ("P1_HC_Knockback") != true) {
				PlayerPrefs.SetInt ("P1_HC_Knockback", 0);
			}
			if (PlayerPrefs.HasKey ("P1_HC_Stunlength") != true) {
				PlayerPrefs.SetInt ("P1_HC_Stunlength", 0);
			}
			if (PlayerPrefs.HasKey ("P1_HC_Points") != true) {
				PlayerPrefs.SetInt ("P1_HC_Points", 0);
			}
			if (PlayerPrefs.HasKey ("P2_Controller") != true) {
				PlayerPrefs.SetInt ("P2_Controller", 0);
			}
			if (PlayerPrefs.HasKey ("P2_Style_Controller") != true) {
				PlayerPrefs.SetString ("P2_Style_Controller", "B");
			}
			if (PlayerPrefs.HasKey ("P2_Style_KB") != true) {
				PlayerPrefs.SetString ("P2_Style_KB", "A");
			}
			if (PlayerPrefs.HasKey ("P2_HC_Knockback") != true) {
				PlayerPrefs.SetInt ("P2_HC_Knockback", 0);
			}
			if (PlayerPrefs.HasKey ("P2_HC_Stunlength") != true) {
				PlayerPrefs.SetInt ("P2_HC_Stunlength", 0);
			}
			if (PlayerPrefs.HasKey ("P2_HC_Points") != true) {
				PlayerPrefs.SetInt ("P2_HC_Points", 0);
			}
			if (PlayerPrefs.HasKey ("Game_Volume") != true) {
				PlayerPrefs.SetFloat ("Game_Volume", 0.8f);
			}

			// The saved volume applies to all audio through the global listener volume.
			AudioListener.volume = PlayerPrefs.GetFloat ("Game_Volume");
		}
		else if(Application.loadedLevelName == "menuGreenLight"){
			if(Application.isWebPlayer){
				GameObject.Find("Canvas/ButtonQuit").SetActive(false);
			}

		}
		else if(Application.loadedLevelName == "optionsControlsGreenLight"){
			if(PlayerPrefs.GetInt("P1_Controller") == 1){
				player1Controller = true;
			}
			else {
				player1Controller = false;
			}
			SetToggle(player1Controller, "Canvas/Player1Toggles/ToggleControllerOn1");
			SetToggle(!player1Controller, "Canvas/Player1Toggles/ToggleControllerOff1");
			
			// The saved style string is also the toggle's object name. A style one player holds is
			// made non-interactable in the other player's group, so both cannot pick the same
			// layout.
			string style = PlayerPrefs.GetString("P1_Style_KB");
			GameObject.Find("Canvas/Player1KBStyles/"+style).GetComponent<UnityEngine.UI.Toggle>().isOn = true;
			GameObject.Find("Canvas/Player2KBStyles/"+style).GetComponent<UnityEngine.UI.Toggle>().interactable = false;
			
			style = PlayerPrefs.GetString("P1_Style_Controller");
			GameObject.Find("Canvas/Player1ControllerStyles/"+style).GetComponent<UnityEngine.UI.Toggle>().isOn = true;

			
			if(PlayerPrefs.GetInt("P2_Controller") == 1){
				player2Controller = true;
			}
			else {
				player2Controller = false;
			}
			SetToggle(player2Controller, "Canvas/Player2Toggles/ToggleControllerOn2");
			SetToggle(!player2Controller, "Canvas/Player2Toggles/ToggleControllerOff2");
			
			style = PlayerPrefs.GetString("P2_Style_KB");
			GameObject.Find("Canvas/Player2KBStyles/"+style).GetComponent<UnityEngine.UI.Toggle>().isOn = true;
			GameObject.Find("Canvas/Player1KBStyles/"+style).GetComponent<UnityEngine.UI.Toggle>().interactable = false;
			
			style = PlayerPrefs.GetString("P2_Style_Controller");
			GameObject.Find("Canvas/Player2ControllerStyles/"+style).GetComponent<UnityEngine.UI.Toggle>().isOn = true;



		}
		else if(Application.loadedLevelName == "optionsHandicap"){
			SetSlider(PlayerPrefs.GetInt("P1_HC_Knockback"), "Canvas/Knockback1Slider");
			SetSlider(PlayerPrefs.GetInt ("P2_HC_Knockback"), "Canvas/Knockback2Slider");
			SetSlider(PlayerPrefs.GetInt("P1_HC_Stunlength"), "Canvas/Stun1Slider");
			SetSlider(PlayerPrefs.GetInt("P2_HC_Stunlength"), "Canvas/Stun2Slider");
			SetSlider(PlayerPrefs.GetInt("P1_HC_Points"), "Canvas/Points1Slider");
			SetSlider(PlayerPrefs.GetInt("P2_HC_Points"), "Canvas/Points2Slider");
		}
		else if(Application.loadedLevelName == "optionsScreen"){
			// Resolution choices are shown only in a desktop window. Fullscreen or the web player
			// hides them.
			if(!Screen.fullScreen && !Application.isWebPlayer){
				ActivateResolutions();
				CheckResolution();
			}
			else if(Screen.fullScreen || Application.isWebPlayer){
				DeActivateResolutions();
			}

			SetToggle(Screen.fullScreen, "Canvas/FullscreenToggleGroup/FullscreenToggle");
			SetToggle(!Screen.fullScreen, "Canvas/FullscreenToggleGroup/WindowedToggle");
		}
		else if(Application.loadedLevelName == "optionsSound"){
			SetSlider(PlayerPrefs.GetFloat("Game_Volume"),"Canvas/SliderVolume");
		}
	}
	private void CheckResolution(){
		SetToggle(false,"Canvas/ResolutionToggleGroup/1920x1200Toggle");
		SetToggle(false,"Canvas/ResolutionToggleGroup/1600x900Toggle");
		SetToggle(false,"Canvas/ResolutionToggleGroup/1280x720Toggle");
		// Only the width is matched, so any 1600-wide window ticks the 1600x900 toggle. An
		// unmatched width leaves all three off after the reset above.
		switch(Screen.width){
		case 1920:
			SetToggle(true,"Canvas/ResolutionToggleGroup/1920x1200Toggle");
			break;
		case 1600:
			SetToggle(true,"Canvas/ResolutionToggleGroup/1600x900Toggle");
			break;
		case 1280:
			SetToggle(true,"Canvas/ResolutionToggleGroup/1280x720Toggle");
			break;
		default:
			Debug.Log("Weird resolution.");
			break;
		}
	}
	private void SetToggle(bool isOn, string path){
		GameObject.Find(path).GetComponent<UnityEngine.UI.Toggle>().isOn = isOn;
	}
	/// <summary>
	/// Handicap levels are stored as ints and volume as a float, so each has its own overload.
	/// </summary>
	private void SetSlider(int value, string path){
		GameObject.Find(path).GetComponent<UnityEngine.UI.Slider>().value = value;
	}
	private void SetSlider(float value, string path){
		GameObject.Find(path).GetComponent<UnityEngine.UI.Slider>().value = value;
	}
	private void SetText(string value, string path){
		GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text = value;
	}
	public void DeActivateResolutions(){
		resolutions.SetActive(false);
	}
	/// <summary>
	/// Showing the group also re-ticks the toggle for the current width. In the web player the
	/// group stays hidden.
	/// </summary>
	public void ActivateResolutions(){
		if(!Application.isWebPlayer){
			resolutions.SetActive(true);
			CheckResolution();

		}
	}
	
	/// <summary>
	/// Start in the screen scene and both resolution methods use this group, so it must be assigned
	/// before the scene runs.
	/// </summary>
	public GameObject resolutions;
}
