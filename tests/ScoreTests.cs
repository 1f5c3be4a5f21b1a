using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static player, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScoreTests
{
    static Text ScoreText(string name)
    {
        var text = new GameObject(name).AddComponent<Text>();
        text.gameObject.AddComponent<Animator>();
        return text;
    }

    [Fact]
    public void PointsReachBothScoreTextsAndTheLeaderWins()
    {
        Text player1 = null, player2 = null;
        UnityPlayer.Boot(0, ("Score", () =>
        {
            new GameObject("Score Manager").AddComponent<ScoreManager>();
            player1 = ScoreText("Player 1 Score");
            player2 = ScoreText("Player 2 Score");
            new GameObject("Score UI").AddComponent<ScoreUI>().Set("textPlayer1", player1).Set("textPlayer2", player2);
        }));
        UnityPlayer.Step();
        Assert.Equal(WinnerInfo.draw, ScoreManager.Instance.GetWinnerInfo());

        ScoreManager.Instance.IncreaseScore(1, 2);
        Assert.Equal(("2", "0"), (player1.text, player2.text));
        Assert.Equal("scoreincrease", player1.GetComponent<Animator>().trigger);
        Assert.Null(player2.GetComponent<Animator>().trigger);
        Assert.Equal(WinnerInfo.player1, ScoreManager.Instance.GetWinnerInfo());

        ScoreManager.Instance.IncreaseScore(2, 3);
        Assert.Equal(("2", "3"), (player1.text, player2.text));
        Assert.Equal("scoreincrease", player2.GetComponent<Animator>().trigger);
        Assert.Equal(WinnerInfo.player2, ScoreManager.Instance.GetWinnerInfo());

        ScoreManager.Instance.DecreaseScore(2);
        Assert.Equal("2", player2.text);
        Assert.Equal(WinnerInfo.draw, ScoreManager.Instance.GetWinnerInfo());
    }
}
