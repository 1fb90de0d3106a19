/*
 * Builds the scene directly instead of calling Play.Start, so it can look before the wait past the
 * logo: the logo at 1 s, then the main menu and its music by 5 s, then level select.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGameStartsOnTheLogoThenShowsTheMainMenuWithItsMusic()
    {
        ES2.saveFolder = Play.NewSave();
        GameScene.Build();
        Player player = new Player();
        Assert.Contains("screen: logoScreen", player.Do("wait 1", "show"));
        string shown = player.Do("wait 4", "show");
        Assert.Contains("screen: main", shown);
        Assert.Contains("music: main_music", shown);
        Assert.Contains("screen: levelSelect", player.Do("press MainScreen.Play", "show"));
    }
}
