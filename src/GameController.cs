/*
 * Counts the match time down each frame, shows it truncated to whole seconds, and calls game over
 * once it reaches zero.
 */
using UnityEngine.UI;
using UnityEngine;

public class GameController : MonoBehaviour
{
    [SerializeField] private float matchTime;
    [SerializeField] private Text timerText;

    [SerializeField] private GameOverController gameOver;
    // Update is called once per frame
    void Update()
    {
        matchTime -= Time.deltaTime;
        timerText.text = ((int)matchTime).ToString();
        if(matchTime <= 0)
        {
            gameOver.GameOver();
        }
    }
}
