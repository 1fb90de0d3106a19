/*
 * Drives the game through its menus with Player actions and checks energy, shops, skins, power-ups
 * and free gold. Each check reads both the on-screen text from "show" and what ES2 saved. Many
 * tests restart on the same save folder to prove that state persists. Helpers put the player in
 * level 1, burn energy, and capture console output during purchases. Tests that edit PlayerData
 * fields directly call SaveEnergy or Save before Play.Start, since a restart reloads from the save
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Read anew on every use, so after Play.Start it gives whatever PlayerData.Instance then is,
    /// not the instance of an earlier start.
    /// </summary>
    static PlayerData Data { get { return PlayerData.Instance; } }

    /// <summary>
    /// True only while the window's object and all its parents are active, so a window under a
    /// hidden parent screen also counts as closed.
    /// </summary>
    static bool Open(MonoBehaviour window) { return window.gameObject.activeInHierarchy; }

    /// <summary>
    /// Passes save on to Play.Start, so null starts on a fresh save; it ends inside level 1 with
    /// the tip closed and no energy spent yet, since only MatchScreen.Click starts the level.
    /// </summary>
    static Player InLevel1(string save = null)
    {
        Player p = Play.Start(save);
        p.Do("press MainScreen.Play", "press ChapterButton.Click @1", "press LevelButton.Click @1", "press TipWindow.Hide");
        return p;
    }

    // Each start of the level spends one energy; the restart button puts it back to its start.
    static void Spend(Player p, int times)
    {
        // From a full 20, times = 20 empties the bar and times = 6 leaves 14.
        for (int i = 0; i < times; i++)
            p.Do("press MatchScreen.Click", "press MatchScreen.Restart");
    }

    // What the game logged while run ran; the store stand-in is back to unpaid after it.
    static string Logged(Action run)
    {
        // Console output is process-wide, so this capture depends on tests running one at a time,
        // as Play's assembly attribute sets.
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // The finally restores the console and clears payForTests even if run throws, so a failing
        // test leaves no paying store for the next one.
        try { run(); }
        finally { Console.SetOut(stdout); StandInStore.payForTests = false; }
        return log.ToString();
    }

    [Fact]
    public void AFirstRunStartsFullAndEachLevelStartSpendsOneAtOnce()
    {
        Player p = Play.Start();
        // A fresh save starts at 20 of 20 energy.
        Assert.Contains("energyLabel: 20/20", p.Do("press MainScreen.Play", "show"));
        p.Do("press ChapterButton.Click @1", "press LevelButton.Click @1", "press MatchScreen.Click");
        Assert.Equal(19, ES2.Load<int>("currentEnergy"));
        Assert.Contains("energyLabel: 19/20", p.Do("press MatchScreen.Back", "show"));
    }

    [Fact]
    public void WithNoEnergyTheLevelOpensTheEnergyPopupWhoseVideoGivesItsEnergy()
    {
        Player p = InLevel1();
        // Drains all 20, so the next Click finds none.
        Spend(p, 20);
        string shown = p.Do("press MatchScreen.Click", "show");
        Assert.Contains("EnergyPopupScreen/message: Out of energy! Watch a video to get 5 energy.", shown);
        // The popup opens instead of the match, so nothing was spent and nothing started.
        Assert.False(MatchManager.Instance.gameHasStarted);
        p.Do("press EnergyPopupScreen.Watch", "wait 1");
        Assert.Equal(5, ES2.Load<int>("currentEnergy"));
    }

    [Fact]
    public void EnergyComesBackFromTheSavedTimeAfterARestartAndTheHeaderCountsDown()
    {
        string save = Play.NewSave();
        Player p = InLevel1(save);
        // 20 − 2 = 18, then the Click below starts the level: 17.
        Spend(p, 2);
        // Winning level 1 saves the game.
        p.Do("press MatchScreen.Click", "wait 12");
        Assert.Equal(17, Data.currentEnergy);
        // As if the game had been closed 250 s ago: 2 points come back, the clock restarts.
        Data.lastEnergyUpdateTime = DateTime.Now.AddSeconds(-250);
        Data.SaveEnergy();
        string shown = Play.Start(save).Do("press MainScreen.Play", "show");
        // The expected numbers fit one point per 120 s: 250 s gives 2 points, 17 + 2 = 19, and the
        // 10 s left over leave 110 s, shown as 01:50.
        Assert.Contains("energyLabel: 19/20", shown);
        Assert.Contains("energyTimeLabel: 01:5", shown);
    }

    [Fact]
    public void EnergyComesBackAfterARestartAlsoWhenOnlyTheEnergyWasSaved()
    {
        string save = Play.NewSave();
        Spend(InLevel1(save), 10);
        // No full save exists, only what SaveEnergy writes, yet the energy still comes back.
        Assert.False(ES2.Exists("save_name"));
        // 20 − 10 = 10; 600 s at the same rate is 5 points, hence 15/20.
        Data.lastEnergyUpdateTime = DateTime.Now.AddSeconds(-600);
        Data.SaveEnergy();
        Assert.Contains("energyLabel: 15/20", Play.Start(save).Do("press MainScreen.Play", "show"));
    }

    [Fact]
    public void TheEnergyShopVideoAddsItsEnergyUntilFull()
    {
        Player p = InLevel1();
        // 20 − 6 = 14; each video adds 5, giving 19, then the next one stops at the cap of 20 and
        // a third only shows the full message.
        Spend(p, 6);
        p.Do("press MatchScreen.GoToPowerUpShop", "press ShopsScreen.NextShop", "press EnergyShopScreen.Watch", "wait 1");
        Assert.Equal(19, Data.currentEnergy);
        p.Do("press EnergyShopScreen.Watch", "wait 1");
        Assert.Equal(20, ES2.Load<int>("currentEnergy"));
        Assert.Contains("messageLabel: Your energy is already full.", p.Do("press EnergyShopScreen.Watch", "show"));
    }

    [Fact]
    public void TheMaxEnergyUpgradeNeedsGoldThenRaisesAndRefillsUpToItsCap()
    {
        Player p = Play.Start();
        // Without gold the upgrade opens the gold popup and leaves maxEnergy at 20.
        p.Do("press MainScreen.Play", "press Header.OpenEnergyShop", "press EnergyShopItem.Select @EnergyShopItem1", "press EnergyShopScreen.BuyProduct");
        Assert.True(Open(ScreenManager.Instance.goldPopupScreen));
        Assert.Equal(20, Data.maxEnergy);
        // AllMoney leaves the 99999 gold the last assert counts from; three upgrades of 5 each
        // take the cap from 20 to 35, cost 1500 together, refill to the new cap and max the
        // counter.
        string shown = p.Do("press GoldPopupScreen.Hide", "press PlayerData.AllMoney", "press EnergyShopScreen.BuyProduct",
            "press EnergyShopScreen.BuyProduct", "press EnergyShopScreen.BuyProduct", "show");
        EnergyShopScreen shop = ScreenManager.Instance.shopsScreen.energyShop;
        Assert.Contains("energyLabel: 35/35", shown);
        Assert.Contains("counterLabel: 3/3", shown);
        Assert.True(shop.maxedOutObject.activeSelf);
        Assert.Equal(35, ES2.Load<int>("maxEnergy"));
        Assert.Equal(99999 - 1500, Data.dinheiro);
    }

    [Fact]
    public void TheShopsOpenOnTheirPageSwitchPagesAndCloseWithBack()
    {
        Player p = Play.Start();
        ShopsScreen shops = ScreenManager.Instance.shopsScreen;
        // Next on the gold page still leaves the gold page.
        p.Do("press MainScreen.Play", "press Header.OpenGoldShop", "press ShopsScreen.NextShop");
        Assert.Equal(ShopsScreen.shopNames.gold, shops.currentShop);
        Assert.Contains("EnergyShopScreen/nameLabel: Free Energy", p.Do("press ShopsScreen.PreviousShop", "show"));
        p.Do("press ShopsScreen.PreviousShop", "press ShopsScreen.PreviousShop");
        Assert.Equal(ShopsScreen.shopNames.powerUp, shops.currentShop);
        // Escape closes the shops, and the header returns to chapter select, where they were
        // opened from.
        p.Do("key Escape");
        Assert.False(Open(shops));
        Assert.Equal(Header.location.chapterSelect, Header.Instance.currentLocation);
        p.Do("press LevelSelectScreen.GoToPowerUpShop");
        Assert.Equal(ShopsScreen.shopNames.powerUp, shops.currentShop);
        // From inside level 1 the power-up button also opens the shops on the power-up page.
        p.Do("key Escape", "press ChapterButton.Click @1", "press LevelButton.Click @1", "press MatchScreen.GoToPowerUpShop");
        Assert.Equal(ScreenManager.ScreenIndex.shops, ScreenManager.Instance.currentScreen);
        Assert.Equal(ShopsScreen.shopNames.powerUp, shops.currentShop);
    }

    [Fact]
    public void APowerUpIsBoughtWithGoldAndItsFirstPurchaseShowsItsTutorial()
    {
        string save = Play.NewSave();
        Player p = Play.Start(save);
        // ShopItem1 is the item at index 1 of items and ownedItems.
        string shown = p.Do("press MainScreen.Play", "press LevelSelectScreen.GoToPowerUpShop", "press ShopItem.Select @ShopItem1", "show");
        Assert.Contains("nameLabel: Freeze Pongo", shown);
        Assert.Contains("priceLabel: 500", shown);
        Assert.Contains("numberOfUses: 3 uses", shown);
        // With no gold, Buy shows the gold popup offering 1500 coins for real money.
        shown = p.Do("press PowerUpShopScreen.Buy", "show");
        Assert.Contains("GoldPopupScreen/message: Get 1500 coins now!", shown);
        Assert.Contains("GoldPopupScreen/priceLabel: $2.99", shown);
        p.Do("press GoldPopupScreen.Hide", "press PlayerData.AllMoney", "press PowerUpShopScreen.Buy");
        // 99999 − 500 = 99499; the first purchase marks the item bought, saves 3 uses and opens
        // its tutorial.
        Assert.Equal(99499, Data.dinheiro);
        Assert.True(Data.items[1]);
        Assert.Equal(3, ES2.LoadArray<int>("player0__ownedItems")[1]);
        Assert.True(Open(ScreenManager.Instance.freezeUnitTuto));
        // A second purchase gives 3 more uses, 6 in all, and no tutorial.
        p.Do("press Window.Hide", "press PowerUpShopScreen.Buy");
        Assert.False(Open(ScreenManager.Instance.freezeUnitTuto));
        Assert.Contains("numberOfOwned: 6", p.Do("show"));
        // A save from before Freeze Pongo joined the library still loads, and it can be bought.
        foreach (string key in new[] { "_powerUps", "_everBought" })
            ES2.Save(new[] { false }, SaveManager.identifier + key);
        // With all four arrays one entry long, reading ownedItems[1] after the buy shows that the
        // loaded arrays reach index 1.
        ES2.Save(new[] { 0 }, SaveManager.identifier + "_ownedItems");
        ES2.Save(new[] { 0L }, SaveManager.identifier + "_powerUpsTime");
        Play.Start(save).Do("press MainScreen.Play", "press LevelSelectScreen.GoToPowerUpShop", "press ShopItem.Select @ShopItem1",
            "press PowerUpShopScreen.Buy");
        Assert.Equal(3, Data.ownedItems[1]);
    }

    [Fact]
    public void ThePowerUpTutorialIsInTheChosenLanguage()
    {
        Player p = Play.Start();
        // The flag is pressed on the main screen before Play; Buy with no item chosen opens the
        // SlowFowardTutorial, whose text is expected in Portuguese.
        string shown = p.Do("press LanguageItem.Click @flagPortuguese", "press MainScreen.Play", "press PlayerData.AllMoney",
            "press LevelSelectScreen.GoToPowerUpShop", "press PowerUpShopScreen.Buy", "show");
        Assert.Contains("SlowFowardTutorial/text: Aperte o botão lento durante a partida.", shown);
    }

    [Fact]
    public void GoldForRealMoneyIsRefusedByTheStoreUnlessATestPays()
    {
        string save = Play.NewSave();
        Player p = Play.Start(save);
        string shown = p.Do("press MainScreen.Play", "press Header.OpenGoldShop", "show");
        Assert.Contains("GoldShopScreen/nameLabel: 500 coins", shown);
        Assert.Contains("GoldShopScreen/priceLabel: $0.99", shown);
        // Two of these presses reach the store: GoldShopScreen.Buy, and GoldPopupScreen.Buy on the
        // popup that the power-up Buy opens for lack of gold; unpaid, each fails, so two
        // OnPurchaseFailed logs, no gold and no banner removal.
        string log = Logged(() => p.Do("press GoldShopScreen.Buy", "press ShopsScreen.PreviousShop",
            "press ShopsScreen.PreviousShop", "press PowerUpShopScreen.Buy", "press GoldPopupScreen.Buy"));
        Assert.Equal(2, log.Split("OnPurchaseFailed").Length - 1);
        Assert.DoesNotContain("banner destroyed", log);
        Assert.Equal(0, Data.dinheiro);
        Assert.False(Data.hasBoughtRealMoneyItem);
        // From here the store pays; Logged clears the flag again after its run.
        StandInStore.payForTests = true;
        // Going by the label check below, GoldShopItem2 is the 5000-coin pack; a real-money
        // purchase logs that the banner is destroyed.
        Assert.Contains("banner destroyed", Logged(() => p.Do("press Header.OpenGoldShop", "press GoldShopItem.Select @GoldShopItem2", "press GoldShopScreen.Buy")));
        Assert.Contains("playerMoneyLabel: 5000", p.Do("show"));
        // The restart shows that both the gold and hasBoughtRealMoneyItem were saved.
        p = Play.Start(save);
        Assert.Equal(5000, Data.dinheiro);
        Assert.True(Data.hasBoughtRealMoneyItem);
        // With the store unreachable (never initialized), the shop shows its no-connection window.
        typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        p.Do("press MainScreen.Play", "press Header.OpenGoldShop");
        Assert.True(GoldShopScreen.Instance.noConnectionWindow.activeSelf);
        Assert.False(GoldShopScreen.Instance.buyButton.activeSelf);
    }

    [Fact]
    public void TheSkinShopListsTheSkinsAndTheChosenOneIsSavedAndWorn()
    {
        string save = Play.NewSave();
        Player p = Play.Start(save);
        // SkinItem @n shows skin n − 1: item 4 shows #3.
        string shown = p.Do("press MainScreen.Play", "press LevelSelectScreen.OpenSetCharacter", "press SkinItem.Click @4", "show");
        SkinShopScreen shop = SkinShopScreen.Instance;
        // Nine skin items show and eight are unknown, so only one shows its art on a fresh save.
        Assert.Equal(9, shop.skinItens.Count(s => s.gameObject.activeSelf));
        Assert.Equal(8, shop.skinItens.Count(s => s.unknownSkin.activeSelf));
        Assert.Contains("skinNumber: #3", shown);
        Assert.Contains("skinDescription: Beat the challenge level of chapter 2 to rescue this Pongo.", shown);
        Assert.Contains("skinDescription: Win all the stars of chapter 2", p.Do("press SkinItem.Click @5", "show"));
        // The egg bought with gold gives an unowned skin; Return leaves the new-skin screen.
        p.Do("press PlayerData.AllMoney", "press SkinShopScreen.BuySkin", "press ScreenManager.Return");
        // Searching from index 1 skips skin 0, which a fresh save already owns, so k is the skin
        // just bought.
        int k = Array.FindIndex(Data.boughtSkins, 1, b => b);
        // k + 1 is that skin's item, by the n − 1 rule above.
        p.Do("press SkinItem.Click @" + (k + 1), "press SkinShopScreen.SelectSkin");
        Play.Start(save);
        // After the restart the choice is loaded: a fixed skin, k, and the menu walker uses entry
        // 3 of that skin's files.
        Assert.False(Data.randomPongo);
        Assert.Equal(k, Data.pongoCurrentSkin);
        Assert.Equal(PongoSkinsSprites.Instance.GetSkinFiles(k)[3], ScreenManager.Instance.mainScreen.pongoAnimators[0].pongoWalkSprites);
        p = InLevel1(save);
        PongoSkinsSprites sprites = PongoSkinsSprites.Instance;
        // Skin k's match sprites sit in the 100-sprite block starting at (k − 1) × 100, so skin 1
        // starts at 0.
        Assert.Contains(MatchManager.Instance.playerUnits[0].unitAppearance.spriteRenderer.sprite, sprites.skins.Skip((k - 1) * 100).Take(100));
        // Random: the menu's walkers wear owned skins only.
        p.Do("press MatchScreen.Back", "press LevelSelectScreen.OpenSetCharacter", "press SkinItem.Click @RandomSkinItem",
            "press SkinShopScreen.SelectSkin", "key Escape", "press LevelSelectScreen.BackToMainMenu");
        // The random choice is saved as a one-element randomSkin array.
        Assert.True(ES2.LoadArray<bool>("player0__randomSkin")[0]);
        // The first walk frame of every menu walker, each once; with skins 0 and k owned, exactly
        // the default and skin k appear.
        Sprite[] worn = ScreenManager.Instance.mainScreen.pongoAnimators.Select(w => w.pongoWalkSprites[0]).Distinct().ToArray();
        Assert.Equal(new[] { sprites.skinDefaultNewWalk[0], sprites.GetSkinFiles(k)[3][0] }.OrderBy(x => x.name), worn.OrderBy(x => x.name));
    }

    [Fact]
    public void TheMysteryEggNeedsGoldThenGivesAnUnownedSkinAndShowsIt()
    {
        Player p = Play.Start();
        // With no gold the egg opens the gold popup, and the fresh save still owns just one skin.
        p.Do("press MainScreen.Play", "press LevelSelectScreen.OpenSetCharacter", "press SkinShopScreen.BuySkin");
        Assert.True(Open(ScreenManager.Instance.goldPopupScreen));
        Assert.Equal(1, Data.totalBoughtSkins());
        // The egg costs 1000 gold; wait 2 lets the new-skin screen come up, showing skin k, its
        // localized name and a count of 1 out of 8.
        string shown = p.Do("press GoldPopupScreen.Hide", "press PlayerData.AllMoney", "press SkinShopScreen.BuySkin", "wait 2", "show");
        int k = Array.FindIndex(Data.boughtSkins, 1, b => b);
        Assert.Equal(99999 - 1000, Data.dinheiro);
        Assert.True(ES2.LoadArray<bool>("player0__boughtSkins")[k]);
        Assert.Contains("screen: newSkin", shown);
        Assert.Contains("skinNumber: #" + k, shown);
        Assert.Contains("skinName: " + Localization.Get("skin" + k + "_name"), shown);
        Assert.Contains("skinCompletionLabel: 1/8", shown);
        // With every skin owned, the egg takes no gold.
        Array.Fill(Data.boughtSkins, true);
        Assert.Contains("screen: shop", p.Do("press ScreenManager.Return", "press SkinShopScreen.BuySkin", "show"));
        Assert.Equal(99999 - 1000, Data.dinheiro);
    }

    [Fact]
    public void RescuingAChaptersPongosNeedsTheChapterClearedAndAllItsStars()
    {
        Player p = Play.Start();
        // After UnlockAlmostAllLevelsFromFirstChapter, each rescue is refused with its condition:
        // Rescue1 needs the challenge level beaten, Rescue2 all the stars.
        p.Do("press MainScreen.Play", "press PlayerData.UnlockAlmostAllLevelsFromFirstChapter", "press ChapterButton.Click @1", "press RescuePongoWindow.Show");
        Assert.Contains("messageLabel: Beat the challenge level of chapter 1", p.Do("press RescuePongoWindow.Rescue1", "show"));
        Assert.Contains("messageLabel: Win all the stars of chapter 1", p.Do("press PopupScreen.Hide", "press RescuePongoWindow.Rescue2", "show"));
        Assert.False(Data.boughtSkins[1] || Data.boughtSkins[2]);
        // Winning the chapter's last level, with 3 stars, completes it and fills its stars.
        p.Do("press PopupScreen.Hide", "press RescuePongoWindow.Hide", "press LevelButton.Click @10", "press MatchScreen.Click",
            "tap 5 1", "tap 4 5", "wait 5.5", "tap 1 4", "wait 15", "press MatchScreen.Back", "press RescuePongoWindow.Show");
        // Each rescue names its skin in the popup and saves it as owned: skins 1 and 2 join skin
        // 0, and skin 3 stays unowned.
        Assert.Contains("PongoRescuePopup/titleLabel: Ninja Pongo rescued!", p.Do("press RescuePongoWindow.Rescue1", "show"));
        Assert.Contains("PongoRescuePopup/titleLabel: Pirate Pongo rescued!", p.Do("press PongoRescuePopup.Hide", "press RescuePongoWindow.Rescue2", "show"));
        Assert.Equal(new[] { true, true, true, false }, ES2.LoadArray<bool>("player0__boughtSkins").Take(4));
    }

    [Fact]
    public void FreeMoneyPaysOnceThenOnlyAfterThreeHours()
    {
        string save = Play.NewSave();
        Player p = Play.Start(save);
        // The first Click pays 200 and starts a three-hour wait; a second Click right away pays
        // nothing and shows about 2:59:5x left.
        p.Do("press FreeMoneyButton.Click");
        Assert.Contains("FreeMoneyButton/timeLabel: 2:59:5", p.Do("press FreeMoneyButton.Click", "show"));
        Assert.Equal(200, Data.dinheiro);
        // Moving the time 3 h 1 min back and saving lets the next start pay again: 200 + 200 =
        // 400, saved under player0__money.
        Data.timelastGotFreeMoney = DateTime.Now.AddHours(-3).AddMinutes(-1);
        Data.Save();
        p = Play.Start(save);
        p.Do("press FreeMoneyButton.Click");
        Assert.Equal(400, ES2.Load<int>("player0__money"));
    }
}
