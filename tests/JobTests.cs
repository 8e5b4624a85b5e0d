using UnityEngine;
using Xunit;

public class MenuJobTests
{
    [Fact]
    public void StartShowsTheMainMenuAndHidesTheGearsOnceTheLocaleIsReady()
    {
        using (var game = new Game())
        {
            Assert.True(game.Shows("<PlayBtn>"));
            Assert.False(game.Shows("<Loading>"));
            Assert.True(LocaleData.pIsReady);
        }
    }

    [Fact]
    public void AWonLevelSavesItsStarsAndOpensTheNextLevel()
    {
        using (var game = new Game())
        {
            game.OpenLevel(1, 1);
            game.WinLevel1_1();
            Assert.True(game.Shows("\"Level Completed!\""));
            Assert.True(game.Shows("<NextLevelBtn>"));
            Assert.Equal("3,0", PreviewLabs.PlayerPrefs.GetString("Chapter1"));
        }
    }
}
