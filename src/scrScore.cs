/*
 * Holds both players' match scores in static fields, so they outlive scene loads and the results
 * screen can compare them. Each add refreshes the matching on-screen text, which must be assigned
 * first, as scrTimer does.
 */
using UnityEngine;
using UnityEngine.UI;

public static class scrScore{

    //Begin Static Variables
    public static GameObject Player1ScoreText = null;
    public static GameObject Player2ScoreText;
    public static int Player1Score;
    public static int Player2Score;
    //End Static Variables

    public static void AddPlayer1Score(int amount)
    {
        Player1Score += amount;        
        //Refresh Player 1 display
        Player1ScoreText.GetComponent<Text>().text = Player1Score.ToString();
    }

    public static void AddPlayer2Score(int amount)
    {
        Player2Score += amount;      
        //Refresh Player 2 display
        Player2ScoreText.GetComponent<Text>().text = Player2Score.ToString();
    }
}
