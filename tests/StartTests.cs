using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameStartsWithTheHud()
    {
        GameController game = Play.NewGame();
        Assert.True(game.loaded);
        Assert.NotNull(Play.Popup<ConfirmPrivacyPopup>());
        Play.AgreePrivacy();
        string screen = string.Join("\n", Headless.ScreenTexts());
        Assert.Contains("GameController/diamondText: " + game.gameState.totalCoin.ToString("n0"), screen);
        Assert.Contains("Mine 1", screen);
        Play.NoErrors();
    }
}
