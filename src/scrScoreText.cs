/*
 * Fills a UI text once, on start, with the chosen player's current score from scrScore; later
 * changes are written by scrScore itself.
 */
using UnityEngine;
using UnityEngine.UI;



public class scrScoreText : MonoBehaviour {

    public enum Player { Player1, Player2 };

    public Player player;

	// Use this for initialization
	void Start () {

        //Check true player
        switch (player)
        {
            case Player.Player1:
                GetComponent<Text>().text = scrScore.Player1Score.ToString();
                break;
            case Player.Player2:
                GetComponent<Text>().text = scrScore.Player2Score.ToString();
                break;
        }
	}

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
    }
}
