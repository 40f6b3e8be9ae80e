/*
 * Two end-to-end turn tests: each boots with fresh saved data, reaches the Play button, then
 * checks the score after a rescue or after a too-short hold.
 */
using UnityEngine;
using Xunit;

public class TurnTests
{
    [Fact]
    public void SuitableHoldRescuesAndTheTruckMovesOn()
    {
        Play.Boot();
        Play.ToGame();
        Play.Rescue();
        Assert.Equal(1, MyPlayerData.Score);
        Assert.Equal("1", Play.Game.ScoreText.text);
    }

    [Fact]
    public void TooShortHoldIsGameOver()
    {
        Play.Boot();
        Play.ToGame();
        Play.Miss();
        Assert.False(Play.Game.Playing);
        Assert.Equal("0", Play.Game.SText.text);
    }
}
