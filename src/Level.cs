/*
 * Stores one level as four parallel width-by-height grids: board pieces, unit pieces, and integer
 * prop and thing ids, where -1 or a type -1 piece marks an empty cell. The editing operations
 * (resize, shift, rotate, mirror) each build new grids from the old ones and then call
 * CopyBoardMap, which rebuilds boardMapStates, a separate IntArray of each board cell's state.
 * Keeping that call last in every operation keeps the state mirror the same shape as boardMap.
 * Clone gives an independent copy whose pieces have been round-tripped through their text form.
 */
using UnityEngine;

[System.Serializable]
public class Level
{
    public int id;
    public int width;
    public int height;

    /// <summary>
    /// Grids are indexed [x, y], with x below width and y below height.
    /// </summary>
    public BoardPiece[,] boardMap;
    /// <summary>
    /// Holds each board cell's state and is rebuilt from boardMap by CopyBoardMap, so it is stale
    /// after a direct edit of boardMap until that runs.
    /// </summary>
    public IntArray boardMapStates;
    public BoardPiece[,] unitMap;
    public int[,] propMap;
    public int[,] thingMap;

    public float referenceTime;

    /// <summary>
    /// Leaves every grid null; Clone uses it and fills each field itself.
    /// </summary>
    public Level() { }

    public Level(int width, int height)
    {
        this.width = width;
        this.height = height;

        // All four grids share the same dimensions, which the later operations rely on.
        boardMap = new BoardPiece[width, height];
        unitMap = new BoardPiece[width, height];
        propMap = new int[width, height];
        thingMap = new int[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                // Every cell gets its own piece of type -1, so an in-place edit of one cell never
                // touches another.
                boardMap[i, j] = new BoardPiece(-1);
                unitMap[i, j] = new BoardPiece(-1);
                propMap[i, j] = -1;
                thingMap[i, j] = -1;
            }
        }
        CopyBoardMap();
    }

    /// <summary>
    /// Keeps the overlapping corner. Cells beyond the old size start empty (-1), as in a new level.
    /// E.g. going from 5x9 to 6x9 adds an empty column 5.
    /// </summary>
    public void UpdateSize(int newWidth, int newHeight)
    {
        // The first two loops run over the old size and keep only cells inside the new bounds, so
        // shrinking drops the outer rows and columns.
        BoardPiece[,] newBoardMap = new BoardPiece[newWidth, newHeight];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                if (i < newWidth && j < newHeight)
                {
                    newBoardMap[i, j] = boardMap[i, j];
                }
            }
        }
        boardMap = newBoardMap;

        BoardPiece[,] newUnitMap = new BoardPiece[newWidth, newHeight];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                if (i < newWidth && j < newHeight)
                {
                    newUnitMap[i, j] = unitMap[i, j];
                }
            }
        }
        unitMap = newUnitMap;

        int[,] newPropMap = new int[newWidth, newHeight];
        int[,] newThingMap = new int[newWidth, newHeight];
        // This loop runs over the new size, so it reaches the cells the first loops left null;
        // boardMap and unitMap must already point at the new arrays here.
        for (int i = 0; i < newWidth; i++)
        {
            for (int j = 0; j < newHeight; j++)
            {
                if (i < width && j < height)
                {
                    newPropMap[i, j] = propMap[i, j];
                    newThingMap[i, j] = thingMap[i, j];
                }
                else
                {
                    boardMap[i, j] = new BoardPiece(-1);
                    unitMap[i, j] = new BoardPiece(-1);
                    newPropMap[i, j] = -1;
                    newThingMap[i, j] = -1;
                }
            }
        }
        propMap = newPropMap;
        thingMap = newThingMap;

        // Width and height change only after all loops, since the loops compare against the old
        // values.
        width = newWidth;
        height = newHeight;

        CopyBoardMap();
    }
    /// <summary>
    /// New cell (i, j) takes old cell (i + distanceX, j + distanceY), so content moves by minus the
    /// distance. With width 5 and distanceX 2, new column 0 takes old column 2 and new columns 3
    /// and 4 become empty; with distanceX -1, column 0 becomes empty and column 1 takes old column
    /// 0.
    /// </summary>
    public void Push(int distanceX, int distanceY)
    {
        BoardPiece[,] newBoardMap = new BoardPiece[width, height];
        for(int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                // -100 marks a source coordinate outside the grid, which makes this cell empty.
                int x = -100;
                if (i + distanceX > -1 && i + distanceX < width)
                {
                    x = i + distanceX;
                }
                int y = -100;
                if (j + distanceY > -1 && j + distanceY < height)
                {
                    y = j + distanceY;
                }
                if (x != -100 && y != -100)
                {
                    // Board pieces are cloned here, while unit pieces below move by reference; the
                    // clones drop any Unit or TerrainBlock link.
                    newBoardMap[i, j] = boardMap[x, y].Clone();
                }
                else
                {
                    newBoardMap[i, j] = new BoardPiece(-1);
                }
            }
        }
        boardMap = newBoardMap;

        BoardPiece[,] newUnitMap = new BoardPiece[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                int x = -100;
                if (i + distanceX > -1 && i + distanceX < width)
                {
                    x = i + distanceX;
                }
                int y = -100;
                if (j + distanceY > -1 && j + distanceY < height)
                {
                    y = j + distanceY;
                }
                if (x != -100 && y != -100)
                {
                    newUnitMap[i, j] = unitMap[x, y];
                }
                else
                {
                    newUnitMap[i, j] = new BoardPiece(-1);
                }
            }
        }
        unitMap = newUnitMap;

        int[,] newPropMap = new int[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                int x = -100;
                if (i + distanceX > -1 && i + distanceX < width)
                {
                    x = i + distanceX;
                }
                int y = -100;
                if (j + distanceY > -1 && j + distanceY < height)
                {
                    y = j + distanceY;
                }
                if (x != -100 && y != -100)
                {
                    newPropMap[i, j] = propMap[x, y];
                }
                else
                {
                    newPropMap[i, j] = -1;
                }
            }
        }
        propMap = newPropMap;

        int[,] newThingMap = new int[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                int x = -100;
                if (i + distanceX > -1 && i + distanceX < width)
                {
                    x = i + distanceX;
                }
                int y = -100;
                if (j + distanceY > -1 && j + distanceY < height)
                {
                    y = j + distanceY;
                }
                if (x != -100 && y != -100)
                {
                    newThingMap[i, j] = thingMap[x, y];
                }
                else
                {
                    newThingMap[i, j] = -1;
                }
            }
        }
        thingMap = newThingMap;
        CopyBoardMap();
    }

    /// <summary>
    /// Pulls live direction, state and variation into every board piece from its linked objects;
    /// every cell must be non-null.
    /// </summary>
    public void UpdateBoardPieceAttributes()
    {
        for(int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                boardMap[i, j].UpdateAttributes();
            }
        }
        CopyBoardMap();
    }

    public Level Clone()
    {
        Level levelClone = new Level();

        levelClone.id = this.id;
        levelClone.width = this.width;
        levelClone.height = this.height;
        
        levelClone.referenceTime = this.referenceTime;

        levelClone.boardMap = new BoardPiece[this.width, this.height];

        for (int i = 0; i < this.width; i++)
        {
            for (int j = 0; j < this.height; j++)
            {
                // BoardPiece.Clone rebuilds from text, so the copy shares no piece objects with
                // this level.
                levelClone.boardMap[i, j] = this.boardMap[i, j].Clone();
            }
        }

        levelClone.unitMap = new BoardPiece[this.width, this.height];
        for (int i = 0; i < this.width; i++)
        {
            for (int j = 0; j < this.height; j++)
            {
                levelClone.unitMap[i, j] = this.unitMap[i, j].Clone();
            }
        }

        levelClone.propMap = new int[this.width, this.height];
        for (int i = 0; i < this.width; i++)
        {
            for (int j = 0; j < this.height; j++)
            {
                levelClone.propMap[i, j] = this.propMap[i, j];
            }
        }

        levelClone.thingMap = new int[this.width, this.height];
        for (int i = 0; i < this.width; i++)
        {
            for (int j = 0; j < this.height; j++)
            {
                levelClone.thingMap[i, j] = this.thingMap[i, j];
            }
        }
        // Builds the clone's own state mirror rather than sharing this one.
        levelClone.CopyBoardMap();
        
        return levelClone;
    }

    /// <summary>
    /// Turns (i, j) into (height-1-j, i), a turn of 90 degrees, and swaps width and height. E.g. in a
    /// 3x2 map, cell (0,0) lands at (1,0) of the new 2x3 map.
    /// </summary>
    public void Rotate()
    {
        // New arrays are height by width, since the turn swaps the axes.
        BoardPiece[,] newBoardMap = new BoardPiece[height, width];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                // Board pieces are cloned here, but unit pieces below are moved by reference.
                newBoardMap[height - 1 - j, i] = boardMap[i, j].Clone();
                // Logs any cell whose state is above zero, both after and before the copy.
                if(newBoardMap[height - 1 - j, i].state > 0 )
                    Debug.Log("newBoardMap state: " + newBoardMap[height - 1 - j, i].state);
                if(boardMap[i, j].state > 0 )
                    Debug.Log("boardMap state: " + boardMap[i, j].state);
            }
        }
        boardMap = newBoardMap;

        BoardPiece[,] newUnitMap = new BoardPiece[height, width];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                newUnitMap[height - 1 - j, i] = unitMap[i, j];
            }
        }
        unitMap = newUnitMap;

        int[,] newPropMap = new int[height, width];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                newPropMap[height - 1 - j, i] = propMap[i, j];
            }
        }
        propMap = newPropMap;

        int[,] newThingMap = new int[height, width];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                newThingMap[height - 1 - j, i] = thingMap[i, j];
            }
        }
        thingMap = newThingMap;

        // Swapped last because every loop above indexes with the old width and height.
        int aux = width;
        width = height;
        height = aux;
        CopyBoardMap();
    }

    /// <summary>
    /// Mirrors left to right: column i moves to width-1-i, so with width 5 columns 0 and 4 swap and
    /// column 2 stays. Pieces move by reference, not by clone.
    /// </summary>
    public void InvertHorizontal()
    {
        BoardPiece[,] newBoardMap = new BoardPiece[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                newBoardMap[width - 1 - i, j] = boardMap[i, j];
            }
        }
        boardMap = newBoardMap;

        BoardPiece[,] newUnitMap = new BoardPiece[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                newUnitMap[width - 1 - i, j] = unitMap[i, j];
            }
        }
        unitMap = newUnitMap;

        int[,] newPropMap = new int[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                newPropMap[width - 1 - i, j] = propMap[i, j];
            }
        }
        propMap = newPropMap;

        int[,] newThingMap = new int[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                newThingMap[width - 1 - i, j] = thingMap[i, j];
            }
        }
        thingMap = newThingMap;
        CopyBoardMap();
    }

    /// <summary>
    /// Mirrors top to bottom: row j moves to height-1-j, with pieces moved by reference.
    /// </summary>
    public void InvertVertical()
    {
        BoardPiece[,] newBoardMap = new BoardPiece[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                newBoardMap[i, height - 1 - j] = boardMap[i, j];
            }
        }
        boardMap = newBoardMap;

        BoardPiece[,] newUnitMap = new BoardPiece[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                newUnitMap[i, height - 1 - j] = unitMap[i, j];
            }
        }
        unitMap = newUnitMap;

        int[,] newPropMap = new int[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                newPropMap[i, height - 1 - j] = propMap[i, j];
            }
        }
        propMap = newPropMap;

        int[,] newThingMap = new int[width, height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                newThingMap[i, height - 1 - j] = thingMap[i, j];
            }
        }
        thingMap = newThingMap;
        CopyBoardMap();
    }

    /// <summary>
    /// Fills boardMapStates with each board cell's state, or -1 for a null cell; the -2 start value
    /// is always overwritten.
    /// </summary>
    public void CopyBoardMap()
    {
        int state = -2;
        boardMapStates = new IntArray(width, height);
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                if (boardMap[i, j] != null)
                {
                    state = boardMap[i, j].state;
                }
                else
                {
                    state = -1;
                }
                boardMapStates.setInt(i, j, state);
            }
        }
    }
}
