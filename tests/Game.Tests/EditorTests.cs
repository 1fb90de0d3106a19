/*
 * Drives the level editor through Player commands and checks the level being edited through its
 * four per-cell maps, the grid that "show" prints, and the text CopyLevel puts on the copy buffer.
 * Edited reads that level from the first screen, Cell formats one cell of it, and OpenLevel types
 * a chapter and a level into the editor's labels and loads that level from the chapters file. Taps
 * paint with the current piece, the mouse wheel picks the piece, the middle button moves to the
 * next layer, and the right button erases. The last test points Resources.root at a temporary copy
 * of the resources and restores it in a finally block.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class EditorTests
{
    static Level Edited()
    {
        // Screen 0 must be the LevelDesignScreen, or the cast throws; the result is the live
        // level, so changes made by commands show up in later reads.
        return ((LevelDesignScreen)ScreenManager.Instance._screens[0]).currentLevel;
    }

    // Terrain, unit, prop and thing of a cell.
    static string Cell(int x, int y)
    {
        Level l = Edited();
        // An empty slot reads -1, so a fully erased cell is "-1 -1 -1 -1"; x is the column and y
        // the row.
        return l.boardMap[x, y].type + " " + l.unitMap[x, y].type + " " + l.propMap[x, y] + " " + l.thingMap[x, y];
    }

    static Player OpenLevel(string chapter, string level)
    {
        Player player = Play.Start();
        // The chapter and level are typed into their labels as text before OpenLevelButton loads
        // them.
        player.Do("press MainScreen.OpenLevelEditor", "press UILabel.text " + chapter + " @chapterLabel",
            "press UILabel.text " + level + " @levelLabel", "press LevelDesignScreen.OpenLevelButton");
        return player;
    }

    [Fact]
    public void TheMenuOpensTheEditorOnAnEmptySixByTenLevel()
    {
        Player player = Play.Start();
        // The level the inspector holds (height 0) when the menu shows the editor.
        Edited().height = 0;
        // One tap paints floor at (0, 0), so 59 of the 6 x 10 = 60 cells are still empty, and row
        // 0 shows that floor followed by an empty cell.
        string shown = player.Do("press MainScreen.OpenLevelEditor", "tap 0 0", "show");
        Assert.Contains("screen: levelDesign", shown);
        Assert.Contains("level 6x10", shown);
        Assert.Equal(59, shown.Split("------").Length - 1);
        Assert.Contains("0  .0     ------", shown);
        Assert.True(LevelDesignScreen.LevelDesigning);
    }

    [Fact]
    public void TheButtonsPaintAndEraseInEachModeAndATileUnderAUnitRemovesIt()
    {
        Player player = Play.Start();
        // The wheel never takes the board piece below 0 (floor).
        player.Do("press MainScreen.OpenLevelEditor", "key wheeldown", "tap 0 0", "tap 1 0", "key wheelup", "tap 2 0", "tap 1 0 right");
        Assert.Equal("0 -1 -1 -1", Cell(0, 0));
        Assert.Equal("-1 -1 -1 -1", Cell(1, 0));
        Assert.Equal("1 -1 -1 -1", Cell(2, 0));
        // Middle button: prop, unit, thing, then board again.
        player.Do("tap 0 0 middle", "tap 0 0", "tap 0 0 middle", "tap 0 0", "tap 0 0 middle", "tap 0 0");
        Assert.Equal("0 0 0 0", Cell(0, 0));
        Assert.Contains(".0 $p^", player.Do("show"));
        // Still on the thing layer, the right button erases only the thing.
        player.Do("tap 0 0 right");
        Assert.Equal("0 0 0 -1", Cell(0, 0));
        // Back on the board layer, the wheel is still on piece 1; painting it under the unit
        // removes the unit and leaves the prop.
        player.Do("tap 0 0 middle", "tap 0 0");
        Assert.Equal("1 -1 0 -1", Cell(0, 0));
    }

    [Fact]
    public void TheChangeToolTurnsASwitchAButtonsGroupAndAUnit()
    {
        Player player = Play.Start();
        // Four wheel steps reach piece 4 for (1, 0) and one more reaches piece 5 for (0, 0); the
        // two middle presses move to the unit layer, so the last tap puts a unit on the floor at
        // (2, 0).
        player.Do("press MainScreen.OpenLevelEditor", "tap 2 0", "key wheelup", "key wheelup", "key wheelup", "key wheelup", "tap 1 0",
            "key wheelup", "tap 0 0", "tap 0 0 middle", "tap 0 0 middle", "tap 2 0");
        // With the change tool, the tap at (2, 0) turns the unit; two middle presses pass the
        // thing layer and return to the board, where one tap raises the state at (0, 0) and the
        // other raises the variation of (1, 0).
        player.Do("press LevelDesignScreen.currentTool changeObject", "tap 2 0", "tap 0 0 middle", "tap 0 0 middle", "tap 0 0", "tap 1 0");
        Level level = Edited();
        Assert.Equal(Util.direction.left, level.unitMap[2, 0].direction);
        Assert.Equal(1, level.boardMap[0, 0].state);
        Assert.Equal(1, level.boardMap[1, 0].variation);
        Assert.Equal(1, level.boardMap[1, 0].terrainBlock.GetComponent<SwitchableTerrainBlock>().switchIndex);
        Assert.Contains("S1     B0     .0  p<", player.Do("show"));
    }

    [Fact]
    public void ArrowsPushTheLevelRotateTurnsItAndTheInvertsMirrorIt()
    {
        Player player = Play.Start();
        // An L: goal with a coin, button with a Pongo on its right, spike with a prop above.
        player.Do("press MainScreen.OpenLevelEditor", "key wheelup", "key wheelup", "key wheelup", "tap 0 0", "key wheelup", "tap 1 0",
            "key wheelup", "tap 0 1", "tap 0 0 middle", "tap 0 1", "tap 0 0 middle", "tap 1 0", "tap 0 0 middle", "tap 0 0");
        // These three cells start at (0, 0), (1, 0) and (0, 1); wheel steps 3, 4 and 5 give the
        // goal, the button and the spike, and the three middle presses add the prop, the unit and
        // the thing in that order.
        const string goal = "3 -1 -1 0", button = "4 0 -1 -1", spike = "5 -1 0 -1";
        // One push right and one push up move every cell by (+1, +1).
        player.Do("key right", "key up");
        Assert.Equal(new[] { goal, button, spike }, new[] { Cell(1, 1), Cell(2, 1), Cell(1, 2) });
        // Rotating swaps 6 x 10 into 10 x 6 and sends (x, y) to (9 - y, x): (1, 1) goes to (8, 1),
        // (2, 1) to (8, 2) and (1, 2) to (7, 1).
        player.Do("press LevelDesignScreen.Rotate");
        Assert.Equal(new[] { 10, 6 }, new[] { Edited().width, Edited().height });
        Assert.Equal(new[] { goal, button, spike }, new[] { Cell(8, 1), Cell(8, 2), Cell(7, 1) });
        // A horizontal flip sends x to 9 - x, so columns 8 and 7 become 1 and 2.
        player.Do("press LevelDesignScreen.InvertHorizontal");
        Assert.Equal(new[] { goal, button, spike }, new[] { Cell(1, 1), Cell(1, 2), Cell(2, 1) });
        // A vertical flip sends y to 5 - y, so rows 1 and 2 become 4 and 3.
        player.Do("press LevelDesignScreen.InvertVertical");
        Assert.Equal(new[] { goal, button, spike }, new[] { Cell(1, 4), Cell(1, 3), Cell(2, 4) });
        // A level grown by a column still pushes, with the new column empty.
        Edited().UpdateSize(11, 6);
        player.Do("key left");
        // The goal moves from (1, 4) to (0, 4).
        Assert.Equal(new[] { goal, "-1 -1 -1 -1" }, new[] { Cell(0, 4), Cell(10, 0) });
    }

    [Fact]
    public void OpenLevelButtonLoadsThatLevelOfTheChaptersFile()
    {
        // Chapter 4, level 1: a spike in state 1, a Pongo facing up.
        string shown = OpenLevel("3", "1").Do("show");
        // Rows are printed from the top down, each labelled with its y; a cell shows its piece
        // letter and state, followed by any coin or unit.
        Assert.Contains("level 6x7", shown);
        Assert.Contains("5  #0     X0     #0     #0     G0     #0", shown);
        Assert.Contains("4  #0     .0     .0 $   H0     S1     #0", shown);
        Assert.Contains("1  #0     .0  p^ #0     #0     #0     #0", shown);
    }

    [Fact]
    public void ATileTakenAgainFromThePoolsStartsAtStateAndVariationZero()
    {
        // Chapter 3, level 4, copied from a fresh start, is the reference; the same level opened
        // right after level 3 in one session must copy to the same text.
        OpenLevel("2", "4").Do("press LevelDesignScreen.CopyLevel");
        string alone = GUIUtility.systemCopyBuffer;
        // After chapter 3, level 3, whose buttons have variation 1; then a spike erased and painted again.
        Player player = OpenLevel("2", "3");
        player.Do("press UILabel.text 4 @levelLabel", "press LevelDesignScreen.OpenLevelButton", "press LevelDesignScreen.CopyLevel");
        Assert.Equal(alone, GUIUtility.systemCopyBuffer);
        // The right tap erases the cell at (4, 6); five wheel steps and a tap paint a spike there
        // again, and its copied text must carry state 0.
        player.Do("tap 4 6 right", "key wheelup", "key wheelup", "key wheelup", "key wheelup", "key wheelup", "tap 4 6",
            "press LevelDesignScreen.CopyLevel");
        Assert.Contains("1 3 0 0 5|state:0 1", GUIUtility.systemCopyBuffer);
    }

    [Fact]
    public void TestPlaysTheEditedLevelAndLeavesItAsItWas()
    {
        // Chapter 3, level 3: a cracked tile in state 2, a temp block in state 1.
        Player player = OpenLevel("2", "3");
        // The editor grid is saved before the test play so it can be compared afterwards.
        string before = player.Do("show");
        string match = player.Do("press LevelDesignScreen.Test", "show");
        Assert.Contains("screen: match", match);
        Assert.Contains("5  #      G      #      .      Z2     #", match);
        Assert.Contains("4  #      T1     .  $   .      .      #", match);
        // Clicking, tapping a cell and waiting must change the match, showing that the test play
        // really runs.
        Assert.NotEqual(match, player.Do("press MatchScreen.Click", "tap 2 3", "wait 20", "show"));
        // Leaving with Escape and then ScreenManager.Alter must show the editor exactly as before,
        // so the test play leaves the edited level untouched.
        Assert.Equal(before, player.Do("key Escape", "press ScreenManager.Alter", "show"));
    }

    [Fact]
    public void WinningATestPlayedLevelShowsTheWinWindow()
    {
        // A new level (chapter 1, level 1 for the test): a corridor, a Pongo facing up to a goal.
        Player player = Play.Start();
        // Floor at (0, 0) and (0, 1), the goal (wheel step 3) at (0, 2), then two middle presses
        // reach the unit layer and put the Pongo at (0, 0).
        player.Do("press MainScreen.OpenLevelEditor", "tap 0 0", "tap 0 1", "key wheelup", "key wheelup", "key wheelup", "tap 0 2",
            "tap 0 0 middle", "tap 0 0 middle", "tap 0 0");
        Assert.Contains("open: endWindow", player.Do("press LevelDesignScreen.Test", "press MatchScreen.Click", "wait 10", "show"));
        // A level loaded from the chapters file is won in the same way and shows a coin reward of
        // 100.
        string shown = OpenLevel("0", "1").Do("press LevelDesignScreen.Test", "press MatchScreen.Click", "wait 10", "show");
        Assert.Contains("open: endWindow", shown);
        Assert.Contains("coins2/coinsLabel: +100", shown);
    }

    [Fact]
    public void TheCopiedTextAddedToTheChaptersFileLoadsAsTheSameLevel()
    {
        Player player = OpenLevel("2", "3");
        // The change tool raises the state of (4, 5), and after two middle presses onto the unit
        // layer it turns the Pongo at (4, 1); the result is then copied.
        player.Do("press LevelDesignScreen.currentTool changeObject", "tap 4 5", "tap 0 0 middle", "tap 0 0 middle", "tap 4 1",
            "press LevelDesignScreen.CopyLevel");
        string copied = GUIUtility.systemCopyBuffer;
        string shown = player.Do("show");
        Assert.Contains("Z3     #0", shown);
        Assert.Contains("p<", shown);

        string original = Resources.root;
        string folder = Directory.CreateTempSubdirectory("resources").FullName;
        try
        {
            foreach (string file in Directory.GetFiles(original))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            string chapters = File.ReadAllText(Path.Combine(original, "chapters.xml"));
            // The copied text goes in before the last chapter's closing tag, so it becomes a new
            // level at the end of that chapter, which the test expects as level 11 of chapter
            // label 3.
            int last = chapters.LastIndexOf("  </chapter>");
            File.WriteAllText(Path.Combine(folder, "chapters.xml"), chapters.Insert(last, copied));
            Resources.root = folder;
            player = OpenLevel("3", "11");
            // Apart from the two labels the loaded level must print the same grid, and copying it
            // again must give the same text, so copying and loading reproduce each other exactly.
            Assert.Equal(shown.Replace("chapterLabel: 2", "chapterLabel: 3").Replace("levelLabel: 3", "levelLabel: 11"), player.Do("show"));
            player.Do("press LevelDesignScreen.CopyLevel");
            Assert.Equal(copied, GUIUtility.systemCopyBuffer);
        }
        finally
        {
            // Resources.root is static, so it is pointed back at the real resources even if an
            // assertion fails.
            Resources.root = original;
        }
    }
}
