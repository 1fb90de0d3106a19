/*
 * Drives the game's menus through a Player that runs scripted commands ("press", "key", "wait",
 * "show") and checks the screens, windows and singleton state that result. Several tests make a
 * fresh save folder with Play.NewSave, edit PlayerData, write it with SaveManager.Instance.Save
 * and start again on the same folder, so they check what a new start reads back. The "show" text
 * is searched for lines such as "screen: ..." for the current screen and "open: ..." for an open
 * window. Where no window should remain, the tests assert that no "open:" line appears at all.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Expression-bodied getters run on every use, so after each Play.Start they return the newly
    /// built main screen and level select instance, not stale ones.
    /// </summary>
    static MainScreen Main => ScreenManager.Instance.mainScreen;
    static LevelSelectScreen Select => LevelSelectScreen.Instance;

    // The skin whose walk strip the animator plays.
    static int WalkingSkin(AnimateSpriteRenderer pongo)
    {
        // Skins 1 to 8 are checked in turn: a skin matches when the animator's first walk frame is
        // the same sprite as the first entry of the group at index 3 returned by GetSkinFiles for
        // that skin.
        for (int skin = 1; skin < 9; skin++)
            if (pongo.pongoWalkSprites[0] == PongoSkinsSprites.Instance.GetSkinFiles(skin)[3][0])
                return skin;
        // When no numbered skin matches, the array is compared with == against skinDefaultNewWalk,
        // which counts as skin 0. Any other strip gives -1, which no assertion below accepts.
        return pongo.pongoWalkSprites == PongoSkinsSprites.Instance.skinDefaultNewWalk ? 0 : -1;
    }

    [Fact]
    public void TheMenuPongosWalkInTheBoughtSkinsOrAllInTheChosenOne()
    {
        // The first start creates PlayerData on the new folder. Skins 3 and 5 are then marked
        // bought and saved, and the second start has to load them back.
        string save = Play.NewSave();
        Play.Start(save);
        PlayerData.Instance.boughtSkins[3] = PlayerData.Instance.boughtSkins[5] = true;
        SaveManager.Instance.Save();
        Player player = Play.Start(save);
        // Sorting the skin of every menu animator must give exactly 0, 3 and 5. That means three
        // animators: one in the default skin and one in each bought skin.
        Assert.Equal(new[] { 0, 3, 5 }, Main.pongoAnimators.Select(WalkingSkin).OrderBy(s => s));
        // Sprites are compared by reference. After 0.2 s the shown frame must have changed, and
        // the new frame must still belong to the same walk strip.
        Sprite before = Main.pongoAnimators[0].sprite.sprite;
        player.Do("wait 0.2");
        Assert.NotSame(before, Main.pongoAnimators[0].sprite.sprite);
        Assert.Contains(Main.pongoAnimators[0].sprite.sprite, Main.pongoAnimators[0].pongoWalkSprites);

        // randomPongo is turned off and skin 5 chosen. The restart must then put every animator in
        // skin 5 instead of a mix of bought skins.
        PlayerData.Instance.randomPongo = false;
        PlayerData.Instance.pongoCurrentSkin = 5;
        SaveManager.Instance.Save();
        Play.Start(save);
        Assert.All(Main.pongoAnimators, p => Assert.Equal(5, WalkingSkin(p)));
    }

    [Fact]
    public void CreditsOpenAndCloseByButtonOrBack()
    {
        Player player = Play.Start();
        Assert.Contains("open: creditsWindow", player.Do("press MainScreen.ShowCredits", "show"));
        Assert.DoesNotContain("open:", player.Do("press MainScreen.HideCredits", "show"));
        // Escape has to close the credits window just as HideCredits does.
        string shown = player.Do("press MainScreen.ShowCredits", "key Escape", "show");
        Assert.DoesNotContain("open:", shown);
    }

    [Fact]
    public void SettingsSetBothVolumesAndTheNextStartRestoresThem()
    {
        string save = Play.NewSave();
        Player player = Play.Start(save);
        // The slider commands name their target object after "@". Moving the music bar to 0.3 and
        // the effects bar to 0.6 must reach the music source and every sound source at once.
        player.Do("press MainScreen.ShowSettings", "press UISlider.value 0.3 @musicVolumeBar", "press UISlider.value 0.6 @soundFXVolumeBar");
        Assert.Equal(0.3f, AudioManager.Instance.musicSource.volume);
        Assert.All(AudioManager.Instance.soundSources, s => Assert.Equal(0.6f, s.volume));
        Assert.DoesNotContain("open:", player.Do("key Escape", "show"));

        // A new start on the same save must apply both volumes before settings is opened. Opening
        // it must then show the saved values on both bars.
        player = Play.Start(save);
        Assert.Equal(0.3f, AudioManager.Instance.musicSource.volume);
        Assert.All(AudioManager.Instance.soundSources, s => Assert.Equal(0.6f, s.volume));
        Assert.Contains("open: settingsWindow", player.Do("press MainScreen.ShowSettings", "show"));
        Assert.Equal(0.3f, Main.musicVolumeBar.value);
        Assert.Equal(0.6f, Main.soundFXVolumeBar.value);
        Assert.Equal(0.6f, AudioManager.Instance.soundSources[0].volume);
    }

    [Fact]
    public void AFlagSwitchesTheLanguageAndTheChoiceOutlivesTheSystemLanguage()
    {
        // The scene is built by hand instead of with Play.Start, so that the system language can
        // be set to Portuguese before the Player is created. Five seconds later, Escape brings up
        // the quit prompt in Portuguese.
        string save = Play.NewSave();
        ES2.saveFolder = save;
        GameScene.Build();
        Application.systemLanguage = SystemLanguage.Portuguese;
        Player player = new Player();
        Assert.Contains("Tem certeza de que quer sair?", player.Do("wait 5", "key Escape", "show"));
        // The selection marker is parented under the flag of the active language: flags[1] here,
        // flags[0] once English is picked.
        Assert.Same(Main.flags[1], Main.selectFlag.parent);

        string shown = player.Do("press PopupScreen.ExecuteNoAction", "press LanguageItem.Click @flagEnglish", "press MainScreen.Play", "show");
        Assert.Contains("chapterTitle: Chapter 1", shown);
        Assert.Same(Main.flags[0], Main.selectFlag.parent);

        // The build is repeated with the system language Portuguese again. The language must stay
        // English, so a saved choice wins over the system language.
        ES2.saveFolder = save;
        GameScene.Build();
        Application.systemLanguage = SystemLanguage.Portuguese;
        new Player().Do("wait 5");
        Assert.Equal("English", Localization.language);
        Assert.Same(Main.flags[0], Main.selectFlag.parent);
    }

    [Fact]
    public void BackOnTheMainMenuAsksToQuitNoResumesAndYesEndsTheLoop()
    {
        Player player = Play.Start();
        string shown = player.Do("key Escape", "show");
        Assert.Contains("open: PopupScreen", shown);
        Assert.Contains("Are you sure you want to leave?", shown);
        // The quit popup pauses the game by setting timeScale to 0. No must close it and set
        // timeScale back to 1, while Yes must set EngineLoop.quitRequested.
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("open:", player.Do("press PopupScreen.ExecuteNoAction", "show"));
        Assert.Equal(1f, Time.timeScale);
        player.Do("key Escape", "press PopupScreen.ExecuteYesAction");
        Assert.True(EngineLoop.quitRequested);
    }

    [Fact]
    public void ThePetWindowShowsTheMoodAndItsVideoMakesThePetHappy()
    {
        Player player = Play.Start();
        // No rewarded video is loaded before the pet window opens, and one is loaded once it does.
        // On a fresh save the pet shows the sad sprite.
        Assert.False(RewardBasedVideoAd.Instance.IsLoaded());
        Assert.Contains("open: pongoPetWindow", player.Do("press MainScreen.ShowPongoPet", "show"));
        Assert.Equal(Main.pongoPetSprites[(int)PongoPet.emotionalState.sad], Main.pongoPetSprite.sprite2D);
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
        // Watching the video must switch the first pet icon to the happy sprite.
        player.Do("press MainScreen.WatchVideo");
        Assert.Equal(Main.pongoPetSprites[(int)PongoPet.emotionalState.happy], Main.pongoPetIcon[0].sprite2D);
        Assert.DoesNotContain("open:", player.Do("press MainScreen.HidePongoPet", "show"));
    }

    [Fact]
    public void BackClosesAPopupFirstThenStepsOutOfShopsMatchLevelsAndChapters()
    {
        Player player = Play.Start();
        Assert.Contains("skinName: Random", player.Do("press MainScreen.Play", "press LevelSelectScreen.OpenSetCharacter", "show"));
        // In the skin shop, BuySkin opens a popup. The first Escape only closes it and stays on
        // the shop; the second Escape returns to level select.
        string shown = player.Do("press SkinShopScreen.BuySkin", "key Escape", "show");
        Assert.Contains("screen: shop", shown);
        Assert.DoesNotContain("open:", shown);
        Assert.Contains("screen: levelSelect", player.Do("key Escape", "show"));

        // Escape from the power-up shop must close it with no window left and put the header back
        // at chapter select.
        Assert.Contains("nameLabel: Slow Time", player.Do("press LevelSelectScreen.GoToPowerUpShop", "show"));
        Assert.DoesNotContain("open:", player.Do("key Escape", "show"));
        Assert.Equal(Header.location.chapterSelect, Header.Instance.currentLocation);

        // With no energy, the start click brings up the energy popup over the match. Escape must
        // close that popup and keep the match screen.
        player.Do("press ChapterButton.Click @1", "press LevelButton.Click @1", "press PlayerData.NoEnergy", "press TipWindow.Hide", "press MatchScreen.Click");
        Assert.True(ScreenManager.Instance.energyPopupScreen.gameObject.activeSelf);
        Assert.Contains("screen: match", player.Do("key Escape", "show"));
        Assert.False(ScreenManager.Instance.energyPopupScreen.gameObject.activeSelf);
        // From the match, the header back button goes to the chapter's level list, Escape to the
        // chapter list, and a further Escape to the main screen.
        Assert.Contains("chapterTitle: Chapter 1", player.Do("press Header.CellBackButton", "show"));
        Assert.Contains("chapterName: First Steps", player.Do("key Escape", "show"));
        shown = player.Do("key Escape", "show");
        Assert.Contains("screen: main", shown);
        Assert.DoesNotContain("open:", shown);
    }

    [Fact]
    public void PlayShowsTheChaptersCentredOnTheLastUnlockedOne()
    {
        Player player = Play.Start();
        string shown = player.Do("press MainScreen.Play", "show");
        // A fresh save has 0 money and full 20/20 energy. The locked second chapter is named
        // "????" and tinted gray, and the first chapter is centred.
        Assert.Contains("playerMoneyLabel: 0", shown);
        Assert.Contains("energyLabel: 20/20", shown);
        Assert.Contains("#0/chapterName: First Steps", shown);
        Assert.Contains("#1/chapterName: ????", shown);
        Assert.Equal(Color.gray, Select.chapterButtons[1].chapterImage.color);
        Assert.Same(Select.chapterButtons[0].gameObject, Select.chapterScrollBehaviour.centeredObject);

        shown = player.Do("key Escape", "press PlayerData.UnlockAllChapters", "press MainScreen.Play", "show");
        Assert.DoesNotContain("????", shown);
        // Once all chapters are unlocked, none is hidden and the scroll centres on
        // chapterButtons[3].
        Assert.Same(Select.chapterButtons[3].gameObject, Select.chapterScrollBehaviour.centeredObject);
    }

    [Fact]
    public void AChapterListsItsLevelsWithSavedStarsLocksAndTheChallengeLook()
    {
        string save = Play.NewSave();
        Play.Start(save);
        // Chapter 1 gets 10 unlocked levels and chapter 2 gets 2. Level scores of 3, 1 and unset
        // must show 3, 1 and 0 active stars.
        PlayerData.Instance.unlockedLevels[0] = 10;
        PlayerData.Instance.unlockedLevels[1] = 2;
        PlayerData.Instance.levelScores[0][0] = 3;
        PlayerData.Instance.levelScores[0][1] = 1;
        SaveManager.Instance.Save();
        Player player = Play.Start(save);

        string shown = player.Do("press MainScreen.Play", "press ChapterButton.Click @1", "show");
        Assert.Contains("chapterTitle: Chapter 1", shown);
        LevelButton[] buttons = Select.levelButtons.ToArray();
        Assert.Equal(new[] { 3, 1, 0 }, buttons.Take(3).Select(b => b.stars.Count(s => s.gameObject.activeSelf)));
        Assert.All(buttons, b => Assert.False(b.locked.activeSelf));
        Assert.All(buttons, b => Assert.Equal("1", b.energyCostLabel.text));
        // Only the tenth button (index 9) uses the challenge sprite; the ninth keeps the plain
        // one.
        Assert.Equal("square_round_button", buttons[8].buttonSprite.spriteName);
        Assert.Equal("square_round_button_challenge", buttons[9].buttonSprite.spriteName);
        Assert.Equal(1, LevelManager.Instance.currentChapterIndex);

        player.Do("key Escape", "press ChapterButton.Click @2");
        // With two unlocked levels in chapter 2, only the third button shows its lock. Clicking it
        // keeps the level select screen instead of opening a match.
        Assert.Equal(new[] { false, false, true }, buttons.Take(3).Select(b => b.locked.activeSelf));
        Assert.Contains("levelLabel: 2", player.Do("press LevelButton.Click @3", "show"));
        Assert.Equal(ScreenManager.ScreenIndex.levelSelect, ScreenManager.Instance.currentScreen);

        player.Do("key Escape", "press ChapterButton.Click @3");
        // Clicking chapter 3 on this save must leave the header at chapter select.
        Assert.Equal(Header.location.chapterSelect, Header.Instance.currentLocation);
    }

    [Fact]
    public void NineUnlockedLevelsShowTheNextChapterButtonWhichCentresTheNextChapter()
    {
        Player player = Play.Start();
        player.Do("press MainScreen.Play", "press ChapterButton.Click @1");
        // On a fresh save, the next-chapter button and the rescue button are both hidden in
        // chapter 1.
        Assert.False(Select.nextChapterButtonGameObject.activeSelf);
        Assert.False(Select.RescueButton.activeSelf);

        player.Do("key Escape", "key Escape", "press PlayerData.UnlockJustEnoughLevelsToBeAbleToUnlockAChapter",
            "press MainScreen.Play", "press ChapterButton.Click @1");
        Assert.True(Select.nextChapterButtonGameObject.activeSelf);
        Assert.True(Select.RescueButton.activeSelf);
        Assert.Equal("ChapterIcon_02", Select.nextChapterIcon.spriteName);
        // The next-chapter button's onClick delegates are run directly. Half a second later the
        // chapter list must be visible and centred on chapterButtons[1].
        EventDelegate.Execute(Select.nextChapterButton.onClick);
        player.Do("wait 0.5");
        Assert.True(Select.chapters.activeSelf);
        Assert.Same(Select.chapterButtons[1].gameObject, Select.chapterScrollBehaviour.centeredObject);

        // With every chapter unlocked, chapter 4 hides the next-chapter button but still shows the
        // rescue button.
        player.Do("press PlayerData.UnlockAllChapters", "key Escape", "press MainScreen.Play", "press ChapterButton.Click @4");
        Assert.False(Select.nextChapterButtonGameObject.activeSelf);
        Assert.True(Select.RescueButton.activeSelf);
    }
}
