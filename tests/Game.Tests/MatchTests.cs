using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a level: the levels and their winning taps are those of the chapters file.
public class MatchTests
{
    static Unit Pongo => MatchManager.Instance.playerUnits[0];

    static TerrainBlock Tile(int x, int y) => BoardManager.board[x, y];

    static bool At(Unit unit, int x, int y) => unit.position == new Vector2(x, y);

    static Player Open(int chapter, int level)
    {
        Player player = Play.Start();
        player.Do("press PlayerData.UnlockAllChapters", "press MainScreen.Play",
            "press LevelSelectScreen.ShowLevels " + chapter, "press LevelButton.Click @" + level);
        return player;
    }

    // Frames in steps of 0.1 s until done holds (at most 30 s).
    static void Until(Player player, Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
            player.Do("wait 0.1");
        Assert.True(done());
    }

    [Fact]
    public void ALevelButtonOpensItsBoardWithTheCameraOnItsCentre()
    {
        string shown = Open(1, 4).Do("show");
        Assert.Contains("screen: match", shown);
        Assert.Contains("levelLabel: Level 4", shown);
        Assert.Contains("  4  #      .      S1     S1     G      #", shown);
        Assert.Contains("  2  #      .      #      B0     #      #", shown);
        Assert.Contains("  1  #      .   p^ #      #      #      #", shown);
        Assert.Equal(new Vector2(3f, 3f), (Vector2)Camera.main.transform.position);
        // Level 1-2 has two bushes, at (0,0) and (5,7): their cells pick the first variation alone.
        Open(1, 2);
        Prop[] props = UnityEngine.Object.FindObjectsOfType<Prop>();
        Assert.Equal(2, props.Length);
        Assert.All(props, prop => Assert.Equal(new[] { true, false }, prop.sprites.Select(s => s.gameObject.activeSelf)));
    }

    [Fact]
    public void StartingSpendsAnEnergyThenTheTimerRunsAndTheStarBarsDrain()
    {
        Player player = Open(1, 3);
        player.Do("press MatchScreen.Click", "tap 1 4", "tap 2 3");
        Assert.Equal(19, PlayerData.Instance.currentEnergy);
        Assert.True(At(Pongo, 1, 1));
        player.Do("wait 1");
        Assert.False(At(Pongo, 1, 1));
        // Boxed in by the two ice blocks, the Pongo walks on past the reference time (8 s).
        string shown = player.Do("wait 9", "show");
        Assert.Contains("timeLabel: 00:10", shown);
        UISlider[] bars = MatchManager.Instance.matchScreen.timeProgress;
        Assert.Equal(0f, bars[2].value);
        Assert.InRange(bars[1].value, 0.5f, 0.99f);
        Assert.Equal(1f, bars[0].value);
    }

    [Fact]
    public void AtACellItCannotEnterAPongoTriesItsOrientationsSideThenTheOtherThenTurnsBack()
    {
        // Level 1-5: the Pongo walks up from (2,1) to a T at (2,3), between (1,3) and (3,3).
        int[] firstSide = new int[3];
        for (int orientation = 1; orientation <= 2; orientation++)
        {
            Player player = Open(1, 5);
            Pongo.turnOrientation = orientation;
            player.Do("press MatchScreen.Click");
            Until(player, () => Pongo.position.y == 3 && Pongo.position.x != 2);
            firstSide[orientation] = (int)Pongo.position.x;
        }
        Assert.NotEqual(firstSide[1], firstSide[2]);

        Player p = Open(1, 5);
        p.Do("press MatchScreen.Click", "tap " + firstSide[1] + " 3");
        Until(p, () => Pongo.position.y == 3 && Pongo.position.x != 2);
        Assert.Equal(firstSide[2], (int)Pongo.position.x);

        p = Open(1, 5);
        p.Do("press MatchScreen.Click", "tap 1 3", "tap 3 3");
        Until(p, () => At(Pongo, 2, 2) && Pongo.currentDirection == Util.direction.down);
    }

    [Fact]
    public void APongoNeverLeavesTheBoard()
    {
        // Level 1-2 starts by itself; its top row is open at both ends of the board.
        Player player = Open(1, 2);
        Until(player, () => At(Pongo, 5, 6));
        Until(player, () => Pongo.currentDirection == Util.direction.left);
        Assert.True(At(Pongo, 5, 6));
    }

    [Fact]
    public void TapsFreezeAndMeltTilesAndAThirdIceBlockMeltsTheOldest()
    {
        Player player = Open(1, 3);
        player.Do("press MatchScreen.Click", "tap 3 3", "tap 2 3", "tap 1 3");
        Assert.False(Tile(3, 3).frozen);
        Assert.True(Tile(2, 3).frozen && Tile(1, 3).frozen);
        Assert.Equal(2, MatchManager.Instance.frozenTerrains.Count);
        player.Do("tap 2 3");
        Assert.False(Tile(2, 3).frozen);
        Assert.Single(MatchManager.Instance.frozenTerrains);

        // A Pongo entering a tapped tile is pushed back off it.
        Until(player, () => Tile(1, 2).unitEntering == Pongo);
        player.Do("tap 1 2", "wait 1");
        Assert.True(Tile(1, 2).frozen);
        Assert.True(At(Pongo, 1, 1));
        // Boxed in, it stands and cannot be pushed: its tile does not freeze.
        player.Do("tap 1 1");
        Assert.False(Tile(1, 1).frozen);
        Assert.False(Pongo.outOfGame);
        // A restart frees the ice block slots.
        player.Do("press MatchScreen.Restart");
        Assert.DoesNotContain(true, MatchManager.Instance.iceBlockDeployed);
    }

    [Fact]
    public void TheFreezePongoPowerUpFreezesThePongoInTheWayAndSpendsAUseEachTime()
    {
        Player player = Open(1, 3);
        PlayerData.Instance.items[1] = true;
        PlayerData.Instance.ownedItems[1] = 3;
        // Pushed on from the ice at (1,1), the Pongo entering (1,2) cannot go back: it is frozen there.
        foreach (int left in new[] { 2, 1, 0 })
        {
            string shown = player.Do("press MatchScreen.Restart", "press MatchScreen.Click", "wait 0.6", "tap 1 1", "tap 1 2", "show");
            Assert.True(Tile(1, 2).frozen);
            Assert.Equal(left, PlayerData.Instance.ownedItems[1]);
            Assert.Equal(left > 0, shown.Contains("itemCounter1/count: " + left));
        }
        Assert.False(PlayerData.Instance.items[1]);
        player.Do("press MatchScreen.Restart", "press MatchScreen.Click", "wait 0.6", "tap 1 1", "tap 1 2");
        Assert.False(Tile(1, 2).frozen);
    }

    [Fact]
    public void AButtonFlipsItsSwitchGroupAndWhatStandsThereDies()
    {
        // Level 1-4: freezing the button at (3,2) lowers the spikes at (2,4) and (3,4).
        Player player = Open(1, 4);
        player.Do("press MatchScreen.Click", "tap 3 2");
        Assert.Equal(0, Tile(2, 4).state);
        Assert.Equal(0, Tile(3, 4).state);
        Until(player, () => At(Pongo, 1, 4));
        player.Do("tap 3 2");
        Until(player, () => At(Pongo, 2, 4));
        player.Do("tap 3 2");
        Assert.Equal(1, Tile(2, 4).state);
        Until(player, () => MatchManager.Instance.lost);

        // Level 3-1: the button of group 1 at (3,3) makes the temporary block at (2,5) vanish.
        player = Open(3, 1);
        player.Do("press MatchScreen.Click", "tap 3 3");
        Assert.False(Tile(2, 5).obstacle);
        Until(player, () => At(Pongo, 1, 5));
        player.Do("tap 3 3");
        Until(player, () => At(Pongo, 2, 5));
        player.Do("tap 3 3");
        Assert.True(Tile(2, 5).obstacle);
        Until(player, () => MatchManager.Instance.lost);

        // Level 1-9: the Pongo steps on the button at (4,2), which lowers the spike at (1,4).
        player = Open(1, 9);
        player.Do("press MatchScreen.Click");
        Until(player, () => At(Pongo, 4, 3));
        Assert.Equal(0, Tile(1, 4).state);
    }

    [Fact]
    public void HolesShatterTilesAndDeathTilesKill()
    {
        // Level 1-8: a tap fills the hole at (2,4) with ice, a second opens it; the Pongo falls in.
        Player player = Open(1, 8);
        player.Do("press MatchScreen.Click", "tap 2 4");
        Assert.Equal(1, Tile(2, 4).state);
        Assert.Contains(Tile(2, 4), MatchManager.Instance.frozenTerrains);
        player.Do("tap 2 4");
        Assert.Equal(0, Tile(2, 4).state);
        Until(player, () => MatchManager.Instance.lost);
        Assert.True(At(Pongo, 2, 4));

        // Level 2-2: the cracked tile at (2,3) cracks under each step and breaks on the way back.
        player = Open(2, 2);
        player.Do("press MatchScreen.Click");
        Until(player, () => At(Pongo, 2, 4));
        Assert.Equal(2, Tile(2, 3).state);
        Until(player, () => MatchManager.Instance.lost);
        Assert.Equal(3, Tile(2, 3).state);
        Assert.True(At(Pongo, 2, 3));

        // Level 1-3: the death tile at (1,4).
        player = Open(1, 3);
        player.Do("press MatchScreen.Click");
        Until(player, () => MatchManager.Instance.lost);
        Assert.True(At(Pongo, 1, 4));
    }

    [Fact]
    public void APongoCollectsTheCoinsItStepsOnAndAWinPaysThem()
    {
        // Level 1-1: coins at (1,3) and (2,4); three stars pay 300.
        Player player = Open(1, 1);
        player.Do("press MatchScreen.Click");
        Until(player, () => At(Pongo, 1, 4));
        Assert.Null(Tile(1, 3).thing);
        Assert.Equal(1, MatchManager.Instance.coinsAquired);
        Assert.Contains("open: endWindow", player.Do("wait 5", "show"));
        Assert.Equal(2, MatchManager.Instance.coinsAquired);
        Assert.Equal(302, PlayerData.Instance.dinheiro);
    }

    [Fact]
    public void TheCrawSpotsAPongoInLineChasesAndEatsItUnlessIceBlocksItsSight()
    {
        // Level 2-1: the craw at (3,3) sees along row 3, which the Pongo crosses at (1,3).
        Player player = Open(2, 1);
        player.Do("press MatchScreen.Click");
        Unit craw = MatchManager.Instance.enemyUnits[0];
        bool chased = false;
        Until(player, () => (chased |= ((AICraw)craw.AI).state == AICraw.State.chasing) && MatchManager.Instance.lost);
        Assert.True(Pongo.outOfGame);
        Assert.Equal(Pongo.position, craw.position);

        player = Open(2, 1);
        player.Do("press MatchScreen.Click", "tap 2 3");
        craw = MatchManager.Instance.enemyUnits[0];
        bool wandered = false;
        Until(player, () => (wandered |= At(craw, 4, 3)) && MatchManager.unitsWon == 1);
        Assert.False(MatchManager.Instance.lost);
    }
}
