using UnityEngine;

/// <summary>
/// Holds the board being played and the pools of every board piece: one set for the match and
/// one for the level editor, both made from the same prefabs.
/// </summary>
public class BoardManager : MonoBehaviour
{
    public static BoardManager Instance;

    /// <summary>
    /// The match board, indexed [x, y]; null before the first level is read and in empty cells.
    /// </summary>
    public static TerrainBlock[,] board;
    /// <summary>
    /// Junctions between diagonal obstacles, indexed like the board and filled while the tiled
    /// blocks are placed.
    /// </summary>
    public static Connector[,] connectors;
    public static int width;
    public static int height;

    /// <summary>
    /// Indexed by the type the level maps hold: boardPrefabs by TerrainBlock.terrainType and
    /// unitPrefabs by Unit.unitType.
    /// </summary>
    public GameObject[] boardPrefabs;
    public GameObject[] unitPrefabs;
    public GameObject[] propPrefabs;
    public GameObject[] thingPrefabs;
    public GameObject connectorPrefab;
    public GameObject playerBlockPrefab;
    /// <summary>
    /// Objects made at start per pool; every pool grows when it runs out.
    /// </summary>
    public int pooledAmount = 4;

    public ObjectPool[] boardPools;
    public ObjectPool[] unitPools;
    public ObjectPool[] propPools;
    public ObjectPool[] thingPools;
    public ObjectPool connectorPool;

    public ObjectPool[] levelDesignBoardPools;
    public ObjectPool[] levelDesignUnitPools;
    public ObjectPool[] levelDesignPropPools;
    public ObjectPool[] levelDesignThingPools;
    public ObjectPool levelDesignConnectorPool;

    /// <summary>
    /// The ice blocks the player freezes tiles with.
    /// </summary>
    public ObjectPool playerBlocks;

    /// <summary>
    /// The pools are made here, before the level editor wakes and clears them.
    /// </summary>
    void Awake()
    {
        Instance = this;
        boardPools = MakePools(boardPrefabs);
        unitPools = MakePools(unitPrefabs);
        propPools = MakePools(propPrefabs);
        thingPools = MakePools(thingPrefabs);
        connectorPool = new ObjectPool(connectorPrefab, pooledAmount, true, transform);

        levelDesignBoardPools = MakePools(boardPrefabs);
        levelDesignUnitPools = MakePools(unitPrefabs);
        levelDesignPropPools = MakePools(propPrefabs);
        levelDesignThingPools = MakePools(thingPrefabs);
        levelDesignConnectorPool = new ObjectPool(connectorPrefab, pooledAmount, true, transform);

        playerBlocks = new ObjectPool(playerBlockPrefab, 2, true, transform);
    }

    ObjectPool[] MakePools(GameObject[] prefabs)
    {
        ObjectPool[] pools = new ObjectPool[prefabs.Length];
        for (int i = 0; i < prefabs.Length; i++)
        {
            pools[i] = new ObjectPool(prefabs[i], pooledAmount, true, transform);
        }
        return pools;
    }

    /// <summary>
    /// Hides every board piece of the match and of the level editor, so each can be taken again.
    /// </summary>
    public void ClearAll()
    {
        ObjectPool[][] poolSets = { boardPools, unitPools, propPools, thingPools, levelDesignBoardPools, levelDesignUnitPools, levelDesignPropPools, levelDesignThingPools };
        for (int i = 0; i < poolSets.Length; i++)
        {
            for (int j = 0; j < poolSets[i].Length; j++)
            {
                poolSets[i][j].Clear();
            }
        }
        connectorPool.Clear();
        levelDesignConnectorPool.Clear();
    }

    /// <summary>
    /// Sizes the board and its connectors to the level, every cell empty.
    /// </summary>
    public void initializeLevel(Level level)
    {
        width = level.width;
        height = level.height;
        board = new TerrainBlock[width, height];
        connectors = new Connector[width, height];
    }

    /// <summary>
    /// Hides every piece and forgets the board, as before any level was read.
    /// </summary>
    public void Reset()
    {
        ClearAll();
        board = null;
        connectors = null;
        width = 0;
        height = 0;
    }
}
