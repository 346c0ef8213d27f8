/*
 * Runs once when the results scene loads. It compares the static match scores kept by scrScore,
 * shows the red, blue or draw banner, and plays the matching clip. It then sends the game-over and
 * hit-rate stats through the AnalyticsHandler on the VariableManager(Clone) object.
 */
using UnityEngine;

public class WinScript : MonoBehaviour {

    public GameObject WinnerRed;
    public GameObject WinnerBlue;
    public GameObject Draw;
    private int winner;
    private AudioSource audio;
    public AudioClip draw;
    public AudioClip win;
    private AnalyticsHandler ah;

	// Use this for initialization
	void Start () {
        //Get AudioSource Component
        audio = GetComponent<AudioSource>();

        ah = GameObject.Find("VariableManager(Clone)").GetComponent<AnalyticsHandler>();

	    //Who Won?
        if (scrScore.Player1Score > scrScore.Player2Score)
        {
            winner = 1;
        }
        else if(scrScore.Player2Score > scrScore.Player1Score)
        {
            winner = 2;
        }

        // winner keeps its default 0 when the scores are equal, so a tie falls through to the draw
        // case.
        switch (winner)
        {
            case 1:
                WinnerRed.SetActive(true);
                audio.clip = win;
                break;
            case 2:
                WinnerBlue.SetActive(true);
                audio.clip = win;
                break;
            default:
                Draw.SetActive(true);
                audio.clip = draw;
                break;
        }

        //Play Audio
        audio.Play();

        ah.SendStats("gameOver");
        ah.SendStats("hitRate");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
