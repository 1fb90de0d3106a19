using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using DG.Tweening;
using System.Linq;

/// <summary>
/// Singleton that runs one level at a time. It builds the level from currentLevel, counts player
/// units that win or are lost, and caps frozen ice blocks at maxPlayerBlocks.
/// </summary>
public class MatchManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the last MatchManager to wake is the one every other script reaches.
    /// </summary>
    public static MatchManager Instance;

    public List<Unit> playerUnits;
    public List<Unit> enemyUnits;

    /// <summary>
    /// Static, so they outlive a single match. LoadMatch sets both back to zero before each level
    /// is read.
    /// </summary>
    public static int unitsWon;
    public static int unitsLost;

    public int currentChapter;

    public Level currentLevel;
    public bool switchState;
    /// <summary>
    /// Two switch groups, indexed by SwitchableTerrainBlock.switchIndex. Awake creates exactly two,
    /// so switchIndex must be 0 or 1.
    /// </summary>
    public List<List<SwitchableTerrainBlock>> switchableTerrain;

    public MatchScreen matchScreen;
    public bool gameHasStarted;
    public bool paused;
    public bool lost;

    public int maxPlayerBlocks = 2;

    public List<GameObject> playerBlocks;
    public List<TerrainBlock> frozenTerrains;
    /// <summary>
    /// One flag per ice block slot. The free slot found in AddPlayerBlock picks which block is
    /// deployed, and RemovePlayerBlock frees it again.
    /// </summary>
    public bool[] iceBlockDeployed;

    // Posicionando a camera para ficar pra matchScreen
    public CameraController cameraController;
    public Transform CameraPosition;

    /// <summary>
    /// Bounds of the level's cells. LoadMatch resets them before the level is read and then centres
    /// the camera on them.
    /// </summary>
    public int mostLeftCoordinate;
    public int mostTopCoordinate;
    public int mostRightCoordinate;
    public int mostBotCoordinate;

    public bool justUnlockedNewChapter;

    public int coinsAquired;

    void Awake()
    {
        Instance = this;
        playerUnits = new List<Unit>();
        enemyUnits = new List<Unit>();
        switchableTerrain = new List<List<SwitchableTerrainBlock>>();
        switchableTerrain.Add(new List<SwitchableTerrainBlock>());
        switchableTerrain.Add(new List<SwitchableTerrainBlock>());

        playerBlocks = new List<GameObject>();

        frozenTerrains = new List<TerrainBlock>();
        // Needs ScreenManager.Instance and its _screens array to be filled already, which
        // ScreenManager does in its own Awake.
        matchScreen = (MatchScreen)ScreenManager.Instance._screens[(int)ScreenManager.ScreenIndex.match];
        iceBlockDeployed = new bool[2];
    }

    public void LoseUnit()
    {
        unitsLost++;
    }

    public void Lose()
    {
        Analytics.CustomEvent("lose level", new Dictionary<string, object>{
            {"chapter", MatchManager.Instance.currentChapter},
            {"level", MatchManager.Instance.currentLevel.id},            
        });
        // The second parameter joins chapter and level, e.g. chapter 2, level 5 gives "2_5".
        FirebaseRecordEvent.Instance.FirebaseRecord("lose level", "chapter_level", MatchManager.Instance.currentChapter
        + "_" + MatchManager.Instance.currentLevel.id);

        matchScreen.ShowRestartInterface();
        lost = true;
        // Every unit is stopped so nothing keeps moving behind the restart interface.
        for (int i = 0; i < playerUnits.Count; i++)
            playerUnits[i].Stop();

        for (int i = 0; i < enemyUnits.Count; i++)
            enemyUnits[i].Stop();
    }

    /// <summary>
    /// Win fires only when the count equals the number of player units. With 3 units, the third
    /// call wins. Because the check is ==, later calls do not fire Win again.
    /// </summary>
    public void WinUnit()
    {
        unitsWon++;
        if (unitsWon == playerUnits.Count)
            Win();
    }

    /// <summary>
    /// Chapters are 1-based, so unlockedLevels[currentChapter - 1] is this chapter and
    /// unlockedLevels[currentChapter] is the next one.
    /// </summary>
    public void Win()
    {
        //If the current unlocked level is higher than the level the player just won, don't change the unlock level.
        //This is the case where the player is replaying a level
        if (PlayerData.Instance.unlockedLevels[currentChapter - 1] <= currentLevel.id)
        {
            //Unlock new level
            if (PlayerData.Instance.unlockedLevels[currentChapter - 1] < LevelManager.Instance.chapters[currentChapter - 1].levels.Length)
            {
                // E.g. winning level 4 with 4 unlocked raises it to 5. The check above keeps it no
                // higher than levels.Length.
                PlayerData.Instance.unlockedLevels[currentChapter - 1]++;

                //In case of the first level of every chapter being unlocked, unlock a new chapter
                if (PlayerData.Instance.unlockedLevels[currentChapter - 1] > LevelManager.Instance.numberOfLevelsPerChapter)
                {
                    //In case of not unlocking the first new chapter, unlock it
                    if (currentChapter < LevelManager.Instance.chapters.Length && PlayerData.Instance.unlockedLevels[currentChapter] == 0)
                    {
                        //I unlock the first level of that chapter
                        PlayerData.Instance.unlockedLevels[currentChapter]++;

                        if (PlayerData.Instance.unlockedLevels[currentChapter] == 1)
                        {
                            PlayerData.Instance.ClearEasyLevelsFromAChapter(currentChapter - 1);
                            justUnlockedNewChapter = true;
                        }
                    }
                    //In case of not existing a new level available to unlock, but there is still an easy level left to reveal
                    else if (PlayerData.Instance.pongoTrappedEvents[currentChapter - 1] < 1)
                    {
                        PlayerData.Instance.ClearEasyLevelsFromAChapter(currentChapter - 1);
                    }
                }
            }
            //If the player hasn't completed the chapter yet, but completed all of its easy levels, hide easy levels in case not done yet
            else if (!PlayerData.Instance.completedChapters[currentChapter - 1])
            {
                PlayerData.Instance.ClearAllLevelsFromAChapter(MatchManager.Instance.currentChapter - 1);
            }

            // Saved only inside this branch, so replaying an earlier level leaves the save file
            // untouched.
            SaveManager.Instance.Save();
        }

        matchScreen.Win();
    }

    /// <summary>
    /// Input is turned off first so no clicks land while units and tiles are being torn down. It is
    /// turned back on only after LoadMatch has rebuilt the level.
    /// </summary>
    public void Restart()
    {
        coinsAquired = 0;
        justUnlockedNewChapter = false;

        playerBlocks.Clear();
        frozenTerrains.Clear();
        iceBlockDeployed = new bool[2];
        BoardManager.Instance.playerBlocks.Clear();

        InputManager.Instance.gameObject.SetActive(false);

        for (int i = 0; i < playerUnits.Count; i++)
        {
            playerUnits[i].Reset();
            playerUnits[i].gameObject.SetActive(false);
        }
        playerUnits.Clear();

        for (int i = 0; i < enemyUnits.Count; i++)
        {
            enemyUnits[i].Reset();
            enemyUnits[i].gameObject.SetActive(false);
        }
        enemyUnits.Clear();

        // The board is null before any level has been read, so the first restart skips tile
        // hiding.
        if (BoardManager.board != null)
        {
            for (int i = 0; i < BoardManager.width; i++)
            {
                for (int j = 0; j < BoardManager.height; j++)
                {
                    if (BoardManager.board[i, j] != null)
                        BoardManager.board[i, j].gameObject.SetActive(false);
                }
            }
        }
        // Both switch groups are emptied so blocks from the old level don't react to switches in
        // the new one.
        switchableTerrain[0].Clear();
        switchableTerrain[1].Clear();

        gameHasStarted = false;

        LoadMatch();
        InputManager.Instance.gameObject.SetActive(true);
        MonetizationManager.Instance.RequestInterstitial();
    }

    public void GetCoin()
    {
        coinsAquired++;
    }

    public void LoadMatch()
    {
        matchScreen.restartMatch.SetActive(false);
        unitsWon = 0;
        unitsLost = 0;
        switchState = false;
        lost = false;

        mostLeftCoordinate = 100;
        mostTopCoordinate = 100;
        mostRightCoordinate = 0;
        mostBotCoordinate = 0;

        // ReadLevel has to run before the camera line below, which uses the bounds it leaves. E.g.
        // left 0 and right 4 give x = -(5 - 4 - 0) / 2 = -0.5.
        LevelReader.Instance.ReadLevel(currentLevel);

        EffectManager.Instance.Clear();
        matchScreen.Reset();

        // Centralizando a camera
        CameraPosition.localPosition = new Vector3(-(5 - mostRightCoordinate - mostLeftCoordinate) / 2.0f, -(9 - mostBotCoordinate - mostTopCoordinate) / 2.0f, CameraPosition.localPosition.z);
    }

    public void StartMatch()
    {
        for (int i = 0; i < playerUnits.Count; i++)
            playerUnits[i].StartGame();

        for (int i = 0; i < enemyUnits.Count; i++)
            enemyUnits[i].StartGame();
    }

    public void Pause()
    {
        for (int i = 0; i < playerUnits.Count; i++)
            playerUnits[i].Reset();
    }

    /// <summary>
    /// switchState flips once per press. Only blocks in the pressed switch's group run their
    /// action.
    /// </summary>
    public void ChangeSwitch(SwitchableTerrainBlock s)
    {
        switchState = !switchState;
        for (int i = 0; i < switchableTerrain[s.switchIndex].Count; i++)
        {
            switchableTerrain[s.switchIndex][i].pressSwitchAction(switchableTerrain[s.switchIndex][i]);
        }
    }

    /// <summary>
    /// Returns the ice slot index to deploy. At the cap, one existing block is clicked away before
    /// the new terrain is added.
    /// </summary>
    public int AddPlayerBlock(TerrainBlock t)
    {
        AudioManager.Instance.PlaySound("346694__adam-n__body-fall-02");
        matchScreen.numberOfIcesUsed++;
        
        //If the amount of player blocks on the board is bigger than the amount that is possible have, unfreeze the older player block
        if (frozenTerrains.Count >= maxPlayerBlocks)
        {
            //I have to check, first of all, if the first ice block to be destroyed is a square hole, if there's a unit inside it and if the second ice block
            //is empty. If that's the case, I will destroy the second block instead of the first. This way, a unit won't freeze inside a square hole completely.
            bool unstoppableUnitFound = false;
            List<Unit> unitsInside = frozenTerrains[0].UnitsInside();

            for(int i = 0; i < unitsInside.Count; i++)
            {
                if (unitsInside[i].type == Unit.unitType.block)
                {
                    unstoppableUnitFound = true;
                    break;
                }
            }

            // frozenTerrains[1] exists here because maxPlayerBlocks is 2. The second block melts
            // instead only when it holds no units, so a block unit is not left trapped in a square
            // hole.
            if(frozenTerrains[0].type == TerrainBlock.terrainType.squareHole && unstoppableUnitFound && frozenTerrains[1].UnitsInside().Count == 0)
            {
                frozenTerrains[1].Click();
            }
            else
            {
                frozenTerrains[0].Click();
            }
        }

        frozenTerrains.Add(t);

        //Handling what block to deploy at the moment based on a list of booleans that may not have bigger Lenght than the maximum amount of player blocks possible
        int blockIndex = 0;
        // Takes the first free slot. If no slot is free, slot 0 is used.
        for (int i = 0; i < iceBlockDeployed.Length; i++)
        {
            if (!iceBlockDeployed[i])
            {
                blockIndex = i;
                break;
            }
        }

        iceBlockDeployed[blockIndex] = true;

        return blockIndex;
    }

    /// <summary>
    /// index must be the value AddPlayerBlock returned for this terrain, or the wrong slot is
    /// freed.
    /// </summary>
    public void RemovePlayerBlock(int index, TerrainBlock t)
    {
        frozenTerrains.Remove(t);
        iceBlockDeployed[index] = false;
    }
}
