/*
 * Drives blue, red and purple stage lights plus one yellow light from the score. Start darkens
 * blue and red and lights three random picks of each. Every 3 seconds, more lights come on: red
 * when player 1 leads, blue when player 2 leads, one of each on a tie. Three fixed blue/red index
 * pairs merge into a purple light when both would be lit. The arrays need at least 7 blue, 8 red
 * and 3 purple entries for the hard-coded indices.
 */
using UnityEngine;

public class Stage3LightHandler : MonoBehaviour {

    public GameObject[] blueLights;
    public GameObject[] redLights;
    public GameObject[] purpleLights;
    public GameObject yellowLight;
    private float lightTimer;
    private float yellowTimer;

    // Use this for initialization
    void Start () {

        // Purple lights are not touched here, so their scene state carries over.
        foreach (GameObject blue in blueLights)
        {
            blue.SetActive(false);
        }

        foreach (GameObject red in redLights)
        {
            red.SetActive(false);
        }

        // Int Random.Range excludes the upper bound, so any index can be drawn; repeats mean fewer
        // than three distinct lights may come on.
        for (int i = 0; i < 3; i++)
        {
            LightBlue(Random.Range(0, blueLights.Length));
        }

        for (int i = 0; i < 3; i++)
        {
            LightRed(Random.Range(0, redLights.Length));
        }

    }

    // Update is called once per frame
    private void FixedUpdate () {

        // lightTimer starts at 0, so the first check runs on the first physics step and then every
        // 3 s.
        if(lightTimer < Time.time)
        {
            if (scrScore.Player1Score > scrScore.Player2Score)
            {
                LightRed(Random.Range(0, blueLights.Length));
            }
            else if (scrScore.Player1Score < scrScore.Player2Score)
            {
                LightBlue(Random.Range(0, redLights.Length));
            }
            else
            {
                LightBlue(Random.Range(0, blueLights.Length));
                LightRed(Random.Range(0, redLights.Length));
            }

            lightTimer = Time.time + 3;
        }

        // Light up yellow lights
        if(yellowTimer < Time.time)
        {
            // This class only ever switches yellowLight on, re-enabling it every 6 s if something
            // else has turned it off.
            yellowLight.SetActive(true);
            yellowTimer = Time.time + 6;
        }
	    
	}

    // Light up blue light
    private void LightBlue(int value)
    {
        // If there is already a blue and red light, light up a yellow(purple) light
        // Else light up blue
        if(value == 2 && redLights[4].activeInHierarchy || value == 2 && purpleLights[0].activeInHierarchy)
        {
            // && binds tighter than ||, so this branch means value is 2 and either red 4 or purple
            // 0 is lit. Both singles go dark and purple takes over. Pairs: blue 2/red 4 → purple
            // 0, blue 5/red 6 → purple 1, blue 6/red 7 → purple 2.
            blueLights[2].SetActive(false);
            redLights[4].SetActive(false);
            purpleLights[0].SetActive(true);
        } else if(value == 5 && redLights[6].activeInHierarchy || value == 5 && purpleLights[1].activeInHierarchy)
        {
            blueLights[5].SetActive(false);
            redLights[6].SetActive(false);
            purpleLights[1].SetActive(true);
        } else if (value == 6 && redLights[7].activeInHierarchy || value == 6 && purpleLights[2].activeInHierarchy)
        {
            blueLights[6].SetActive(false);
            redLights[7].SetActive(false);
            purpleLights[2].SetActive(true);
        }
        else
        {
            // E.g. value 5 with red 6 and purple 1 both off lights blue 5 alone, until a later red
            // 6 request merges them.
            blueLights[value].SetActive(true);
        }
    }

    // Light up red light
    private void LightRed(int value)
    {
        // Mirrors LightBlue, keyed by red index; once a purple is lit, any further request for
        // either of its singles keeps it lit and both singles dark.
        if (value == 4 && blueLights[2].activeInHierarchy || value == 4 && purpleLights[0].activeInHierarchy)
        {
            redLights[4].SetActive(false);
            blueLights[2].SetActive(false);
            purpleLights[0].SetActive(true);
        }
        else if (value == 6 && blueLights[5].activeInHierarchy || value == 6 && purpleLights[1].activeInHierarchy)
        {
            redLights[6].SetActive(false);
            blueLights[5].SetActive(false);
            purpleLights[1].SetActive(true);
        }
        else if (value == 7 && blueLights[6].activeInHierarchy || value == 7 && purpleLights[2].activeInHierarchy)
        {
            redLights[7].SetActive(false);
            blueLights[6].SetActive(false);
            purpleLights[2].SetActive(true);
        } else
        {
            redLights[value].SetActive(true);
        }
    }
}
