/*
 * Keeps both players' scores as a scene singleton: the first Awake claims Instance, and Unity's
 * null check treats a manager destroyed with an earlier scene as null, so a reloaded scene's
 * manager takes over. Changes raise OnScoreUpdate with both totals, gains also play the matching
 * ScoreUI text's animation, and GetWinnerInfo compares the totals for the end screen.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance { get; private set; }

    ScoreUI scoreUI;

    int scorePlayer1 = 0;
    int scorePlayer2 = 0;

    public System.Action<int, int> OnScoreUpdate = (x,y) => { };

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        scoreUI = FindObjectOfType<ScoreUI>();
    }

    public void IncreaseScore(int playerNumber, int amount = 1)
    {
        // Player 1 is matched exactly; any other number scores for player 2.
        if (playerNumber == 1)
        {
            scorePlayer1 += amount;
            scoreUI.TextPlayer1.GetComponent<Animator>().SetTrigger("scoreincrease");
        }
        else
        {
            scorePlayer2 += amount;
            scoreUI.TextPlayer2.GetComponent<Animator>().SetTrigger("scoreincrease");
        }

        OnScoreUpdate.Invoke(scorePlayer1, scorePlayer2);
    }

    public void DecreaseScore(int playerNumber, int amount = 1)
    {
        if (playerNumber == 1)
        {
            scorePlayer1 -= amount;
        }
        else
        {
            scorePlayer2 -= amount;
        }

        OnScoreUpdate.Invoke(scorePlayer1, scorePlayer2);
    }

    public WinnerInfo GetWinnerInfo()
    {
        if (scorePlayer1 > scorePlayer2)
        {
            return WinnerInfo.player1;
        }
        if (scorePlayer1 < scorePlayer2)
        {
            return WinnerInfo.player2;
        }
        return WinnerInfo.draw;
    }
}
