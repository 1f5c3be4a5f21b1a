/// <summary>
/// Outcome of a match, as ScoreManager.GetWinnerInfo reports it; equal scores are a draw.
/// </summary>
public enum WinnerInfo
{
    player1,
    player2,
    draw
}
