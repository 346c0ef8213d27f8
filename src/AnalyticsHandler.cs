/*
 * Collects gameplay counters and reports them as Unity Analytics custom events. Other scripts
 * raise counters through the add methods, passing an index into a fixed-size array; Start creates
 * those arrays, so the add calls need Start to have run first. The counters are static, so every
 * instance shares them, and the object survives scene loads. SendStats chooses the event by its
 * name; the two match events send the death counts and then zero them, while hit counts and games
 * played keep adding up.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class AnalyticsHandler : MonoBehaviour
{
	/// <summary>
	/// id indexes hitRate, whose slots 0 to 7 match the hitRate event keys, e.g. 0 punches thrown,
	/// 1 punches that hit a player, 7 punches that hit switches.
	/// </summary>
	public void addHitRate(int id){
		hitRate[id]++;
	}
	/// <summary>
	/// id 0 to 3 follows the matchS1Over keys: 0 Lightning, 1 Sawblade, 2 Dart, 3 Acid.
	/// </summary>
	public void addDeathS1(int id){
		deathsToS1Traps[id]++;
	}

	/// <summary>
	/// id 0 to 4 follows the matchS2Over keys, from 0 Train to 4 Missiles.
	/// </summary>
	public void addDeathS2(int id){
		deathsToS2Traps[id]++;
	}

	public void addDeathDeathray(){
		deathsToDeathray++;
	}

	private static int games = 0;
	private static int[] hitRate;
	private static int deathsToDeathray;
	private static int[] deathsToS1Traps;
	private static int[] deathsToS2Traps;
	private static int[] deathsToS3Traps;
	private static int[] deathsToS4Traps;

	void Start(){
		DontDestroyOnLoad(transform.gameObject);
		deathsToS1Traps = new int[4];
		deathsToS2Traps = new int[5];
		hitRate = new int[8];
    }

	/// <summary>
	/// Counts a game each time the scene named win loads; ResetCounts leaves this total alone, so
	/// it only ever grows.
	/// </summary>
	void OnLevelWasLoaded(){
		if (Application.loadedLevelName == "win") {
			games++;
		}
	}

	public void SendStats(string eventName)
	{
		switch (eventName) {
			case "quitGame":
				Analytics.CustomEvent("quitGame", new Dictionary<string, object>{
					{ "Games played: ", games }
				    }
				);
			break;
			case "matchS1Over":
				Analytics.CustomEvent("matchS1Over", new Dictionary<string, object>
					{
						{ "DeathRay", deathsToDeathray },
						{ "Lightning", deathsToS1Traps[0] },
						{ "Sawblade", deathsToS1Traps[1] },
						{ "Dart", deathsToS1Traps[2] },
						{ "Acid", deathsToS1Traps[3] }
					}
				);
				// Zeroed after the dictionary is built, so the event still carries this match's
				// totals.
				ResetCounts();
			break;
			case "matchS2Over":
				Analytics.CustomEvent("matchS2Over", new Dictionary<string, object>
					{
						{ "DeathRay", deathsToDeathray },
						{ "Train", deathsToS2Traps[0] },
						{ "Elevators", deathsToS2Traps[1] },
						{ "Lamps", deathsToS2Traps[2] },
						{ "Snipers", deathsToS2Traps[3] },
						{ "Missiles", deathsToS2Traps[4] }
					}
				);
				ResetCounts();
			break;
			case "gameOver":
				Analytics.CustomEvent("gameOver", new Dictionary<string, object>
					{
						{ "P1 Score: ", scrScore.Player1Score },
						{ "P2 Score: ", scrScore.Player2Score },
						{ "P1HC Knockback: ", PlayerPrefs.GetInt("P1_HC_Knockback") },
						{ "P1HC Stun Length: ", PlayerPrefs.GetInt("P1_HC_Stunlength") },
						{ "P1HC Points: ", PlayerPrefs.GetInt("P1_HC_Points") },
						{ "P2HC Knockback: ", PlayerPrefs.GetInt("P2_HC_Knockback") },
						{ "P2HC Stun Length: ", PlayerPrefs.GetInt("P2_HC_Stunlength") },
						{ "P2HC Points: ", PlayerPrefs.GetInt("P2_HC_Points") }
					}
				);
			break;
			case "hitRate":
				Analytics.CustomEvent("hitRate", new Dictionary<string, object>
					{
						{ "Punches thrown: ", hitRate[0] },
						{ "Punches hit player: ", hitRate[1] },
						{ "Punches hit switches: ", hitRate[7] },
						{ "Shots fired: ", hitRate[2] },
						{ "Shots hit player: ", hitRate[3] },
						{ "Shots hit projectiles: ", hitRate[6] },
						{ "Shots hit shots: ", hitRate[5] },
						{ "Deadly shots fired: ", hitRate[4] }
					}
				);
			break;
			case "greenLight":
				Analytics.CustomEvent("greenLight", null);
			break;
			default:
			break;
		}
	}

	void ResetCounts(){
		deathsToDeathray = 0;
		for (int i = 0; i < deathsToS1Traps.Length; i++) {
			deathsToS1Traps[i] = 0;
		}
		for (int i = 0; i < deathsToS2Traps.Length; i++) {
			deathsToS2Traps[i] = 0;
		}
	}

	void Update(){
	}
}
