using UnityEngine;

public class PauseControl : MonoBehaviour
{
    private bool gameIsPaused;
    private GameObject pauseFade;

    public bool GameIsPaused
    {
        get { return gameIsPaused; }
    }

    // Use this for initialization
    void Start()
    {
        // Found through the Canvas, as BeginCount may already have hidden the fade.
        pauseFade = GameObject.Find("Canvas").transform.Find("PauseFade").gameObject;
    }

    // Escape or either player's Start button pauses and resumes the match.
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Start_1") || Input.GetButtonDown("Start_2"))
        {
            gameIsPaused = !gameIsPaused;
            if (gameIsPaused)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
            pauseFade.SetActive(gameIsPaused);
        }
    }
}
