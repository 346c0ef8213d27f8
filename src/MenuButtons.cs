/*
 * Runs the menu, options, tutorial and level-select screens. Unity UI buttons, toggles and sliders
 * call its public methods, which save choices to PlayerPrefs, show or hide entries of
 * greenLightIcons, or queue a scene change. Start reads the saved controller flags and styles once
 * and, depending on the loaded scene name, shows or hides the icons that match each player's input
 * setup; the options handlers later redraw the same index groups when a choice changes. Update
 * handles Escape for back-navigation, and once the one-second delay queued by ButtonPress has
 * passed it loads the queued scene or quits. A 0.3-second guard in t, reset on each load, makes
 * the press handlers ignore clicks right after a scene appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtons : MonoBehaviour
{
    /// <summary>
    /// Holds the gib spawner most recently created by ButtonGibs; each call overwrites it.
    /// </summary>
    GameObject c;
    /// <summary>
    /// Taken from this same GameObject in Start and used only by ButtonGibs to shake the screen.
    /// </summary>
    ScreenShake ss;
    /// <summary>
    /// Read once in Start from variableManager, so a manager that Update finds later does not
    /// replace it here; used for the quit and page-open stats calls.
    /// </summary>
    AnalyticsHandler ah;

    string[] inputC;
    string[] inputKB;
    /// <summary>
    /// Time before which ButtonPress, ButtonGibs and OpenGreenLight do nothing. Start and
    /// OnLevelWasLoaded set it to now + 0.3, so a scene shown at 12.0 s ignores presses until after
    /// 12.3 s.
    /// </summary>
    float t;
    string s;
    /// <summary>
    /// A null value means no change is queued. ButtonPress sets it, and Update treats the value
    /// "Quit" as a request to exit instead of a scene name.
    /// </summary>
    string sceneToLoad;
    /// <summary>
    /// Update acts on sceneToLoad only once Time.time passes this value, which is set one second
    /// after the press.
    /// </summary>
    float sceneChangeT;

    /// <summary>
    /// The handicap setters store these slider values cast to int, so fractions are cut off: 2.7 is
    /// saved as 2.
    /// </summary>
    public Slider sliderKnockback1HC;
    public Slider sliderKnockback2HC;

    public Slider sliderStunlength1HC;
    public Slider sliderStunlength2HC;

    public Slider sliderPoints1HC;
    public Slider sliderPoints2HC;

    /// <summary>
    /// The volume slider; SetVolume saves its value and also applies it to AudioListener.volume.
    /// </summary>
    public Slider volume;

    /// <summary>
    /// The meaning of each index depends on the scene. In the options-controls scene, 0–1 mark P2's
    /// controller style and 2–3 mark P1's, 4–13 are toggles faded by ButtonFade, 14–16 mark P2's
    /// keyboard style and 17–19 mark P1's.
    /// </summary>
    public GameObject[] greenLightIcons;
    public GameObject variableManager;
    public GameObject networkManager;

    public GameObject gibSpawner;

    /// <summary>
    /// Zero takes the keyboard branches in Start; SetPlayer1Controller and SetPlayer2Controller
    /// store 1, and the OFF variants store 0.
    /// </summary>
    int p1Controller;
    int p2Controller;

    string p1ControllerStyle;
    string p2ControllerStyle;

    string p1KBStyle;
    string p2KBStyle;

    /// <summary>
    /// Resets the press guard whenever a level finishes loading, so a click still in flight from
    /// the previous screen cannot queue a change at once.
    /// </summary>
    void OnLevelWasLoaded()
    {
        t = Time.time + 0.3f;
    }

    void Start()
    {
        // Menus run Photon in offline mode; Update switches it off only when a queued scene is
        // loaded from chooseLevelOnline.
        PhotonNetwork.offlineMode = true;

        t = Time.time + 0.3f;

        ss = GetComponent<ScreenShake>();
        ah = variableManager.GetComponent<AnalyticsHandler>();

        // Instantiated copies carry Unity's "(Clone)" suffix, so this check finds a manager
        // created on an earlier visit and avoids spawning a second one.
        if (Application.loadedLevelName == "chooseLevelOnline" && !GameObject.Find("NetworkManager(Clone)"))
        {
            Instantiate(networkManager);
        }

        // PlayerPrefs.GetInt returns 0 for a missing key, so a player with nothing saved takes the
        // keyboard branches below.
        p1Controller = PlayerPrefs.GetInt("P1_Controller");
        p2Controller = PlayerPrefs.GetInt("P2_Controller");

        p1ControllerStyle = PlayerPrefs.GetString("P1_Style_Controller");
        p2ControllerStyle = PlayerPrefs.GetString("P2_Style_Controller");

        p1KBStyle = PlayerPrefs.GetString("P1_Style_KB");
        p2KBStyle = PlayerPrefs.GetString("P2_Style_KB");

        // Tutorial 1 start
        if (Application.loadedLevelName == "Tutorial1GreenLight")
        {
			// P2
            if (p2Controller == 0)
            {
                // Controller
                greenLightIcons[3].SetActive(false);
                // In Tutorial 1, P2's icons 0–2 and 4–6 are two keyboard sets ordered style A, B,
                // then any other value, 3 shows only with a controller, and 7–8 are controller
                // style A and any other value. A keyboard P2 loses 3, 7 and 8, and the style
                // branch keeps one icon from each keyboard set; for example, style B keeps 1 and
                // 5.
                greenLightIcons[7].SetActive(false);
                greenLightIcons[8].SetActive(false);

                // KB
                if (p2KBStyle == "A")
                {
                    greenLightIcons[1].SetActive(false);
                    greenLightIcons[2].SetActive(false);

                    greenLightIcons[5].SetActive(false);
                    greenLightIcons[6].SetActive(false);
                }
                else if (p2KBStyle == "B")
                {
                    greenLightIcons[0].SetActive(false);
                    greenLightIcons[2].SetActive(false);

                    greenLightIcons[4].SetActive(false);
                    greenLightIcons[6].SetActive(false);
                }
                else
                {
                    greenLightIcons[0].SetActive(false);
                    greenLightIcons[1].SetActive(false);

                    greenLightIcons[4].SetActive(false);
                    greenLightIcons[5].SetActive(false);
                }
            }
            else
            {
                // controller
                greenLightIcons[0].SetActive(false);
                // With a controller, all six keyboard icons are hidden and 3 stays visible; the
                // style check then keeps 7 for style A or 8 for anything else.
                greenLightIcons[1].SetActive(false);
                greenLightIcons[2].SetActive(false);

                // KB
                greenLightIcons[4].SetActive(false);
                greenLightIcons[5].SetActive(false);
                greenLightIcons[6].SetActive(false);

                // Style
                if (p2ControllerStyle == "A")
                {
                    greenLightIcons[8].SetActive(false);
                }
                else
                {
                    greenLightIcons[7].SetActive(false);
                }
            }

            // P1
            if (p1Controller == 0)
            {
                // Controller
                greenLightIcons[12].SetActive(false);
                // P1 uses the Tutorial 1 layout shifted by 9: keyboard sets 9–11 and 13–15,
                // controller icon 12, and controller styles 16–17.
                greenLightIcons[16].SetActive(false);
                greenLightIcons[17].SetActive(false);

                // KB
                if (p1KBStyle == "A")
                {
                    greenLightIcons[10].SetActive(false);
                    greenLightIcons[11].SetActive(false);

                    greenLightIcons[14].SetActive(false);
                    greenLightIcons[15].SetActive(false);
                }
                else if (p1KBStyle == "B")
                {
                    greenLightIcons[9].SetActive(false);
                    greenLightIcons[11].SetActive(false);

                    greenLightIcons[13].SetActive(false);
                    greenLightIcons[15].SetActive(false);
                }
                else
                {
                    greenLightIcons[9].SetActive(false);
                    greenLightIcons[10].SetActive(false);

                    greenLightIcons[13].SetActive(false);
                    greenLightIcons[14].SetActive(false);
                }
            }
            else
            {
                // controller
                greenLightIcons[9].SetActive(false);
                // A P1 on a controller hides both keyboard sets, keeps 12, and then keeps 16 for
                // style A or 17 otherwise.
                greenLightIcons[10].SetActive(false);
                greenLightIcons[11].SetActive(false);

                // KB
                greenLightIcons[13].SetActive(false);
                greenLightIcons[14].SetActive(false);
                greenLightIcons[15].SetActive(false);

                // Style
                if (p1ControllerStyle == "A")
                {
                    greenLightIcons[17].SetActive(false);
                }
                else
                {
                    greenLightIcons[16].SetActive(false);
                }
            }

        } // Tutorial1 end

        //Tutorial2 start
        else if (Application.loadedLevelName == "Tutorial2GreenLight")
        {
            //P2
            if (p2Controller == 0)
            {
                //controller
                greenLightIcons[3].SetActive(false);

                // KB
                if (p2KBStyle == "A")
                {
                    // Tutorial 2 has no controller-style icons. P2 uses 0–2 for keyboard styles
                    // and 3 for the controller, and P1 uses 4–6 and 7. A keyboard player keeps
                    // only the icon for their style; for example, P2 with style A keeps 0 and
                    // hides 1 and 2.
                    greenLightIcons[1].SetActive(false);
                    greenLightIcons[2].SetActive(false);
                }
                else if (p2KBStyle == "B")
                {
                    greenLightIcons[0].SetActive(false);
                    greenLightIcons[2].SetActive(false);
                }
                else
                {
                    greenLightIcons[0].SetActive(false);
                    greenLightIcons[1].SetActive(false);
                }
            }
            else
            {
                // controller
                greenLightIcons[0].SetActive(false);
                // With a controller, all three P2 keyboard icons are hidden and icon 3 stays.
                greenLightIcons[1].SetActive(false);
                greenLightIcons[2].SetActive(false);
            }

            //P1
            if (p1Controller == 0)
            {
                // contorller
                greenLightIcons[7].SetActive(false);

                // KB
                if (p1KBStyle == "A")
                {
                    // P1 follows the same pattern as P2 shifted by 4, so style A keeps 4.
                    greenLightIcons[5].SetActive(false);
                    greenLightIcons[6].SetActive(false);
                }
                else if (p1KBStyle == "B")
                {
                    greenLightIcons[4].SetActive(false);
                    greenLightIcons[6].SetActive(false);
                }
                else
                {
                    greenLightIcons[4].SetActive(false);
                    greenLightIcons[5].SetActive(false);
                }
            }
            else
            {
                // controller
                greenLightIcons[4].SetActive(false);
                // A P1 on a controller hides keyboard icons 4–6 and keeps 7.
                greenLightIcons[5].SetActive(false);
                greenLightIcons[6].SetActive(false);
            }
        } // Tutorial 2 end

        //Tutorial3 start
        else if (Application.loadedLevelName == "Tutorial3GreenLight")
        {
            //P2
            if (p2Controller == 0)
            {
                // controller
                greenLightIcons[3].SetActive(false);
                // In Tutorial 3, P2 uses 0–2 for keyboard styles and 3–4 for controller style A
                // and any other value; P1 uses 5–7 and 8–9. A keyboard player hides both
                // controller icons, here 3 and 4.
                greenLightIcons[4].SetActive(false);

                // KB
                if (p2KBStyle == "A")
                {
                    greenLightIcons[1].SetActive(false);
                    greenLightIcons[2].SetActive(false);
                }
                else if (p2KBStyle == "B")
                {
                    greenLightIcons[0].SetActive(false);
                    greenLightIcons[2].SetActive(false);
                }
                else
                {
                    greenLightIcons[0].SetActive(false);
                    greenLightIcons[1].SetActive(false);
                }
            }
            else
            {
                // Controller
                greenLightIcons[0].SetActive(false);
                greenLightIcons[1].SetActive(false);
                greenLightIcons[2].SetActive(false);

                // Style
                if (p2ControllerStyle == "A")
                {
                    // Controller style A keeps icon 3; any other stored value keeps 4.
                    greenLightIcons[4].SetActive(false);
                }
                else
                {
                    greenLightIcons[3].SetActive(false);
                }
            }

            // P1
            if (p1Controller == 0)
            {
                // controller
                greenLightIcons[8].SetActive(false);
                // P1 uses the same layout shifted by 5, so its controller icons are 8 and 9.
                greenLightIcons[9].SetActive(false);

                // KB
                if (p1KBStyle == "A")
                {
                    greenLightIcons[6].SetActive(false);
                    greenLightIcons[7].SetActive(false);
                }
                else if (p1KBStyle == "B")
                {
                    greenLightIcons[5].SetActive(false);
                    greenLightIcons[7].SetActive(false);
                }
                else
                {
                    greenLightIcons[5].SetActive(false);
                    greenLightIcons[6].SetActive(false);
                }
            }
            else
            {
                // Controller
                greenLightIcons[5].SetActive(false);
                // A P1 on a controller hides keyboard icons 5–7, then keeps 8 for style A or 9
                // otherwise.
                greenLightIcons[6].SetActive(false);
                greenLightIcons[7].SetActive(false);

                // Style
                if (p1ControllerStyle == "A")
                {
                    greenLightIcons[9].SetActive(false);
                }
                else
                {
                    greenLightIcons[8].SetActive(false);
                }
            }
        }//Tutorial 3 end

		// options start
        else if (Application.loadedLevelName == "optionsControlsGreenLight")
        {
            // P2
            if (p2Controller == 0)
            {
                // Contorller
                greenLightIcons[0].SetActive(false);
                // For a keyboard P2 in the controls options scene, both controller-style markers
                // are hidden, the keyboard-style toggles 8–10 become clickable, and the
                // controller-style toggles 4–5 fade to half alpha and stop responding.
                greenLightIcons[1].SetActive(false);
            

                ButtonFade(8, true);
                ButtonFade(9, true);
                ButtonFade(10, true);

                ButtonFade(4, false);
                ButtonFade(5, false);

                // Style
                if (p2KBStyle == "A")
                {
                    // Each marker is set both on and off explicitly, so the result does not depend
                    // on how the markers were left in the scene.
                    greenLightIcons[14].SetActive(true);
                    greenLightIcons[15].SetActive(false);
                    greenLightIcons[16].SetActive(false);
                }
                else if (p2KBStyle == "B")
                {
                    greenLightIcons[14].SetActive(false);
                    greenLightIcons[15].SetActive(true);
                    greenLightIcons[16].SetActive(false);
                }
                else
                {
                    greenLightIcons[14].SetActive(false);
                    greenLightIcons[15].SetActive(false);
                    greenLightIcons[16].SetActive(true);
                }
            }
            else
            {
                // Contorller
                ButtonFade(4, true);
                // This mirrors the keyboard case: controller toggles 4–5 are enabled, keyboard
                // toggles 8–10 are faded, and all keyboard markers are hidden.
                ButtonFade(5, true);

                ButtonFade(8, false);
                ButtonFade(9, false);
                ButtonFade(10, false);

                // KB
                greenLightIcons[14].SetActive(false);
                greenLightIcons[15].SetActive(false);
                greenLightIcons[16].SetActive(false);

                // Controller
                if (p2ControllerStyle == "A")
                {
                    // Style A shows marker 0; any other stored value shows marker 1.
                    greenLightIcons[0].SetActive(true);
                    greenLightIcons[1].SetActive(false);
                }
                else
                {
                    greenLightIcons[1].SetActive(true);
                    greenLightIcons[0].SetActive(false);
                }
            }
            // P1
            if (p1Controller == 0)
            {
                // Contorller
                greenLightIcons[2].SetActive(false);
                // P1 uses 2–3 for controller markers, 6–7 for controller toggles, 11–13 for
                // keyboard toggles and 17–19 for keyboard markers.
                greenLightIcons[3].SetActive(false);

                ButtonFade(11, true);
                ButtonFade(12, true);
                ButtonFade(13, true);

                ButtonFade(6, false);
                ButtonFade(7, false);

                // KB
                if (p1KBStyle == "A")
                {
                    greenLightIcons[17].SetActive(true);
                    greenLightIcons[18].SetActive(false);
                    greenLightIcons[19].SetActive(false);
                }
                else if (p1KBStyle == "B")
                {
                    greenLightIcons[17].SetActive(false);
                    greenLightIcons[18].SetActive(true);
                    greenLightIcons[19].SetActive(false);
                }
                else
                {
                    greenLightIcons[17].SetActive(false);
                    greenLightIcons[18].SetActive(false);
                    greenLightIcons[19].SetActive(true);
                }
            }
            else
            {
                // Contorller
                ButtonFade(6, true);
                ButtonFade(7, true);

                ButtonFade(11, false);
                ButtonFade(12, false);
                ButtonFade(13, false);

                // KB
                greenLightIcons[17].SetActive(false);
                greenLightIcons[18].SetActive(false);
                greenLightIcons[19].SetActive(false);

                // Controller
                if (p1ControllerStyle == "A")
                {
                    greenLightIcons[2].SetActive(true);
                    greenLightIcons[3].SetActive(false);
                }
                else
                {
                    greenLightIcons[3].SetActive(true);
                    greenLightIcons[2].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Enables or disables the Toggle on greenLightIcons[value] and sets alpha to 1 or 0.5 on the
    /// first Image and first Text found on that object or its children. The Text takes the Image's
    /// RGB as well, not its own. For example, ButtonFade(4, false) leaves toggle 4 unclickable at
    /// half opacity.
    /// </summary>
    void ButtonFade(int value, bool enable)
    {
        // Color is a struct, so changing d affects nothing until it is assigned back below.
        Color d = greenLightIcons[value].GetComponentInChildren<Image>().color;

        if (enable == true)
        {
            greenLightIcons[value].GetComponent<Toggle>().enabled = true;
            d.a = 1;
        }
        else
        {
            greenLightIcons[value].GetComponent<Toggle>().enabled = false;
            d.a = 0.5f;
        }
        greenLightIcons[value].GetComponentInChildren<Image>().color = d;
        greenLightIcons[value].GetComponentInChildren<Text>().color = d;
    }

    void Update()
    {
        // Unity's bool test on objects also treats destroyed objects as missing, so this refills
        // variableManager from a spawned clone when the field is empty; ah is not refreshed.
        if (!variableManager && GameObject.Find("VariableManager(Clone)"))
        {
            variableManager = GameObject.Find("VariableManager(Clone)");
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape maps top-level screens and the first tutorial to the main menu and the
            // options sub-pages to options; later tutorials step back one page. Any other scene
            // ignores Escape.
            if (Application.loadedLevelName == "chooseLevel"
                 || Application.loadedLevelName == "chooseLevelOnline"
                     || Application.loadedLevelName == "credits"
                         || Application.loadedLevelName == "options"
                            || Application.loadedLevelName == "Tutorial1GreenLight")
            {
                Application.LoadLevel("menuGreenLight");
            }
            else if (Application.loadedLevelName == "optionsHandicap"
                            || Application.loadedLevelName == "optionsControlsGreenLight"
                                || Application.loadedLevelName == "optionsScreen"
                                    || Application.loadedLevelName == "optionsSound")
            {
                Application.LoadLevel("options");
            }

            // Tutorial section start
            else if (Application.loadedLevelName == "Tutorial2GreenLight")
            {
                Application.LoadLevel("Tutorial1GreenLight");
            }
            else if (Application.loadedLevelName == "Tutorial3GreenLight")
            {
                Application.LoadLevel("Tutorial2GreenLight");
            }
            else if (Application.loadedLevelName == "Tutorial4GreenLight")
            {
                Application.LoadLevel("Tutorial3GreenLight");
            }
        }

        // The check only runs after the one-second delay from ButtonPress. For example, a press at
        // 5.0 s acts on the first frame after 6.0 s.
        if (sceneToLoad != null && Time.time > sceneChangeT)
        {
            if (sceneToLoad == "Quit")
            {
                // The early return keeps "Quit" from ever being passed to LoadLevel.
                Application.Quit();
                return;
            }
            else if (Application.loadedLevelName == "chooseLevelOnline")
            {
                // Leaving the online level select turns offline mode off before the load, so the
                // next scene runs with real Photon networking; other scenes keep the offline mode
                // set in Start.
                PhotonNetwork.offlineMode = false;
            }

            Application.LoadLevel(sceneToLoad);
        }
    }

    void OnApplicationQuit()
    {
        // Passes "quitGame" to the handler captured in Start when the application exits.
        ah.SendStats("quitGame");
    }

    /// <summary>
    /// Called by UI buttons with a scene name or "Quit". A second press before the first fires
    /// replaces the target and restarts the one-second delay; for example, presses at 5.0 s and 5.5
    /// s load only the second scene, after 6.5 s.
    /// </summary>
    public void ButtonPress(string scene)
    {
        if (Time.time > t)
        {
            sceneToLoad = scene;
            sceneChangeT = Time.time + 1.0f;
        }
    }

    //gibs for online menu
    public void ButtonGibs(string name)
    {
        if (Time.time > t)
        {
            // Finds the pressed object by name, spawns gibSpawner at its position, and calls any
            // Rocks method on the spawned object through SendMessage. It then shakes the screen
            // and deactivates the object, after which GameObject.Find no longer returns it.
            GameObject g = GameObject.Find(name);
            c = Instantiate(gibSpawner, g.transform.position, Quaternion.identity) as GameObject;
            c.SendMessage("Rocks");
            ss.Shake();
            g.SetActive(false);
        }
    }

    public void OpenGreenLight()
    {
        if (Time.time > t)
        {
            // Web player builds open the page through browser JavaScript in a new tab; other
            // builds use Application.OpenURL. Both paths then report "greenLight".
            if (Application.isWebPlayer)
            {
                Application.ExternalEval("w=window.open('http://steamcommunity.com/sharedfiles/filedetails/?id=478267953','_blank')");
            }
            else
            {
                Application.OpenURL("http://steamcommunity.com/sharedfiles/filedetails/?id=478267953");
            }
            ah.SendStats("greenLight");
        }
    }

    public void EndGame()
    {
        // Resets the static score fields on scrScore. Only while Photon is online is the
        // NetworkManager clone's Connected flag cleared before Photon disconnects.
        scrScore.Player1Score = 0;
        scrScore.Player2Score = 0;
        if (PhotonNetwork.offlineMode == false)
        {
            GameObject g = GameObject.Find("NetworkManager(Clone)");
            g.GetComponent<NetworkManager>().Connected = false;
            PhotonNetwork.Disconnect();
        }
    }

    /// <summary>
    /// Shows the explanation text under Canvas/Texts for "knockback", "stun" or "points"; any other
    /// key does nothing.
    /// </summary>
    public void TurnOnExplanation(string val)
    {
        switch (val)
        {
            case "knockback":
                GameObject.Find("Canvas/Texts/KnockbackExp").SetActive(true);
                break;
            case "stun":
                GameObject.Find("Canvas/Texts/StunExp").SetActive(true);
                break;
            case "points":
                GameObject.Find("Canvas/Texts/PointsExp").SetActive(true);
                break;
        }
    }

    /// <summary>
    /// This is the counterpart of TurnOnExplanation and hides the same three texts by the same
    /// keys.
    /// </summary>
    public void TurnOffExplanation(string val)
    {
        switch (val)
        {
            case "knockback":
                GameObject.Find("Canvas/Texts/KnockbackExp").SetActive(false);
                break;
            case "stun":
                GameObject.Find("Canvas/Texts/StunExp").SetActive(false);
                break;
            case "points":
                GameObject.Find("Canvas/Texts/PointsExp").SetActive(false);
                break;
        }
    }

	#region SetParameters
	// Player 1
    public void SetPlayer1Controller()
    {
        // Saves controller mode for P1 and redraws P1's section the way Start does in the controls
        // options. The style is read from PlayerPrefs rather than the cached field, because
        // ChangeController1 updates only PlayerPrefs.
        PlayerPrefs.SetInt("P1_Controller", 1);

        ButtonFade(6, true);
        ButtonFade(7, true);

        ButtonFade(11, false);
        ButtonFade(12, false);
        ButtonFade(13, false);

        greenLightIcons[17].SetActive(false);
        greenLightIcons[18].SetActive(false);
        greenLightIcons[19].SetActive(false);

        if (PlayerPrefs.GetString("P1_Style_Controller") == "A")
        {
            greenLightIcons[2].SetActive(true);
            greenLightIcons[3].SetActive(false);
        }
        else
        {
            greenLightIcons[3].SetActive(true);
            greenLightIcons[2].SetActive(false);
        }
    }

    public void SetPlayer1ControllerOFF()
    {
        PlayerPrefs.SetInt("P1_Controller", 0);

        // The saved keyboard style names the toggle to switch on; for example, "B" finds
        // Canvas/Player1KBStyles/B. ChangeKBStyle1 then reapplies the rule that P2 may not use
        // that style.
        GameObject.Find("Canvas/Player1KBStyles/" + PlayerPrefs.GetString("P1_Style_KB")).GetComponent<Toggle>().isOn = true;
        ChangeKBStyle1(PlayerPrefs.GetString("P1_Style_KB"));

        ButtonFade(11, true);
        ButtonFade(12, true);
        ButtonFade(13, true);

        ButtonFade(6, false);
        ButtonFade(7, false);

        if (PlayerPrefs.GetString("P1_Style_KB") == "A")
        {
            greenLightIcons[17].SetActive(true);
            greenLightIcons[18].SetActive(false);
            greenLightIcons[19].SetActive(false);
        }
        else if(PlayerPrefs.GetString("P1_Style_KB") == "B")
        {
            greenLightIcons[17].SetActive(false);
            greenLightIcons[18].SetActive(true);
            greenLightIcons[19].SetActive(false);
        }
        else
        {
            greenLightIcons[17].SetActive(false);
            greenLightIcons[18].SetActive(false);
            greenLightIcons[19].SetActive(true);
        }

        // Both P1 controller-style markers are hidden last, since keyboard mode shows only
        // keyboard markers.
        greenLightIcons[2].SetActive(false);
        greenLightIcons[3].SetActive(false);
    }

    // Player2
    public void SetPlayer2Controller()
    {
        PlayerPrefs.SetInt("P2_Controller", 1);

        ButtonFade(4, true);
        ButtonFade(5, true);

        ButtonFade(8, false);
        ButtonFade(9, false);
        ButtonFade(10, false);

        greenLightIcons[14].SetActive(false);
        greenLightIcons[15].SetActive(false);
        greenLightIcons[16].SetActive(false);

        if (PlayerPrefs.GetString("P2_Style_Controller") == "A")
        {
            greenLightIcons[0].SetActive(true);
            greenLightIcons[1].SetActive(false);
        }
        else
        {
            greenLightIcons[1].SetActive(true);
            greenLightIcons[0].SetActive(false);
        }
    }

    /// <summary>
    /// This is the P2 counterpart of SetPlayer1ControllerOFF, using the Player2KBStyles toggles,
    /// fade groups 8–10 and 4–5, markers 14–16 and controller markers 0–1.
    /// </summary>
    public void SetPlayer2ControllerOFF()
    {
        PlayerPrefs.SetInt("P2_Controller", 0);

        GameObject.Find("Canvas/Player2KBStyles/" + PlayerPrefs.GetString("P2_Style_KB")).GetComponent<Toggle>().isOn = true;
        ChangeKBStyle2(PlayerPrefs.GetString("P2_Style_KB"));

        ButtonFade(8, true);
        ButtonFade(9, true);
        ButtonFade(10, true);

        ButtonFade(4, false);
        ButtonFade(5, false);

        if (PlayerPrefs.GetString("P2_Style_KB") == "A")
        {
            greenLightIcons[14].SetActive(true);
            greenLightIcons[15].SetActive(false);
            greenLightIcons[16].SetActive(false);
        }
        else if (PlayerPrefs.GetString("P2_Style_KB") == "B")
        {
            greenLightIcons[14].SetActive(false);
            greenLightIcons[15].SetActive(true);
            greenLightIcons[16].SetActive(false);
        }
        else
        {
            greenLightIcons[14].SetActive(false);
            greenLightIcons[15].SetActive(false);
            greenLightIcons[16].SetActive(true);
        }

        greenLightIcons[0].SetActive(false);
        greenLightIcons[1].SetActive(false);
    }

    /// <summary>
    /// The call is ignored unless P1 is saved as using a controller. Any style is saved, but only
    /// "A" or "B" moves the markers, so another value is stored while the markers stay as they
    /// were.
    /// </summary>
    public void ChangeController1(string style)
    {
        if (PlayerPrefs.GetInt("P1_Controller") == 1)
        {
            PlayerPrefs.SetString("P1_Style_Controller", style);
            if (style == "A")
            {
                greenLightIcons[2].SetActive(true);
                greenLightIcons[3].SetActive(false);
            }
            else if (style == "B")
            {
                greenLightIcons[3].SetActive(true);
                greenLightIcons[2].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same as ChangeController1 for P2, with markers 0 and 1.
    /// </summary>
    public void ChangeController2(string style)
    {
        if (PlayerPrefs.GetInt("P2_Controller") == 1)
        {
            PlayerPrefs.SetString("P2_Style_Controller", style);
            if (style == "A")
            {
                greenLightIcons[0].SetActive(true);
                greenLightIcons[1].SetActive(false);
            }
            else if (style == "B")
            {
                greenLightIcons[1].SetActive(true);
                greenLightIcons[0].SetActive(false);
            }
        }
    }

    public void ChangeKBStyle1(string style)
    {
        // Saves P1's keyboard style, then keeps the two players off the same style. If P2 already
        // has it, another P2 toggle is switched on (A moves P2 to B; B or C moves P2 to A), and
        // P2's toggle for this style is made non-interactable while the other two are re-enabled.
        PlayerPrefs.SetString("P1_Style_KB", style);

        switch (style)
        {
            case "A":
                // The log prints P2's stored style after the toggle change, which shows whether
                // that toggle's own handler updated the saved value.
                if (PlayerPrefs.GetString("P2_Style_KB") == style)
                {
                    GameObject.Find("Canvas/Player2KBStyles/B").GetComponent<Toggle>().isOn = true;
                    Debug.Log(PlayerPrefs.GetString("P2_Style_KB"));
                }
                GameObject.Find("Canvas/Player2KBStyles/A").GetComponent<Toggle>().interactable = false;
                GameObject.Find("Canvas/Player2KBStyles/B").GetComponent<Toggle>().interactable = true;
                GameObject.Find("Canvas/Player2KBStyles/C").GetComponent<Toggle>().interactable = true;
                break;
            case "B":
                if (PlayerPrefs.GetString("P2_Style_KB") == style)
                {
                    GameObject.Find("Canvas/Player2KBStyles/A").GetComponent<Toggle>().isOn = true;
                    Debug.Log(PlayerPrefs.GetString("P2_Style_KB"));
                }
                GameObject.Find("Canvas/Player2KBStyles/A").GetComponent<Toggle>().interactable = true;
                GameObject.Find("Canvas/Player2KBStyles/B").GetComponent<Toggle>().interactable = false;
                GameObject.Find("Canvas/Player2KBStyles/C").GetComponent<Toggle>().interactable = true;
                break;
            case "C":
                if (PlayerPrefs.GetString("P2_Style_KB") == style)
                {
                    GameObject.Find("Canvas/Player2KBStyles/A").GetComponent<Toggle>().isOn = true;
                    Debug.Log(PlayerPrefs.GetString("P2_Style_KB"));
                }
                GameObject.Find("Canvas/Player2KBStyles/A").GetComponent<Toggle>().interactable = true;
                GameObject.Find("Canvas/Player2KBStyles/B").GetComponent<Toggle>().interactable = true;
                GameObject.Find("Canvas/Player2KBStyles/C").GetComponent<Toggle>().interactable = false;
                break;
        }

        // The markers are redrawn only when P1 is on keyboard, using the value just saved; a style
        // other than A, B or C leaves them unchanged.
        if (PlayerPrefs.GetInt("P1_Controller") == 0)
        {
            switch (PlayerPrefs.GetString("P1_Style_KB"))
            {
                case "A":
                    greenLightIcons[17].SetActive(true);
                    greenLightIcons[18].SetActive(false);
                    greenLightIcons[19].SetActive(false);
                    break;
                case "B":
                    greenLightIcons[17].SetActive(false);
                    greenLightIcons[18].SetActive(true);
                    greenLightIcons[19].SetActive(false);
                    break;
                case "C":
                    greenLightIcons[17].SetActive(false);
                    greenLightIcons[18].SetActive(false);
                    greenLightIcons[19].SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// This mirrors ChangeKBStyle1 with the players swapped: it saves P2's style, pushes P1 off a
    /// matching style, and greys out that style in P1's toggles.
    /// </summary>
    public void ChangeKBStyle2(string style)
    {
        PlayerPrefs.SetString("P2_Style_KB", style);

        switch (style)
        {
            case "A":
                if (PlayerPrefs.GetString("P1_Style_KB") == style)
                {
                    GameObject.Find("Canvas/Player1KBStyles/B").GetComponent<Toggle>().isOn = true;
                    Debug.Log(PlayerPrefs.GetString("P1_Style_KB"));
                }
                GameObject.Find("Canvas/Player1KBStyles/A").GetComponent<Toggle>().interactable = false;
                GameObject.Find("Canvas/Player1KBStyles/B").GetComponent<Toggle>().interactable = true;
                GameObject.Find("Canvas/Player1KBStyles/C").GetComponent<Toggle>().interactable = true;
                break;
            case "B":
                if (PlayerPrefs.GetString("P1_Style_KB") == style)
                {
                    GameObject.Find("Canvas/Player1KBStyles/A").GetComponent<Toggle>().isOn = true;
                    Debug.Log(PlayerPrefs.GetString("P1_Style_KB"));
                }
                GameObject.Find("Canvas/Player1KBStyles/A").GetComponent<Toggle>().interactable = true;
                GameObject.Find("Canvas/Player1KBStyles/B").GetComponent<Toggle>().interactable = false;
                GameObject.Find("Canvas/Player1KBStyles/C").GetComponent<Toggle>().interactable = true;
                break;
            case "C":
                if (PlayerPrefs.GetString("P1_Style_KB") == style)
                {
                    GameObject.Find("Canvas/Player1KBStyles/A").GetComponent<Toggle>().isOn = true;
                    Debug.Log(PlayerPrefs.GetString("P1_Style_KB"));
                }
                GameObject.Find("Canvas/Player1KBStyles/A").GetComponent<Toggle>().interactable = true;
                GameObject.Find("Canvas/Player1KBStyles/B").GetComponent<Toggle>().interactable = true;
                GameObject.Find("Canvas/Player1KBStyles/C").GetComponent<Toggle>().interactable = false;
                break;
            // Unlike ChangeKBStyle1, an unrecognised style is logged here; it is still saved and
            // no toggle changes.
            default:
                Debug.Log(style);
                break;
        }
        if (PlayerPrefs.GetInt("P2_Controller") == 0)
        {
            switch (PlayerPrefs.GetString("P2_Style_KB"))
            {
                case "A":
                    greenLightIcons[14].SetActive(true);
                    greenLightIcons[15].SetActive(false);
                    greenLightIcons[16].SetActive(false);
                    break;
                case "B":
                    greenLightIcons[14].SetActive(false);
                    greenLightIcons[15].SetActive(true);
                    greenLightIcons[16].SetActive(false);
                    break;
                case "C":
                    greenLightIcons[14].SetActive(false);
                    greenLightIcons[15].SetActive(false);
                    greenLightIcons[16].SetActive(true);
                    break;
            }
        }
    }

    // Handicap
    public void SetPlayer1KnockbackHC()
    {
        // Each handicap setter writes one slider, truncated to an int, under its own PlayerPrefs
        // key.
        PlayerPrefs.SetInt("P1_HC_Knockback", (int)sliderKnockback1HC.value);
    }

    public void SetPlayer2KnockbackHC()
    {
        PlayerPrefs.SetInt("P2_HC_Knockback", (int)sliderKnockback2HC.value);
    }

    public void SetPlayer1StunlengthHC()
    {
        PlayerPrefs.SetInt("P1_HC_Stunlength", (int)sliderStunlength1HC.value);
    }

    public void SetPlayer2StunlengthHC()
    {
        PlayerPrefs.SetInt("P2_HC_Stunlength", (int)sliderStunlength2HC.value);
    }

    public void SetPlayer1PointsHC()
    {
        PlayerPrefs.SetInt("P1_HC_Points", (int)sliderPoints1HC.value);
    }

    public void SetPlayer2PointsHC()
    {
        PlayerPrefs.SetInt("P2_HC_Points", (int)sliderPoints2HC.value);
    }

    // Sound
    public void SetVolume()
    {
        // The value is saved for later sessions and applied at once to the global listener volume.
        PlayerPrefs.SetFloat("Game_Volume", volume.value);
        AudioListener.volume = volume.value;
    }

    // Game Resolution
    public void SetScreenResolution(int value)
    {
        // Switches to a windowed resolution chosen by index; any index other than 0, 1 or 2 does
        // nothing. For example, 1 gives 1280×720 windowed.
        switch (value)
        {
            case 0:
                Screen.SetResolution(1920, 1200, false);
                break;
            case 1:
                Screen.SetResolution(1280, 720, false);
                break;
            case 2:
                Screen.SetResolution(1600, 900, false);
                break;
        }
    }

    public void SetFullscreen()
    {
        // Only the fullscreen flag changes; the current resolution is kept.
        Screen.fullScreen = true;
    }

    public void SetWindowedscreen()
    {
        Screen.fullScreen = false;
    }
	#endregion
}
