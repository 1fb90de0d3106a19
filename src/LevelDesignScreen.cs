/*
 * A developer-only level editor that keeps a Level model and four grids of live GameObjects (board
 * pieces, units, props, things) indexed [x, y] at the model's size. Each frame, Update turns mouse
 * input into a grid cell. It then calls SetPosition to place or erase, or ChangeState to cycle a
 * block's state or a unit's direction; both act on the layer chosen by mode and write the same
 * cell of the matching Level map. OpenLevel rebuilds the whole scene from a Level by replaying
 * SetPosition cell by cell under each mode, and runs after every whole-level edit such as Push,
 * Rotate or an inversion.
 */
using UnityEngine;

/// <summary>
/// Essa é a tela criadora de fases, uma tela para DEV apenas 
/// </summary>
public class LevelDesignScreen : MonoBehaviour, IScreen
{
    /// <summary>
    /// A middle click in Update steps through the layers in the order board, prop, unit, thing and
    /// back to board, which is not the declaration order.
    /// </summary>
    public enum modes { boardMode, unitMode, propMode, thingMode };
    /// <summary>
    /// putObject paints or erases while a mouse button is held; changeObject acts once per left
    /// click through ChangeState.
    /// </summary>
    public enum tool { putObject, changeObject };
    /// <summary>
    /// Picks the layer that clicks, SetPosition, ChangeState and the scroll wheel act on; OpenLevel
    /// switches it per layer while rebuilding and restores it afterwards.
    /// </summary>
    public modes mode = modes.boardMode;
    /// <summary>
    /// Prefab and pool indexes into BoardManager, one per layer. The scroll wheel keeps the board
    /// index at 0 or more and lets the other three drop to -1; a selection of -1 reaching
    /// SetPosition empties the cell instead of placing anything.
    /// </summary>
    [HideInInspector] public int selectedBoardType = 0;
    [HideInInspector] public int selectedPropType = 0;
    [HideInInspector] public int selectedThingType = 0;
    [HideInInspector] public int selectedUnitType = 0;

    public Camera thisCamera = null;
    public UILabel chapterLabel = null;
    public UILabel levelLabel = null;

    public Level currentLevel = null;
    /// <summary>
    /// Live objects per cell, null where the cell is empty. Show and OpenLevel reallocate all four
    /// at the level's width and height, so they are rebuilt whenever the model changes size.
    /// </summary>
    public GameObject[,] boardPieces = null;
    public GameObject[,] units = null;
    public GameObject[,] props = null;
    public GameObject[,] things = null;



    /// <summary>
    /// Indica que o usuário navega em uma tela de design de levels
    /// </summary>
    public static bool LevelDesigning = false;

    public int ChapterToOpen = 0;
    public int LevelToOpen = 0;
    /// <summary>
    /// While true, Update ignores all mouse input; the arrow keys still shift the level.
    /// </summary>
    public bool OverGUI = false;
    public tool currentTool = tool.putObject;

    public Transform areaGUI;
    public GameObject LevelDesignGUI;

    /// <summary>
    /// Scroll-wheel step for the current frame: the axis value times ten, truncated toward zero.
    /// </summary>
    private int change;
    private float vertical;
    private float horizontal;

    #region [MonoBehaviour]

    void Awake()
    {
        // The editor builds its board as soon as the component awakes, without waiting for a
        // screen switch.
        Show();
    }

    #endregion

    #region [Métodos]

    /// <summary>
    /// Mostrar a cena.
    /// Interno: Resetar o manager de board, reciclar futuras peças de tabulero recicladas 
    /// Chamada: Awake, quando o Designer de level é chamado
    /// </summary>
    public void Show()
    {
        LevelDesignGUI.SetActive(true);

        // BoardManager is cleared first. Then a blank level is made if there is none or its height
        // is 0; otherwise the current one is rebuilt.
        BoardManager.Instance.ClearAll();
        gameObject.SetActive(true);
        mode = modes.boardMode;
        // Openlevel subtracts one from the level index, so 1 addresses the first level of a
        // chapter.
        LevelToOpen = 1;

        LevelDesigning = true;

        if (currentLevel == null || currentLevel.height == 0)
        {
            // The grids take their size from the new model, and BoardManager is initialized with
            // it before any cell is placed.
            currentLevel = new Level(6, 10);
            boardPieces = new GameObject[currentLevel.width, currentLevel.height];
            units = new GameObject[currentLevel.width, currentLevel.height];
            props = new GameObject[currentLevel.width, currentLevel.height];
            things = new GameObject[currentLevel.width, currentLevel.height];
            BoardManager.Instance.initializeLevel(currentLevel);
        }
        else
        {
            // OpenLevel reallocates the grids itself and replays every cell of the kept model.
            OpenLevel(currentLevel);
        }
    }

    /// <summary>
    /// Esconde a tela 
    /// Interno: setar a variável LevelDesigning para falso
    /// Chamada: quando quero indicar que o usuário não está mais no design de nivel
    /// </summary>
    public void Hide()
    {
        LevelDesignGUI.SetActive(false);
        gameObject.SetActive(false);
        LevelDesigning = false;
    }

    /// <summary>
    /// Converta a posição do mouse para ScreenPosition,
    /// Chamada: toda hora na tela de criação de level, verifica travar a criação de level, e verifica mudança no terrain, prop, thing, ou unit
    /// </summary>
    private void Update()
    {
        // Whenever either stored offset is nonzero, the whole level is rebuilt on every frame.
        if (vertical != 0 || horizontal != 0)
        {
            OpenLevel(currentLevel);
        }

        // Each arrow shifts the entire model by one cell through Push and then rebuilds the scene,
        // because the object grids do not move with the model. Up passes negative y and left
        // passes positive x; down and right use the opposite signs.
        if (Input.GetKeyDown("up"))
        {
            currentLevel.Push(0, -1);
            OpenLevel(currentLevel);
        }
        if (Input.GetKeyDown("down"))
        {
            currentLevel.Push(0, 1);
            OpenLevel(currentLevel);
        }
        if (Input.GetKeyDown("left"))
        {
            currentLevel.Push(1, 0);
            OpenLevel(currentLevel);
        }
        if (Input.GetKeyDown("right"))
        {
            currentLevel.Push(-1, 0);
            OpenLevel(currentLevel);
        }

        if (!OverGUI)
        {
            switch (currentTool)
            {
                case tool.putObject:

                    // GetButton is true on every frame the button is held, so dragging paints
                    // every cell the pointer crosses.
                    if (Input.GetButton("Fire1"))
                    {
                        // World coordinates become grid indexes by truncating with a half-cell
                        // bias and adding offsets of 5 and 2. The y bias changes sign with y
                        // because the int cast truncates toward zero. For example, y 0.7 gives
                        // (int)1.2 + 2 = 3, y -0.7 gives (int)-1.2 + 2 = 1, and x 1.3 gives
                        // (int)0.8 + 5 = 5. Cells outside the level are rejected by SetPosition's
                        // bounds check.
                        Vector3 mp = thisCamera.ScreenToWorldPoint(Input.mousePosition);
                        if (mp.y <= 0)
                        {
                            mp = new Vector3((int)(mp.x - 0.5f) + 5, (int)(mp.y - 0.5f) + 2);
                        }
                        else
                        {
                            mp = new Vector3((int)(mp.x - 0.5f) + 5, (int)(mp.y + 0.5f) + 2);
                        }
                        // Each layer places its own selected index.
                        switch (mode)
                        {
                            case modes.boardMode:
                                SetPosition((int)mp.x, (int)mp.y, selectedBoardType);
                                break;
                            case modes.unitMode:
                                SetPosition((int)mp.x, (int)mp.y, selectedUnitType);
                                break;
                            case modes.propMode:
                                SetPosition((int)mp.x, (int)mp.y, selectedPropType);
                                break;
                            case modes.thingMode:
                                SetPosition((int)mp.x, (int)mp.y, selectedThingType);
                                break;
                        }
                    }

                    // The secondary button erases: every mode passes -1, which SetPosition treats
                    // as an empty cell.
                    if (Input.GetButton("Fire2"))
                    {
                        Vector3 mp = thisCamera.ScreenToWorldPoint(Input.mousePosition);
                        if (mp.y <= 0)
                        {
                            mp = new Vector3((int)(mp.x - 0.5f) + 5, (int)(mp.y - 0.5f) + 2);
                        }
                        else
                        {
                            mp = new Vector3((int)(mp.x - 0.5f) + 5, (int)(mp.y + 0.5f) + 2);
                        }
                        switch (mode)
                        {
                            case modes.boardMode:
                                SetPosition((int)mp.x, (int)mp.y, -1);
                                break;
                            case modes.unitMode:
                                SetPosition((int)mp.x, (int)mp.y, -1);
                                break;
                            case modes.propMode:
                                SetPosition((int)mp.x, (int)mp.y, -1);
                                break;
                            case modes.thingMode:
                                SetPosition((int)mp.x, (int)mp.y, -1);
                                break;
                        }
                    }
                    break;
                // GetMouseButtonDown fires once per press, so each click advances a block or unit
                // by exactly one step.
                case tool.changeObject:
                    if (Input.GetMouseButtonDown(0))
                    {
                        Vector3 mp = thisCamera.ScreenToWorldPoint(Input.mousePosition);
                        if (mp.y <= 0)
                        {
                            mp = new Vector3((int)(mp.x - 0.5f) + 5, (int)(mp.y - 0.5f) + 2);
                        }
                        else
                        {
                            mp = new Vector3((int)(mp.x - 0.5f) + 5, (int)(mp.y + 0.5f) + 2);
                        }
                        ChangeState((int)mp.x, (int)mp.y);
                    }
                    break;
            }

            // A middle-button press moves to the next layer; selected indexes are kept per layer,
            // so switching back restores the earlier choice.
            if (Input.GetMouseButtonDown(2))
            {
                switch (mode)
                {
                    case modes.boardMode:
                        mode = modes.propMode;
                        break;
                    case modes.propMode:
                        mode = modes.unitMode;
                        break;
                    case modes.unitMode:
                        mode = modes.thingMode;
                        break;
                    case modes.thingMode:
                        mode = modes.boardMode;
                        break;
                }
            }


            // A scroll axis of 0.1 gives a step of 1, while any value smaller than 0.1 in size
            // truncates to 0 and is ignored.
            change = (int)(Input.GetAxis("Mouse ScrollWheel") * 10.0f);
            if (change != 0)
            {
                switch (mode)
                {
                    case modes.boardMode:
                        // The board index cannot go below 0, so scrolling never selects erasing on
                        // the board layer; the other layers stop at -1. The upper bound is the
                        // last prefab of that layer.
                        selectedBoardType = Mathf.Clamp(selectedBoardType + change, 0, BoardManager.Instance.boardPrefabs.Length - 1);
                        break;
                    case modes.unitMode:
                        selectedUnitType = Mathf.Clamp(selectedUnitType + change, -1, BoardManager.Instance.unitPrefabs.Length - 1);
                        break;
                    case modes.propMode:
                        selectedPropType = Mathf.Clamp(selectedPropType + change, -1, BoardManager.Instance.propPrefabs.Length - 1);
                        break;
                    case modes.thingMode:
                        selectedThingType = Mathf.Clamp(selectedThingType + change, -1, BoardManager.Instance.thingPrefabs.Length - 1);
                        break;
                }

            }
        }
    }

    public void ChangeState(int x, int y)
    {

        // Cells outside the level are ignored silently. In board mode only blocks with a
        // SwitchableTerrainBlock react: a button block moves to its next variation, any other
        // block moves to its next editor state, and the new value is written into boardMap. Prop
        // and thing modes do nothing.
        if (x < currentLevel.width && y < currentLevel.height && x >= 0 && y >= 0)
        {
            switch (mode)
            {
                case modes.boardMode:
                    if (boardPieces[x, y] != null)
                    {
                        if (boardPieces[x, y].GetComponent<SwitchableTerrainBlock>() != null)
                        {

                            SwitchableTerrainBlock boardBlock = boardPieces[x, y].GetComponent<SwitchableTerrainBlock>();
                            if (boardBlock.type != TerrainBlock.terrainType.button)
                            {
                                boardBlock.SetState(boardBlock.NextStateLevelEditor(boardBlock.state));
                                currentLevel.boardMap[x, y].state = boardBlock.state;
                            }
                            else
                            {
                                boardBlock.SetVariation(boardBlock.NextVariation());
                                currentLevel.boardMap[x, y].variation = boardBlock.variation;
                            }
                        }
                    }

                    // Runs for every in-range board-mode call, even when the cell held no
                    // switchable block.
                    currentLevel.CopyBoardMap();
                    break;
                case modes.unitMode:
                    if (units[x, y] != null)
                    {
                        // Turns the unit one step, wrapping after four: direction 3 becomes (3 +
                        // 1) % 4 = 0. The model's unit entry is then updated from the unit.
                        units[x, y].GetComponent<Unit>().ChangeDirection((Util.direction)(((int)(units[x, y].GetComponent<Unit>().currentDirection) + 1) % 4));
                        currentLevel.unitMap[x, y].UpdateDirection();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Setar uma posição
    /// Interno: instanciar um prefab e colocar em uma posição no tabulero, setar posições no modelo de nível "Level.cs"
    /// </summary>
    /// <param name="x">posição x</param>
    /// <param name="y">posição y</param>
    /// <param name="selection">tipo de pedaço de tabuleiro</param>
    public void SetPosition(int x, int y, int selection)
    {
        // Out-of-range cells only print their coordinates. Each layer first deactivates the object
        // already in the cell. For a non-negative selection it then takes a fresh object from that
        // layer's BoardManager pool; for a negative one it records the cell as empty in the model
        // and nulls the grid entry.
        if (x < currentLevel.width && y < currentLevel.height && x >= 0 && y >= 0)
        {
            switch (mode)
            {
                case modes.boardMode:
                    if (boardPieces[x, y] != null)
                    {
                        boardPieces[x, y].SetActive(false);
                    }
                    if (selection >= 0)
                    {
                        // Each selection index has its own pool in levelDesignBoardPools.
                        GameObject go = BoardManager.Instance.levelDesignBoardPools[selection].GetPooledObject();
                        go.transform.position = new Vector3(x + 0.5f, y + 0.5f, 0);
                        // Placed objects become children of the editor, at the centre of cell (x,
                        // y).
                        go.transform.parent = transform;
                        go.GetComponent<TerrainBlock>().position = new Vector2(x, y);
                        // A pooled block keeps the state and variation of its last use.
                        go.GetComponent<TerrainBlock>().state = 0;
                        go.GetComponent<TerrainBlock>().variation = 0;
                        boardPieces[x, y] = go;
                        // The model gets a new BoardPiece of the chosen type linked to the block,
                        // replacing whatever boardMap held before.
                        currentLevel.boardMap[x, y] = new BoardPiece(selection);
                        currentLevel.boardMap[x, y].terrainBlock = go.GetComponent<TerrainBlock>();

                        // Only blocks with a tiled appearance are given their cell and the current
                        // level.
                        if (go.GetComponent<TerrainBlockAppearanceTiled>() != null)
                        {
                            go.GetComponent<TerrainBlockAppearanceTiled>().Place(new int[] { x, y }, currentLevel, true);
                        }

                        // Any terrain type other than empty removes a unit in the same cell, both
                        // its object and its unitMap entry. Placing a unit, below, makes no such
                        // check against the terrain.
                        if (go.GetComponent<TerrainBlock>().type != TerrainBlock.terrainType.empty)
                        {
                            if (units[x, y] != null)
                            {
                                units[x, y].SetActive(false);
                                units[x, y] = null;
                                currentLevel.unitMap[x, y] = new BoardPiece(-1);
                            }

                        }
                        // Depth follows the row, so draw order depends on y; units, props and
                        // things get the same call.
                        currentLevel.boardMap[x, y].terrainBlock.GetComponent<TerrainBlockAppearance>().AdjustDepth(y);
                    }
                    else
                    {
                        if (boardPieces[x, y] != null)
                        {
                            boardPieces[x, y].SetActive(false);
                        }
                        // A negative type is stored as a BoardPiece, so OpenLevel later reads it
                        // back through boardMap[x, y].type and passes it on as an erase.
                        currentLevel.boardMap[x, y] = new BoardPiece(selection);
                        boardPieces[x, y] = null;
                    }
                    break;
                case modes.unitMode:
                    if (units[x, y] != null)
                    {
                        units[x, y].SetActive(false);
                    }
                    if (selection > -1)
                    {
                        GameObject go = BoardManager.Instance.levelDesignUnitPools[selection].GetPooledObject();
                        go.transform.position = new Vector3(x + 0.5f, y + 0.5f, 0);
                        go.transform.parent = transform;
                        go.GetComponent<Unit>().UpdatePosition();

                        // Only pongo units receive a skin: the one in PlayerData's
                        // pongoCurrentSkin.
                        if (go.GetComponent<Unit>().type == Unit.unitType.pongo)
                        {
                            PongoSkinsSprites.Instance.SetSkin(go.GetComponent<UnitAppearance>(), PlayerData.Instance.pongoCurrentSkin);
                        }

                        go.GetComponent<Unit>().Initialize2();
                        go.GetComponent<UnitAppearance>().AdjustDepth(y);
                        // Rotation is zeroed after initialization, whatever the pooled object held
                        // before.
                        go.transform.localEulerAngles = new Vector3(0, 0, 0);
                        units[x, y] = go;
                        currentLevel.unitMap[x, y] = new BoardPiece(selection, go.GetComponent<Unit>());
                    }
                    else
                    {
                        currentLevel.unitMap[x, y] = new BoardPiece(-1);
                        units[x, y] = null;
                    }
                    break;
                case modes.propMode:
                    if (props[x, y] != null)
                    {
                        props[x, y].SetActive(false);
                    }
                    // Props and things are stored in the model as plain indexes, with -1 for an
                    // empty cell.
                    if (selection > -1)
                    {
                        GameObject go = BoardManager.Instance.levelDesignPropPools[selection].GetPooledObject();
                        go.transform.position = new Vector3(x + 0.5f, y + 0.5f, 0);
                        go.transform.parent = transform;
                        props[x, y] = go;
                        currentLevel.propMap[x, y] = selection;
                        // The prop receives its cell coordinates when its variation is set.
                        go.GetComponent<Prop>().SetVariation(new int[] { x, y });
                        go.GetComponent<Prop>().AdjustDepth(y);
                    }
                    else
                    {
                        currentLevel.propMap[x, y] = -1;
                        props[x, y] = null;
                    }
                    break;
                case modes.thingMode:
                    if (things[x, y] != null)
                    {
                        things[x, y].SetActive(false);
                    }
                    if (selection > -1)
                    {
                        GameObject go = BoardManager.Instance.levelDesignThingPools[selection].GetPooledObject();
                        go.transform.position = new Vector3(x + 0.5f, y + 0.5f, 0);
                        go.transform.parent = transform;
                        go.GetComponent<Thing>().AdjustDepth(y);
                        things[x, y] = go;
                        currentLevel.thingMap[x, y] = selection;
                    }
                    else
                    {
                        currentLevel.thingMap[x, y] = -1;
                        things[x, y] = null;
                    }
                    break;
            }
        }
        else
        {
            print("[" + x + "," + y + "]");
        }
        // The board map is copied after every call, including out-of-range cells and the non-board
        // layers.
        currentLevel.CopyBoardMap();
    }

    /// <summary>
    /// Copiar o level como string e colar em uma área vazia
    /// </summary>
    public void CopyLevel()
    {
        LevelManager.Instance.CopyLevel(currentLevel);
    }

    /// <summary>
    /// Buscar o nível por index do capítulo e level 
    /// </summary>
    public void OpenLevelButton()
    {
        // int.Parse throws FormatException if either label does not hold a whole number, before
        // any level is opened. Openlevel takes the level index first and the chapter second.
        BoardManager.Instance.Reset();
        LevelToOpen = int.Parse(levelLabel.text);
        ChapterToOpen = int.Parse(chapterLabel.text);
        Openlevel(LevelToOpen, ChapterToOpen);
    }

    /// <summary>
    /// Abrir uma instancia de level e montar o board baseado na instancia do level
    /// </summary>
    /// <param name="level">level no formato de modelo</param>
    public void OpenLevel(Level level)
    {
        // Works from a fresh model. level stays the source, while currentLevel becomes an empty
        // copy with the same size, id and referenceTime, so passing currentLevel itself rebuilds
        // it. The grids are reallocated, and every cell is replayed through SetPosition, which
        // fills the new model layer by layer.
        modes oldMode = mode;
        currentLevel = new Level(level.width, level.height);
        currentLevel.id = level.id;
        currentLevel.referenceTime = level.referenceTime;
        BoardManager.Instance.ClearAll();
        boardPieces = new GameObject[level.width, level.height];
        units = new GameObject[level.width, level.height];
        props = new GameObject[level.width, level.height];
        things = new GameObject[level.width, level.height];
        BoardManager.Instance.initializeLevel(level);

        for (int x = 0; x < level.width; x++)
        {
            for (int y = 0; y < level.height; y++)
            {
                // SetPosition dispatches on mode, so the mode is set before each layer's call.
                mode = modes.boardMode;
                // The board type is passed even when negative, which clears the cell.
                int selection = level.boardMap[x, y].type;
                SetPosition(x, y, selection);
                if (boardPieces[x, y] != null)
                {
                    if (boardPieces[x, y].GetComponent<SwitchableTerrainBlock>() != null)
                    {
                        // State is restored from the source for every switchable block. Variation
                        // is restored only when nonzero, since SetPosition has already reset it to
                        // 0.
                        boardPieces[x, y].GetComponent<SwitchableTerrainBlock>().SetState(level.boardMap[x, y].state);
                        if (level.boardMap[x, y].variation != 0)
                        {
                            boardPieces[x, y].GetComponent<SwitchableTerrainBlock>().SetVariation(level.boardMap[x, y].variation);
                        }
                        currentLevel.boardMap[x, y].UpdateAttributes();
                    }
                }
                // A negative unit type is rewritten in the source as BoardPiece(-1), so the source
                // level itself is changed here.
                if (level.unitMap[x, y].type >= 0)
                {
                    mode = modes.unitMode;
                    selection = level.unitMap[x, y].type;
                    SetPosition(x, y, selection);
                    // The unit is turned to the saved direction, and the new model's entry is
                    // updated from it.
                    units[x, y].GetComponent<Unit>().ChangeDirection(level.unitMap[x, y].direction);
                    currentLevel.unitMap[x, y].UpdateDirection();
                }
                else
                {
                    level.unitMap[x, y] = new BoardPiece(-1);
                }
                if (level.propMap[x, y] >= 0)
                {
                    mode = modes.propMode;
                    selection = level.propMap[x, y];
                    SetPosition(x, y, selection);
                }
                // A level without a thingMap opens with no things placed.
                if (level.thingMap != null)
                {
                    if (level.thingMap[x, y] >= 0)
                    {
                        mode = modes.thingMode;
                        selection = level.thingMap[x, y];
                        SetPosition(x, y, selection);
                    }
                }
            }
        }
        // After the loops, the board map is copied once more and the caller's mode is restored.
        currentLevel.CopyBoardMap();
        mode = oldMode;
    }

    /// <summary>
    /// Abrir o level no formato deo xml de capítulos
    /// </summary>
    /// <param name="levelIndex">esté index é relativo a lista de níveis no xml de capítulos</param>
    /// <param name="chapterIndex">esté index é relativo a lista de capítulos no xml de capítulos</param>
    public void Openlevel(int levelIndex, int chapterIndex)
    {
        // The chapter index is used directly and the level index counts from 1: chapter 0, level 1
        // opens chapters[0].levels[0].
        OpenLevel(LevelManager.Instance.chapters[chapterIndex].levels[levelIndex - 1]);
    }

    public void ChangeLevelToOpen()
    { }

    /// <summary>
    /// Ação disparada por botão de teste o level
    /// Interno: copiar o level criado nessa tela no "Campo" (((Current)))  matchmanager, mudar para a tela de match
    /// </summary>
    public void Test()
    {
        // MatchManager receives a clone of the model rather than the editor's own instance.
        MatchManager.Instance.currentLevel = currentLevel.Clone();
        // The test counts as the chapter and level of the editor's fields (ChapterToOpen is 0-based).
        MatchManager.Instance.currentLevel.id = LevelToOpen;
        MatchManager.Instance.currentChapter = ChapterToOpen + 1;
        ScreenManager.Instance.Show(ScreenManager.ScreenIndex.match);
    }

    /// <summary>
    /// Girar o level em 90 graus
    /// </summary>
    public void Rotate()
    {
        // Rotate and both inversions change the model first and then rebuild the scene from it
        // through OpenLevel.
        currentLevel.Rotate();
        OpenLevel(currentLevel);
    }

    /// <summary>
    /// Espelhar esquerda#direita
    /// </summary>
    public void InvertHorizontal()
    {
        currentLevel.InvertHorizontal();
        OpenLevel(currentLevel);

    }

    /// <summary>
    /// Espelhar cima#baixo
    /// </summary>
    public void InvertVertical()
    {
        currentLevel.InvertVertical();
        OpenLevel(currentLevel);
    }
    #endregion
}
