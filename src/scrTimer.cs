/*
 * Runs the match clock shown in a UI text. StartCounter starts a coroutine that subtracts one
 * every second. Each refresh pads the value and turns the text and a tile red for the last ten
 * seconds; at zero it sends stage stats and loads the win scene. Start also hands the score texts
 * to scrScore.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class scrTimer : Photon.MonoBehaviour {
    public int seconds = 90;
    private Text Timer;
    public GameObject tile;
    SpriteRenderer tileRend;
    public Sprite redTile;
    private GameObject variableManager;
    private AnalyticsHandler ah;

    // Use this for initialization
    void Start () {
        Timer = GetComponent<Text>();
        scrScore.Player1ScoreText = GameObject.Find("Canvas/P1ScoreCtrl");
        scrScore.Player2ScoreText = GameObject.Find("Canvas/P2ScoreCtrl");
        tileRend = tile.GetComponent<SpriteRenderer>();
        variableManager = GameObject.Find("VariableManager(Clone)");
        ah = variableManager.GetComponent<AnalyticsHandler>();
        UpdateTimerText();
    }

   public void StartCounter()
   {
       // Online, only the master client broadcasts, so the clock starts once on every client;
       // other online clients do nothing here.
       if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)
       {
           photonView.RPC("StartCounterRPC", PhotonTargets.AllViaServer);
       }
       else if (PhotonNetwork.offlineMode)
       {
           StartCounterRPC();
       }
   }

   [RPC]
   void StartCounterRPC()
   {
       // The loop never ends on its own; loading the win scene at zero stops it.
       StartCoroutine("ReduceSeconds", 1);
   }

    public IEnumerator ReduceSeconds(int amount)
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            seconds -= amount;
            UpdateTimerText();
        }
    }

    void UpdateTimerText()
    {
        //Change to red for the last ten seconds
        if (seconds < 11)
        {
            Timer.color = Color.red;
            tileRend.sprite = redTile; 
        }

        string secondsText;
        // Single digits get a leading zero, so 7 shows as 07.
        if (seconds.ToString().Length < 2)
        {
           secondsText = "0" + seconds.ToString();
        }
        else
        {
            secondsText = seconds.ToString();
        }
        Timer.text = secondsText;

        //When the counter hits zero, end the game
        if (seconds < 1)
        {
            if(Application.loadedLevelName == "main")
            {
                ah.SendStats("matchS1Over");
            }
            else if (Application.loadedLevelName == "stage2")
            {
                ah.SendStats("matchS2Over");
            }
            Application.LoadLevel("win");
        }
    }

	
}
