/*
 * Shows the end screen. Start hides the canvas and unfreezes time; GameOver, called by
 * GameController when the timer runs out, stops both pads' rumble, shows the canvas, freezes time,
 * focuses the play-again button and names the winner from ScoreManager. While the canvas is shown,
 * X returns to the main menu and Y reloads the gameplay scene.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using XInputDotNetPure;

[RequireComponent(typeof(Canvas))]
public class GameOverController : MonoBehaviour
{
    Canvas canvas;
    [SerializeField] private Button playAgainButton;
    [SerializeField] Text winnerText;

    void Start()
    {
        canvas = GetComponent<Canvas>();
        canvas.enabled = false;
        Time.timeScale = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (canvas.enabled)
        {
            if (Input.GetButtonDown("X1") || Input.GetButtonDown("X2"))
            {
                SceneManager.LoadScene("Main Menu");
            }

            if(Input.GetButtonDown("Y1") || Input.GetButtonDown("Y2"))
            {
                SceneManager.LoadScene("Gameplay");
            }
        }
    }

	[ContextMenu("Force Game Over")]
    public void GameOver()
    {
        GamePad.SetVibration(PlayerIndex.One, 0, 0);
        GamePad.SetVibration(PlayerIndex.Two, 0, 0);
        canvas.enabled = true;
        // Update still runs at time scale 0, so the X and Y checks keep working while movement and
        // timed waits stop.
        Time.timeScale = 0;

        playAgainButton.Select();

        switch (ScoreManager.Instance.GetWinnerInfo())
        {
            case WinnerInfo.player1:
                winnerText.text = "Player 1";
                break;
            case WinnerInfo.player2:
                winnerText.text = "Player 2";
                break;
            case WinnerInfo.draw:
                winnerText.text = "Draw";
                break;
        }
    }


}
