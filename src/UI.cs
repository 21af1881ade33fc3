/*
 * Holds the shared static state: gameHasStarted, gameOver and score, which spawners and tools read
 * and write. Start resets that state on each scene load, and StartGame hides the title screen to
 * begin play. Update shows the score and the game-over panel, and RestartTimer reloads the scene
 * after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI : MonoBehaviour
{
    public GameObject titleImage;
    public GameObject startButton;
    public GameObject quitButton;
    public static bool gameHasStarted;
    public static int score;
    public Text scoreText;
    public static bool gameOver;
    public Text gameOverText;
    public GameObject gameOverImage;

    // Start is called before the first frame update
    void Start()
    {
        // Static fields outlive a scene reload, so without this reset a reload from RestartTimer
        // would begin with gameOver still true and the old score.
        gameHasStarted = false;
        score = 0;
        gameOver = false;
        scoreText.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (gameHasStarted)
        {
            scoreText.enabled = true;
            scoreText.text = ("Score: " + score);
            if (gameOver)
            {
                gameOverImage.SetActive(true);
                gameOverText.text = "You Buffoon! That is not how you fix a car.\nNow the A19 is jammed.";
            }
                
        }
    }

    public void StartGame()
    {
        titleImage.SetActive(false);
        startButton.SetActive(false);
        quitButton.SetActive(false);
        gameHasStarted = true;
    }



    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Static, so it runs on whichever component calls StartCoroutine; the reload then runs every
    /// Start again.
    /// </summary>
    public static IEnumerator RestartTimer()
    {
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
