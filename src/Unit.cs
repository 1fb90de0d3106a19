using UnityEngine;

/// <summary>
/// A unit on the board. Its AI, movement controller and appearance sit on the same GameObject; the AI's
/// action and decision trees are Animators on child objects. position is the board cell it stands on.
/// </summary>
public class Unit : MonoBehaviour
{
    // The integer value of pongo is also the index of its sprite in a skin (PongoSkinsSprites.GetSprite).
    public enum unitType { pongo, craw, block, firePongo }

    public unitType type;
    public UnitAI AI;
    public UnitMovementController movementController;
    public UnitAppearance unitAppearance;
    public TerrainBlock terrainBlock;
    public Vector2 position;
    public Util.direction currentDirection;
    // 1 or 2; picks the side tried first when the way ahead is blocked.
    public int turnOrientation = 1;
    public bool outOfGame;
    public bool enemy;
    public bool immuneToFreezing;
    public bool immuneToPush;

    private Vector3 startPosition;
    private Util.direction startDirection;
    private bool started;
    private bool frozen;

    void Awake()
    {
        AI = GetComponent<UnitAI>();
        movementController = GetComponent<UnitMovementController>();
        unitAppearance = GetComponent<UnitAppearance>();
    }

    /// <summary>
    /// Called once the unit stands on its cell facing its direction: that becomes its start.
    /// </summary>
    public void Initialize2()
    {
        startPosition = transform.position;
        startDirection = currentDirection;
        Reset();
    }

    /// <summary>
    /// Back on the start cell and direction, alive and waiting for StartGame.
    /// </summary>
    public void Reset()
    {
        TerrainBlock[] blocks = { getBlock(0, currentDirection), movementController.destination, movementController.previousPosition };
        for (int i = 0; i < blocks.Length; i++)
        {
            if (blocks[i] != null)
            {
                if (blocks[i].unit == this)
                {
                    blocks[i].unit = null;
                }
                if (blocks[i].unitEntering == this)
                {
                    blocks[i].unitEntering = null;
                }
                if (blocks[i].unitLeaving == this)
                {
                    blocks[i].unitLeaving = null;
                }
            }
        }

        started = false;
        frozen = false;
        outOfGame = false;
        AI.Reset();
        movementController.Reset();
        unitAppearance.Reset();

        transform.position = startPosition;
        ChangeDirection(startDirection);
        UpdatePosition();
        terrainBlock = getBlock(0, currentDirection);
        if (terrainBlock != null)
        {
            terrainBlock.unit = this;
        }
        unitAppearance.AdjustDepth((int)position.y);
        UpdateDecisions();
    }

    public void StartGame()
    {
        started = true;
        UpdateDecisions();
    }

    public void Stop()
    {
        started = false;
        UpdateDecisions();
        AI.Stop();
        AI.actionTree.SetBool("Walking", false);
    }

    // The decision tree runs only while the match is on for this unit.
    private void UpdateDecisions()
    {
        AI.decisionTree.SetBool("Playing", started && !frozen && !outOfGame);
    }

    public void UpdatePosition()
    {
        position = new Vector2((int)transform.position.x, (int)transform.position.y);
    }

    public void ChangeDirection(Util.direction newDirection)
    {
        currentDirection = newDirection;
        unitAppearance.UpdateSprite();
    }

    public TerrainBlock getBlock(int distance, Util.relativeDirection direction)
    {
        return getBlock(distance, Util.RelativeToAbsolute(currentDirection, direction));
    }

    /// <summary>
    /// The block distance cells away in that direction, or null off the board.
    /// </summary>
    public TerrainBlock getBlock(int distance, Util.direction direction)
    {
        int x = (int)position.x;
        int y = (int)position.y;
        switch (direction)
        {
        case Util.direction.up:
            y += distance;
            break;
        case Util.direction.down:
            y -= distance;
            break;
        case Util.direction.right:
            x += distance;
            break;
        case Util.direction.left:
            x -= distance;
            break;
        }
        if (BoardManager.board == null || x < 0 || y < 0 || x >= BoardManager.width || y >= BoardManager.height)
        {
            return null;
        }
        return BoardManager.board[x, y];
    }

    public void Die(Util.CauseOfDeath causeOfDeath)
    {
        outOfGame = true;
        UpdateDecisions();
        AI.Die();
        unitAppearance.animator.SetBool(causeOfDeath == Util.CauseOfDeath.falling ? "Falling" : "Dead", true);
        if (!enemy)
        {
            MatchManager.Instance.LoseUnit();
        }
    }

    /// <summary>
    /// Leaves the game into the goal; the goal animation's CheckIfWin event counts it.
    /// </summary>
    public void Win()
    {
        outOfGame = true;
        UpdateDecisions();
        AI.actionTree.SetBool("Walking", false);
        unitAppearance.animator.SetBool("Won", true);
    }

    /// <summary>
    /// Holds the unit for time seconds (the action tree's Pressed state releases it).
    /// </summary>
    public void Pause(float time)
    {
        AI.actionTree.SetFloat("PausedTime", time);
        AI.actionTree.SetBool("Pressed", true);
    }

    public void StopPause()
    {
        AI.StopAllCoroutines();
        AI.actionTree.SetBool("Pressed", false);
    }

    public void Push(bool foward)
    {
        AI.actionTree.SetTrigger("Pushed");
    }

    public void Release()
    {
        frozen = false;
        AI.actionTree.SetBool("Pressed", false);
        AI.actionTree.SetBool("Frozen", false);
        UpdateDecisions();
        unitAppearance.UpdateSprite();
    }

    /// <summary>
    /// Freeze power-up: the unit stays frozen on t, which counts as one of the player's ice blocks,
    /// until t is clicked again or melted. A jumping unit cannot freeze.
    /// </summary>
    public bool Freeze(TerrainBlock t)
    {
        if (immuneToFreezing)
        {
            return false;
        }
        frozen = true;
        UpdateDecisions();
        AI.Stop();
        AI.actionTree.SetBool("Frozen", true);
        t.frozen = true;
        t.pressed = true;
        t.iceBlockID = MatchManager.Instance.AddPlayerBlock(t);
        unitAppearance.spriteRenderer.sprite = unitAppearance.standingSprites.frozenSprite;
        // Each unit frozen spends one use of the power-up, as slow time does.
        PlayerData.Instance.SpendItem(1);
        MatchManager.Instance.matchScreen.UpdatePowerups();
        return true;
    }

    public void SetImmuneToInteraction(bool state)
    {
        immuneToFreezing = state;
        immuneToPush = state;
    }
}
