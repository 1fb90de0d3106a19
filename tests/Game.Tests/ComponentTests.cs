using System;
using System.IO;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Only what the commands write to Console is returned, not the value Do gives back; the
    /// finally restores the previous writer even if a command throws, so later tests do not write
    /// into this StringWriter.
    /// </summary>
    static string Logged(Player player, params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { player.Do(lines); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    static int Count(string text, string part)
    {
        // Splitting yields one more piece than there are separators: "aXbX" split on "X" gives
        // "a", "b" and "", three pieces, so 2. Matches do not overlap, so "aaa" counted for "aa"
        // gives 1.
        return text.Split(part).Length - 1;
    }

    static T Found<T>() where T : Component
    {
        // Takes the first match in EngineLoop's component order, limited to objects active in the
        // hierarchy; with no such component the [0] throws IndexOutOfRangeException.
        return UnityEngine.Object.FindObjectsOfType<T>()[0];
    }

    static void Near(Vector3 expected, Vector3 actual, float within = 0.1f)
    {
        // The distance must be strictly below the tolerance, 0.1 unless a test passes a wider one;
        // the message shows both vectors when it fails.
        Assert.True(Vector3.Distance(expected, actual) < within, expected + " expected, was " + actual);
    }

    [Fact]
    public void PurchaserAsksTheStoreWhichAnswersUnpaidUnlessATestPays()
    {
        Player player = Play.Start();
        // NoEnergy sets energy to 0 first, so the unpaid refill can be seen leaving it at 0.
        player.Do("press MainScreen.Play", "press PlayerData.NoEnergy");
        string log = Logged(player, "press Purchaser.BuyEnergyRefill", "press Purchaser.BuyConsumable",
            "press Purchaser.BuyNonConsumable", "press Purchaser.BuySubscription", "press Purchaser.RestorePurchases");
        // Each of the four buy commands fails exactly once; RestorePurchases fails through its own
        // message instead of OnPurchaseFailed.
        Assert.Equal(4, Count(log, "OnPurchaseFailed"));
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", log);
        Assert.Equal(0, PlayerData.Instance.currentEnergy);
        // The flag is static, so the finally clears it again; otherwise purchases in later tests
        // would be paid.
        StandInStore.payForTests = true;
        try { player.Do("press Purchaser.BuyEnergyRefill"); }
        finally { StandInStore.payForTests = false; }
        Assert.Equal(PlayerData.Instance.maxEnergy, PlayerData.Instance.currentEnergy);
    }

    [Fact]
    public void DeleteDataMakesTheNextStartAFirstRun()
    {
        // The same save is shared by three starts, so money set in the first start must still be
        // there in the second, and must be gone in the third once DeleteData has run.
        string save = Play.NewSave();
        Play.Start(save).Do("press PlayerData.AllMoney");
        Player player = Play.Start(save);
        Assert.Contains("playerMoneyLabel: 99999", player.Do("press MainScreen.Play", "show"));
        player.Do("press SaveManager.DeleteData");
        foreach (string key in new[] { "_completedChapters", "_pongo2TrappedEvents", "_pongo2ReleasedEvents" })
            Assert.False(ES2.Exists(SaveManager.identifier + key));
        // The trailing newline makes the label exactly 0 rather than merely beginning with 0.
        Assert.Contains("playerMoneyLabel: 0\n", Play.Start(save).Do("press MainScreen.Play", "show"));
    }

    [Fact]
    public void TheCheatsChangeMoneyEnergyAndUnlocksAsTheHeaderAndLevelSelectShow()
    {
        Player player = Play.Start();
        // Going back to the main menu and into level select again makes the header show the values
        // the cheats just set.
        string[] reenter = { "press LevelSelectScreen.BackToMainMenu", "press MainScreen.Play", "show" };
        player.Do("press MainScreen.Play", "press PlayerData.AllMoney", "press PlayerData.NoEnergy");
        string shown = player.Do(reenter);
        Assert.Contains("playerMoneyLabel: 99999", shown);
        Assert.Contains("energyLabel: 00/20", shown);
        Assert.Contains("chapterName: ????", shown);
        player.Do("press PlayerData.NoMoney", "press PlayerData.AllEnergy");
        shown = player.Do(reenter);
        Assert.Contains("playerMoneyLabel: 0\n", shown);
        Assert.Contains("energyLabel: 20/20", shown);

        // Each cloned level button adds one match, so the counts below are the buttons chapter 1
        // shows: 1 at first, 9 after PrepareDataToUnlockChapter, 10 after
        // UnlockAlmostAllLevelsFromFirstChapter.
        string levels = "LevelButton(Clone)/levelLabel";
        Assert.Equal(1, Count(player.Do("press LevelSelectScreen.ShowLevels 1", "show"), levels));
        Assert.Equal(9, Count(player.Do("press SaveManager.PrepareDataToUnlockChapter", "press LevelSelectScreen.ShowLevels 1", "show"), levels));
        Assert.Equal(10, Count(player.Do("press PlayerData.UnlockAlmostAllLevelsFromFirstChapter", "press LevelSelectScreen.ShowLevels 1", "show"), levels));
        // That last cheat leaves nine levels at three stars and the tenth at zero.
        Assert.Equal(new[] { 3, 3, 3, 3, 3, 3, 3, 3, 3, 0 }, PlayerData.Instance.levelScores[0]);
        shown = player.Do("press SaveManager.UnlockAll", "press LevelSelectScreen.ShowChapters", "show");
        Assert.DoesNotContain("????", shown);
        Assert.Contains("chapterName: Upside Down", shown);
    }

    [Fact]
    public void LevelStartsWinsLossesAndPurchasesReachBothAnalytics()
    {
        // Both event lists are static and grow over every test in the run, so they are emptied
        // before this one starts.
        Analytics.sentEvents.Clear();
        FirebaseAnalytics.loggedEvents.Clear();
        Player player = Play.Start();
        // Level 1 is left to run for 20 seconds and ends in a win, level 3 for 15 seconds and ends
        // in a loss, then one gold pack is bought.
        player.Do("press MainScreen.Play", "press LevelSelectScreen.ShowLevels 1", "press LevelButton.Click @1",
            "press MatchScreen.Click", "wait 20", "press PlayerData.UnlockAllChapters", "press MatchScreen.Back",
            "press LevelButton.Click @3", "press MatchScreen.Click", "wait 15", "press Header.OpenGoldShop", "press GoldShopScreen.Buy");
        Assert.Equal(new[] { "start level chapter=1 level=1", "win level chapter=1 level=1 score=3", "start level chapter=1 level=3",
            "lose level chapter=1 level=3", "Buy gold gold amount=smallCoins" }, Analytics.sentEvents);
        // The same five events reach Firebase, but chapter and level are joined into one
        // chapter_level parameter; the first logged Firebase event is left out of the comparison.
        Assert.Equal(new[] { "start level chapter_level=1_1", "win level chapter_level=1_1", "start level chapter_level=1_3",
            "lose level chapter_level=1_3", "Buy gold gold amount=smallCoins" }, FirebaseAnalytics.loggedEvents.Skip(1));
    }

    [Fact]
    public void TheDOTweenSamplesMoveTurnAndScaleTheirTargets()
    {
        Player player = Play.Start();
        Basics basics = Found<Basics>();
        Transform target = Found<Sequences>().target;
        // Both cubes start at (-2, 2, 0); after one second cube A is within 0.5 of the origin,
        // while the sequence target has moved to (4, 2, 0), been squashed to a y scale of 0.1 to
        // 0.3 and turned about 135 degrees.
        Near(new Vector3(-2f, 2f, 0f), basics.cubeA.position);
        Near(new Vector3(-2f, 2f, 0f), basics.cubeB.position);
        player.Do("wait 1");
        Near(Vector3.zero, basics.cubeA.position, 0.5f);
        Near(new Vector3(4f, 2f, 0f), target.position);
        Assert.InRange(target.localScale.y, 0.1f, 0.3f);
        Assert.InRange(target.eulerAngles.y, 130f, 140f);
        player.Do("wait 3");
        // Three seconds later the sequence has brought the target back near the origin with its y
        // scale close to 1.
        Near(Vector3.zero, target.position, 0.5f);
        Assert.InRange(target.localScale.y, 0.9f, 1f);
    }

    [Fact]
    public void HUDFPSShowsTheFrameRateColouredBySpeed()
    {
        Player player = Play.Start();
        // With the default frame time the label reads 30.00 frames per second.
        Assert.Contains("fpsLabel: 30.00", player.Do("show"));
        float frameTime = EngineLoop.frameTime;
        try
        {
            // A frame time of 0.2 seconds gives 1 / 0.2 = 5 frames per second, and a slow rate
            // like that turns the label red; frameTime is static, so the finally puts the old
            // value back.
            EngineLoop.frameTime = 0.2f;
            Assert.Contains("fpsLabel: 5.00", player.Do("wait 2", "show"));
            Assert.Equal(Color.red, Found<HUDFPS>().textFps.color);
        }
        finally { EngineLoop.frameTime = frameTime; }
    }

    [Fact]
    public void DebugManagerPrintsAddsAndClearsItsLabel()
    {
        Player player = Play.Start();
        // print replaces the label text, Add appends to it after " | ", and Clear removes the
        // label from the shown text altogether.
        Assert.Contains("debugLabel: hello", player.Do("press DebugManager.print hello", "show"));
        Assert.Contains("debugLabel: hello | world", player.Do("press DebugManager.Add world", "show"));
        Assert.DoesNotContain("debugLabel", player.Do("press DebugManager.Clear", "show"));
    }

    [Fact]
    public void AnimateParallaxMovesAndTurnsItsObjectEachFrame()
    {
        Player player = Play.Start();
        Transform background = Found<AnimateParallax>().transform;
        float angle = background.eulerAngles.z;
        Vector3 position = background.position;
        player.Do("wait 1");
        // After one second the object has turned about 3 degrees around z and moved about 0.3
        // units, so about 3 degrees and 0.3 units per second.
        Assert.InRange(background.eulerAngles.z - angle, 2.9f, 3.1f);
        Assert.InRange(Vector3.Distance(position, background.position), 0.29f, 0.31f);
    }

    [Fact]
    public void AnimateNGUISpriteStepsThroughItsFramesThenHides()
    {
        Player player = Play.Start();
        PowerUpShopScreen shop = ScreenManager.Instance.shopsScreen.powerUpShop;
        player.Do("press MainScreen.Play", "press LevelSelectScreen.GoToPowerUpShop");
        AnimateNGUISprite shine = shop.itemShine;
        // The shine sits under the first child of the first item's animator, shows frame shine_4
        // and is active; 0.2 seconds later it has hidden itself.
        Assert.Same(shop.itemsAnimators[0].transform.GetChild(0), shine.transform.parent);
        Assert.Equal("shine_4", shine.sprite.spriteName);
        Assert.True(shine.gameObject.activeSelf);
        player.Do("wait 0.2");
        Assert.False(shine.gameObject.activeSelf);
        player.Do("press ShopItem.Select @ShopItem1");
        // Selecting the second item moves the shine under that item's animator and makes it active
        // again.
        Assert.Same(shop.itemsAnimators[1].transform.GetChild(0), shine.transform.parent);
        Assert.True(shine.gameObject.activeSelf);
    }

    [Fact]
    public void ResetTweensReplaysItsObjectsTweensWhenEnabled()
    {
        Player player = Play.Start();
        Transform credits = ScreenManager.Instance.mainScreen.creditsWindow.transform;
        player.Do("press MainScreen.ShowCredits", "wait 10");
        // After ten seconds the credits window has tweened to y = 400; hiding and showing it again
        // puts it back near y = -360, within 1, so the tween starts over instead of staying at its
        // end.
        Near(new Vector3(0f, 400f, 0f), credits.localPosition);
        player.Do("press MainScreen.HideCredits", "press MainScreen.ShowCredits");
        Near(new Vector3(0f, -360f, 0f), credits.localPosition, 1f);
    }

    [Fact]
    public void EnableDisableLogsWhenItsObjectIsShownAndHidden()
    {
        Player player = Play.Start();
        // Exact equality means that each show or hide logs exactly one line and nothing else.
        Assert.Equal("Enable\n", Logged(player, "press MainScreen.ShowSettings"));
        Assert.Equal("Disable\n", Logged(player, "press MainScreen.HideSettings"));
    }

    [Fact]
    public void PongoWorldIsHiddenButOpensAndGoesBackToLevelSelect()
    {
        Player player = Play.Start();
        player.Do("press MainScreen.Play");
        // The button is inactive, yet the open command still reaches the Pongo world, and Escape
        // goes back to level select.
        Assert.False(LevelSelectScreen.Instance.PongoWorldButton.activeSelf);
        Assert.Contains("screen: pongoWorld", player.Do("press LevelSelectScreen.OpenPongoWorld", "show"));
        Assert.Contains("screen: levelSelect", player.Do("key Escape", "show"));
    }

    [Fact]
    public void TheTransitionScreenMovesOnToTheNextLevelAndChapter()
    {
        Player player = Play.Start();
        player.Do("press MainScreen.Play", "press PlayerData.UnlockAllChapters", "press LevelSelectScreen.ShowLevels 1",
            "press LevelButton.Click @1", "press ScreenManager.Show transition");
        // Level 1 of chapter 1 is open, so the transition screen shows the first chapter's image.
        Assert.Equal("ChapterImage_01", Found<TransitionScreen>().chapterImage.sprite2D.name);
        string shown = player.Do("press TransitionScreen.NextLevel", "show");
        Assert.Contains("screen: match", shown);
        Assert.Contains("levelNumber: Level 2", shown);
        // NextChapter goes straight into a match at level 1 of chapter 2.
        player.Do("press ScreenManager.Show transition", "press TransitionScreen.NextChapter");
        Assert.Equal(ScreenManager.ScreenIndex.match, ScreenManager.Instance.currentScreen);
        Assert.Equal(2, MatchManager.Instance.currentChapter);
        Assert.Equal(1, MatchManager.Instance.currentLevel.id);
        // After the chapter's last level, level select.
        player.Do("press MatchScreen.Back", "press LevelButton.Click @10", "press ScreenManager.Show transition");
        Assert.Contains("screen: levelSelect", player.Do("press TransitionScreen.NextLevel", "show"));
    }
}
