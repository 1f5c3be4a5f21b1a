/*
 * Shows both scores as text, redrawn through ScoreManager's OnScoreUpdate; subscribing in Start
 * relies on the manager's Awake having set Instance first, and the display starts at 0 and 0.
 */
using UnityEngine.UI;
using UnityEngine;

public class ScoreUI : MonoBehaviour
{
    [SerializeField] private Text textPlayer1;
    [SerializeField] private Text textPlayer2;

    public Text TextPlayer1 => textPlayer1;
    public Text TextPlayer2 => textPlayer2;

    void Start()
    {
        ScoreManager.Instance.OnScoreUpdate += RefreshScoreUI;

        RefreshScoreUI(0, 0);
    }

    void RefreshScoreUI(int scorePlayer1, int scorePlayer2)
    {
        textPlayer1.text = scorePlayer1.ToString();
        textPlayer2.text = scorePlayer2.ToString();
    }
}
