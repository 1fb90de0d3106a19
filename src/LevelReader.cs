using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the match board of a level from the pools: terrain, units, things and props, each at the
/// centre of its cell (x + 0.5, y + 0.5) under the match screen.
/// </summary>
public class LevelReader : MonoBehaviour
{
    public static LevelReader Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Terrain goes first, so the tiled blocks see all their neighbours and every unit, thing and
    /// prop has its block. The match's bounds end as the extremes of the cells that hold terrain.
    /// </summary>
    public void ReadLevel(Level level)
    {
        MatchManager match = MatchManager.Instance;
        BoardManager boardManager = BoardManager.Instance;
        boardManager.ClearAll();
        boardManager.initializeLevel(level);

        for (int x = 0; x < level.width; x++)
        {
            for (int y = 0; y < level.height; y++)
            {
                BoardPiece piece = level.boardMap[x, y];
                if (piece.type < 0)
                {
                    continue;
                }
                TerrainBlock block = Place(boardManager.boardPools[piece.type], x, y).GetComponent<TerrainBlock>();
                block.position = new Vector2(x, y);
                // A pooled block may still point at a coin of an earlier level.
                block.thing = null;
                BoardManager.board[x, y] = block;

                SwitchableTerrainBlock switchable = block.GetComponent<SwitchableTerrainBlock>();
                if (switchable != null)
                {
                    switchable.Initialize(piece.state, piece.variation);
                    // Square holes have no switch action and stay out of the switch groups.
                    if (switchable.pressSwitchAction != null)
                    {
                        match.switchableTerrain[switchable.switchIndex].Add(switchable);
                    }
                }
                block.terrainBlockAppearance.AdjustDepth(y);

                match.mostLeftCoordinate = Mathf.Min(match.mostLeftCoordinate, x);
                match.mostRightCoordinate = Mathf.Max(match.mostRightCoordinate, x);
                match.mostTopCoordinate = Mathf.Min(match.mostTopCoordinate, y);
                match.mostBotCoordinate = Mathf.Max(match.mostBotCoordinate, y);
            }
        }

        for (int x = 0; x < level.width; x++)
        {
            for (int y = 0; y < level.height; y++)
            {
                TerrainBlock block = BoardManager.board[x, y];
                if (block != null && block.GetComponent<TerrainBlockAppearanceTiled>() != null)
                {
                    block.GetComponent<TerrainBlockAppearanceTiled>().Place(new int[] { x, y }, level, false);
                }
            }
        }

        for (int x = 0; x < level.width; x++)
        {
            for (int y = 0; y < level.height; y++)
            {
                if (level.unitMap[x, y].type >= 0)
                {
                    Unit unit = Place(boardManager.unitPools[level.unitMap[x, y].type], x, y).GetComponent<Unit>();
                    if (unit.type == Unit.unitType.pongo)
                    {
                        PongoSkinsSprites.Instance.SetSkin(unit.unitAppearance, PongoSkin());
                    }
                    unit.ChangeDirection(level.unitMap[x, y].direction);
                    CustomDefineTurnOrientation.Instance.DefineTurnOrientation(unit);
                    // Its cell and direction become its start, where a restart puts it back.
                    unit.Initialize2();
                    if (unit.enemy)
                    {
                        match.enemyUnits.Add(unit);
                    }
                    else
                    {
                        match.playerUnits.Add(unit);
                    }
                }
                if (level.thingMap[x, y] >= 0)
                {
                    Thing thing = Place(boardManager.thingPools[level.thingMap[x, y]], x, y).GetComponent<Thing>();
                    thing.AdjustDepth(y);
                    BoardManager.board[x, y].thing = thing;
                }
                if (level.propMap[x, y] >= 0)
                {
                    Prop prop = Place(boardManager.propPools[level.propMap[x, y]], x, y).GetComponent<Prop>();
                    prop.SetVariation(new int[] { x, y });
                    prop.AdjustDepth(y);
                }
            }
        }
    }

    GameObject Place(ObjectPool pool, int x, int y)
    {
        GameObject go = pool.GetPooledObject();
        go.transform.position = new Vector3(x + 0.5f, y + 0.5f, 0);
        go.transform.parent = MatchManager.Instance.matchScreen.transform;
        return go;
    }

    /// <summary>
    /// The chosen skin, or with "random" on, one of the bought skins drawn for each Pongo.
    /// </summary>
    int PongoSkin()
    {
        if (!PlayerData.Instance.randomPongo)
            return PlayerData.Instance.pongoCurrentSkin;
        List<int> bought = new List<int>();
        for (int i = 0; i < PlayerData.Instance.boughtSkins.Length; i++)
            if (PlayerData.Instance.boughtSkins[i])
                bought.Add(i);
        return bought[Random.Range(0, bought.Count)];
    }
}
