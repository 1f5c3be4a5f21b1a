/*
 * Checks that ScoreManager points reach both players' score texts, fire the score animation, and
 * decide the winner.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Start;

// The engine stand-in is one static player, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScoreTests
{
    [Fact]
    public void PointsReachBothScoreTextsAndTheLeaderWins()
    {
        Program.Boot(2);
        var player1 = Find<Text>("Player 1 Score");
        var player2 = Find<Text>("Player 2 Score");
        Assert.Equal(WinnerInfo.draw, ScoreManager.Instance.GetWinnerInfo());

        ScoreManager.Instance.IncreaseScore(1, 2);
        // Adding 2 to player 1 updates only that text; player 2's text stays at 0.
        Assert.Equal(("2", "0"), (player1.text, player2.text));
        Assert.Equal("scoreincrease", player1.GetComponent<Animator>().trigger);
        // Only the player whose score changed gets the scoreincrease trigger.
        Assert.Null(player2.GetComponent<Animator>().trigger);
        Assert.Equal(WinnerInfo.player1, ScoreManager.Instance.GetWinnerInfo());

        ScoreManager.Instance.IncreaseScore(2, 3);
        Assert.Equal(("2", "3"), (player1.text, player2.text));
        Assert.Equal("scoreincrease", player2.GetComponent<Animator>().trigger);
        Assert.Equal(WinnerInfo.player2, ScoreManager.Instance.GetWinnerInfo());

        ScoreManager.Instance.DecreaseScore(2);
        Assert.Equal("2", player2.text);
        // Taking 1 from player 2's 3 points leaves 2 to 2, which is a draw again.
        Assert.Equal(WinnerInfo.draw, ScoreManager.Instance.GetWinnerInfo());
    }
}
