/*
 * Plays levels to their end and checks what a win or a loss leaves behind: stars, money, unlocks,
 * saved progress, the restart and next buttons, game speed, power-up uses, tips and interstitial
 * ads. Open raises the chapter's unlocked count in memory and then presses through the menus.
 * Finish runs the given commands and then waits until the end window opens or the match is lost,
 * so every check after it reads a finished match. TimeToWin and Wins replay one level several
 * times on the same Player with Restart. Owned item uses, money and the ad counter therefore carry
 * from run to run.
 */
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// Winning, losing, restarting and moving on; speed and power-ups; tips; ads after wins (issue 8).
public class OutcomeTests
{
    // Opens a level from level select, its chapter unlocked that far.
    static Player Open(int chapter, int level, string save = null, int unlock = 0)
    {
        Player player = Play.Start(save);
        int[] unlocked = PlayerData.Instance.unlockedLevels;
        // The index is chapter - 1, and Math.Max never lowers a count. For example, Open(1, 1,
        // unlock: 8) on a fresh save sets chapter 1 to 8, and Open(2, 4) sets chapter 2 to at
        // least 4.
        unlocked[chapter - 1] = Math.Max(unlocked[chapter - 1], Math.Max(level, unlock));
        player.Do("press MainScreen.Play", "press LevelSelectScreen.ShowLevels " + chapter, "press LevelButton.Click @" + level);
        return player;
    }

    // Waits until the level is won or lost.
    static void Finish(Player player, params string[] lines)
    {
        player.Do(lines);
        MatchScreen match = MatchManager.Instance.matchScreen;
        // At most 600 waits of 0.05 s, so about 30 s. No assertion is made here: a match that
        // neither ends nor is lost just returns, and the caller's own checks fail.
        for (int i = 0; i < 600 && !match.endWindow.activeSelf && !MatchManager.Instance.lost; i++)
            player.Do("wait 0.05");
    }

    static Unit Pongo => MatchManager.Instance.playerUnits[0];

    [Fact]
    public void AWinShowsTheStarsPaysAndUnlocksAndTheNextStartKeepsThem()
    {
        string save = Play.NewSave();
        Player player = Open(1, 1, save);
        Finish(player, "press MatchScreen.Click");
        string shown = player.Do("show");
        Assert.Contains("open: endWindow", shown);
        // A three-star win shows three "+100" coin lines. The money is 300 plus the 2 coins
        // collected.
        Assert.Equal(3, shown.Split('\n').Count(l => l.Contains("coinsLabel: +100")));
        int money = PlayerData.Instance.GetMoney();
        Assert.Equal(300 + MatchManager.Instance.coinsAquired, money);
        Assert.Equal(2, MatchManager.Instance.coinsAquired);

        // Starting again on the same save must show level 2 unlocked, three stars kept for level 1
        // and the same money.
        Play.Start(save);
        Assert.Equal(2, PlayerData.Instance.unlockedLevels[0]);
        Assert.Equal(3, PlayerData.Instance.levelScores[0][0]);
        Assert.Equal(money, PlayerData.Instance.GetMoney());
    }

    [Fact]
    public void StarsFollowTheTimeAndOnlyABetterScorePaysForStars()
    {
        Player player = Open(1, 1);
        // With the reference time lowered to 2 s, the win is worth one star and pays 100 plus the
        // coins.
        MatchManager.Instance.currentLevel.referenceTime = 2f;
        Finish(player, "press MatchScreen.Click");
        Assert.Equal(1, PlayerData.Instance.levelScores[0][0]);
        int money = PlayerData.Instance.GetMoney();
        Assert.Equal(MatchManager.Instance.coinsAquired + 100, money);

        // At 1 s the rating is again one star. That does not beat the saved score, so only the
        // coins are added.
        MatchManager.Instance.currentLevel.referenceTime = 1f;
        Finish(player, "press MatchScreen.Restart", "press MatchScreen.Click");
        Assert.Equal(1, PlayerData.Instance.levelScores[0][0]);
        Assert.Equal(money + MatchManager.Instance.coinsAquired, PlayerData.Instance.GetMoney());
    }

    [Fact]
    public void LevelNineOpensTheNextChapterTheChallengeCompletesItAndAllStarsFreeTheSecondPongo()
    {
        Player player = Open(1, 9);
        Finish(player, "press MatchScreen.Click", "tap 4 5", "tap 2 4");
        // Winning level 9 raises chapter 1 to 10 levels and opens level 1 of chapter 2. NextLevel
        // then goes back to level select instead of starting level 10.
        Assert.Equal(new[] { 10, 1, 0, 0 }, PlayerData.Instance.unlockedLevels);
        Assert.Contains("screen: levelSelect", player.Do("press MatchScreen.NextLevel", "show"));

        Finish(player, "press LevelButton.Click @10", "press MatchScreen.Click", "tap 5 1", "tap 4 5", "wait 6", "tap 1 4");
        Assert.True(PlayerData.Instance.completedChapters[0]);
        Assert.Equal(1, PlayerData.Instance.pongoTrappedEvents[0]);
        Assert.Equal(0, PlayerData.Instance.pongo2TrappedEvents[0]);

        // Scores of indices 1 to 7 are forced to 3 before level 1 is won again. After that win,
        // pongo2TrappedEvents[0] must reach 1.
        for (int i = 1; i < 8; i++)
            PlayerData.Instance.levelScores[0][i] = 3;
        Finish(player, "press MatchScreen.Back", "press LevelButton.Click @1", "press MatchScreen.Click");
        Assert.Equal(1, PlayerData.Instance.pongo2TrappedEvents[0]);

        // NextChapter must load chapter 2 level 1 and show tip6.
        string shown = player.Do("press MatchScreen.NextChapter", "show");
        Assert.Equal(2, MatchManager.Instance.currentChapter);
        Assert.Contains("Level 1", shown);
        Assert.Contains(Localization.Get("tip6"), shown);
    }

    [Fact]
    public void ALossStopsTheUnitsATapRestartsAndTheThirdLossOffersSlowTime()
    {
        Player player = Open(1, 3);
        Finish(player, "press MatchScreen.Click");
        string shown = player.Do("show");
        Assert.Contains("open: restartMatch", shown);
        Assert.DoesNotContain("PowerOffer", shown);
        // After a loss, every player unit's decision tree has Playing false. A click restarts the
        // level with the Pongo marker "p^" back on the board.
        Assert.All(MatchManager.Instance.playerUnits, u => Assert.False(u.AI.decisionTree.GetBool("Playing")));

        shown = player.Do("press MatchScreen.Click", "show");
        Assert.False(MatchManager.Instance.lost);
        Assert.Contains("open: startMatch", shown);
        Assert.Contains("p^", shown);

        Finish(player, "press MatchScreen.Click");
        // The second loss shows no tip window. The third loss, after a click to restart and a
        // click to start, shows the slow-time offer at 300.
        Assert.DoesNotContain("TipWindow", player.Do("show"));
        Finish(player, "press MatchScreen.Click", "press MatchScreen.Click");
        shown = player.Do("show");
        Assert.Contains("PowerOffer/price: 300", shown);
        // Without enough money, Buy opens the gold popup and grants nothing. After 400 is added,
        // Buy leaves 100, gives 3 uses, enables the item, shows its tutorial and stores the
        // everBought flag through ES2.
        Assert.Contains("GoldPopupScreen", player.Do("press PowerOffer.Buy", "show"));
        Assert.False(PlayerData.Instance.items[0]);

        player.Do("press GoldPopupScreen.Hide");
        PlayerData.Instance.AlterMoney(400);
        shown = player.Do("press PowerOffer.Buy", "show");
        Assert.Equal(100, PlayerData.Instance.GetMoney());
        Assert.Equal(3, PlayerData.Instance.ownedItems[0]);
        Assert.True(PlayerData.Instance.items[0]);
        Assert.Contains("SlowFowardTutorial", shown);
        Assert.True(ES2.LoadArray<bool>("player0__everBought")[0]);
    }

    [Fact]
    public void RestartRebuildsTheLevelNextLevelOpensTheNextOneAndBackGoesToLevelSelect()
    {
        Player player = Open(1, 1);
        player.Do("press MatchScreen.Click", "wait 2");
        // Two seconds in, the Pongo has left (1,1); Restart must put it back there.
        Assert.NotEqual(new Vector2(1, 1), Pongo.position);
        string shown = player.Do("press MatchScreen.Restart", "show");
        Assert.Contains("open: startMatch", shown);
        Assert.Equal(new Vector2(1, 1), Pongo.position);

        Finish(player, "press MatchScreen.Click");
        // NextLevel opens level 2 already started, and Back returns to level select.
        player.Do("press MatchScreen.NextLevel");
        Assert.Equal(2, MatchManager.Instance.currentLevel.id);
        Assert.True(MatchManager.Instance.gameHasStarted);
        Assert.Contains("screen: levelSelect", player.Do("press MatchScreen.Back", "show"));
    }

    // Unscaled seconds from the tap that starts chapter 1 level 1 (at that speed) to its win.
    static float TimeToWin(Player player, string speed)
    {
        player.Do("press MatchScreen.Restart", "press MatchScreen.Click");
        // Time is read unscaled, so the result measures real time even when the speed buttons
        // change timeScale.
        float start = Time.unscaledTime;
        Finish(player, speed);
        return Time.unscaledTime - start;
    }

    [Fact]
    public void FastForwardIsFourTimesFasterAndSlowTimeHalfAndSpendsOneUseARun()
    {
        Player player = Play.Start();
        PlayerData.Instance.items[0] = true;
        PlayerData.Instance.ownedItems[0] = 3;
        player.Do("press MainScreen.Play", "press LevelSelectScreen.ShowLevels 1", "press LevelButton.Click @1");
        float normal = TimeToWin(player, "");
        float fast = TimeToWin(player, "press MatchScreen.PressFastFoward");
        // Fast forward must take about a quarter of the normal time (0.22 to 0.29) and slow time
        // about twice as long (1.85 to 2.15). Of the three uses, the slow run spends one.
        Assert.InRange(fast / normal, 0.22f, 0.29f);
        float slow = TimeToWin(player, "press MatchScreen.PressSlowFoward");
        Assert.InRange(slow / normal, 1.85f, 2.15f);
        Assert.Equal(2, PlayerData.Instance.ownedItems[0]);
        Assert.Equal("2", MatchManager.Instance.matchScreen.itemCounterLabels[0].text);

        // Pressing fast forward twice gives timeScale 1 again. Pressing slow time three times ends
        // at 0.5 but spends only one more use, leaving 1.
        player.Do("press MatchScreen.Restart", "press MatchScreen.Click", "press MatchScreen.PressFastFoward", "press MatchScreen.PressFastFoward");
        Assert.Equal(1f, Time.timeScale);
        player.Do("press MatchScreen.PressSlowFoward", "press MatchScreen.PressSlowFoward", "press MatchScreen.PressSlowFoward");
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(1, PlayerData.Instance.ownedItems[0]);
    }

    [Fact]
    public void TheFirstLevelsShowTheirTipsAndLevelTwoPausesForItsTap()
    {
        // Unlocking up to level 8 lets Back and a level button reach levels 3, 4 and 8 for their
        // tips. On level 1, a tap on (2,4) after 1 s must not freeze that tile.
        Player player = Open(1, 1, unlock: 8);
        Assert.Contains(Localization.Get("tip1"), player.Do("show"));
        player.Do("press MatchScreen.Click", "wait 1", "tap 2 4");
        Assert.False(BoardManager.board[2, 4].frozen);
        foreach ((int level, int tip) in new[] { (3, 3), (4, 4), (8, 5) })
            Assert.Contains(Localization.Get("tip" + tip), player.Do("press MatchScreen.Back", "press LevelButton.Click @" + level, "show"));
        Assert.False(InputManager.Instance.blockClicks);

        int energy = PlayerData.Instance.currentEnergy;
        // On level 2, after 8 s the match waits for one single tap and has not started; tapping
        // (4,6) wins it. The energy ends 2 below the value read before level 2 was opened.
        player.Do("press MatchScreen.Back", "press LevelButton.Click @2", "wait 8");
        Assert.True(MatchManager.Instance.matchScreen.clickSingleLocation);
        Assert.False(MatchManager.Instance.gameHasStarted);
        Assert.Contains(Localization.Get("tip2"), player.Do("show"));
        Finish(player, "tap 4 6");
        Assert.Contains("open: endWindow", player.Do("show"));
        Assert.Equal(energy - 2, PlayerData.Instance.currentEnergy);
    }

    // Wins chapter 2 level 4 that many times; whether each win showed an interstitial.
    static bool[] Wins(Player player, int count)
    {
        // The counter is read again after every run, so each show is credited only to the win that
        // caused it.
        int before = InterstitialAd.timesShown;
        bool[] shown = new bool[count];
        for (int win = 0; win < count; win++)
        {
            Finish(player, "press MatchScreen.Restart", "press MatchScreen.Click", "tap 4 5");
            shown[win] = InterstitialAd.timesShown > before;
            before = InterstitialAd.timesShown;
        }
        return shown;
    }

    [Fact]
    public void TheFourthCountedWinShowsTheInterstitialAndTheBannerHidesInAMatch()
    {
        // Console output is captured to find the ads log line, and the finally block restores it
        // even when an assertion throws.
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        try
        {
            Player player = Open(2, 4);
            Assert.Equal(new[] { false, false, false, true }, Wins(player, 4));
        }
        finally
        {
            Console.SetOut(stdout);
        }
        Assert.Contains("Ads: banner hidden", log.ToString());
    }

    [Fact]
    public void WinsOfTheFirstLevelsDoNotCountAndNoInterstitialFollowsARealMoneyPurchase()
    {
        // The level 1 win and three level 4 wins add up to four, yet none of them shows an
        // interstitial. After a real-money purchase, the next win shows none either.
        Player player = Open(2, 4);
        Finish(player, "press MatchScreen.Back", "press LevelButton.Click @1", "press MatchScreen.Click", "tap 2 3");
        Assert.True(MatchManager.Instance.matchScreen.endWindow.activeSelf);
        player.Do("press MatchScreen.Back", "press LevelButton.Click @4");
        Assert.Equal(new[] { false, false, false }, Wins(player, 3));
        PlayerData.Instance.BuySomethingWithRealMoney();
        Assert.Equal(new[] { false }, Wins(player, 1));
    }
}
